/*
 * Drives recoil movement. Velocity on both axes eases toward the opposite of the pump aim input.
 * Each call stamps TimeLeftRecoil, and MovementLogic uses that stamp to suppress normal walking
 * for RecoilTimeTreshold seconds afterward. RecoilActivationTreshold is the pressure
 * PumpController requires before the pressure shot drains and fires.
 */
using UnityEngine;

public class RecoilLogic : MonoBehaviour
{
    //           //
    // VARIABLES //
    //           //
    [Header("RECOIL")]
    [SerializeField] private float _recoilMoveSpeed = 8;
    [SerializeField] private float _accelerationTimeAirborne = 0.2f;
    [SerializeField] private float _accelerationTimeGrounded = 0.1f;
    /// <summary>
    /// The walking lockout length, measured from the most recent recoil tick.
    /// </summary>
    public float RecoilTimeTreshold = 1f;

    private float velocityXSmoothing;
    private float velocityYSmoothing;

    private PlayerStateMachine _player;
    public float TimeLeftRecoil { get; set; }
    public Vector2 CurrentRecoilDirection { get; set; }
    public float RecoilActivationTreshold { get; set; } = 70f;
    //                          //
    // UNITY'S BASE LIFE METHOD //
    //                          //
    void Awake()
    {
        _player = GetComponent<PlayerStateMachine>();
    }

    //                 //
    // PUBLIC METHODS  //
    //                 //
    public void IncreaseRecoilMovement()
    {
        // direction x with respect to the mouse pos
        float targetVelocityX = -_player.PlayerInputManager.CurrentPumpMovementInput.x * _recoilMoveSpeed;
        // Both axes are negated so the player is pushed away from the aim; with speed 8 and input
        // (1, 0), the target is (−8, 0).
        float targetVelocityY = -_player.PlayerInputManager.CurrentPumpMovementInput.y * _recoilMoveSpeed;

        // Each axis keeps its own SmoothDamp rate, with 0.1 s smoothing on ground and 0.2 s in
        // air.
        _player.CurrentVelocityX = Mathf.SmoothDamp(_player.CurrentVelocityX, targetVelocityX, ref velocityXSmoothing, _player.CharacterController.Collisions.ColDown ? _accelerationTimeGrounded : _accelerationTimeAirborne);
        _player.CurrentVelocityY = Mathf.SmoothDamp(_player.CurrentVelocityY, targetVelocityY, ref velocityYSmoothing, _player.CharacterController.Collisions.ColDown ? _accelerationTimeGrounded : _accelerationTimeAirborne);

        // Refreshed on every recoil tick, so the lockout ends RecoilTimeTreshold after the last
        // one, not the first.
        TimeLeftRecoil = Time.time;
    }
    public void ResetMovement()
    {
        // Clears both the vector and the pressed flag, so the pressure-shot test in PumpController
        // fails until new movement input arrives.
        _player.PlayerInputManager.CurrentMovementInput = Vector2.zero;
        _player.PlayerInputManager.IsMovementPressed = false;
        
    }
}
