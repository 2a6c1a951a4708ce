/*
 * Applies walking input and gravity to the shared player velocity on each call. Horizontal speed
 * eases toward input times move speed, faster on ground, and is skipped during the recoil lockout.
 * Gravity from FallLogic is added on every call.
 */
using UnityEngine;

public class MovementLogic : MonoBehaviour
{
    //           //
    // VARIABLES //
    //           //
    [Header("WALKING")]
    [SerializeField] private float _moveSpeed = 11;
    private float _accelerationTimeAirborne = 0.2f;
    private float _accelerationTimeGrounded = 0.1f;
    private float _velocityXSmoothing;

    private PlayerStateMachine _player;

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
    public void IncreaseMovement()
    {
        // when the recoil logic is activated it blocks the player movement
        if ((_player.RecoilLogic.TimeLeftRecoil + _player.RecoilLogic.RecoilTimeTreshold) <= Time.time)
        {
            // Reached only once RecoilTimeTreshold seconds have passed since the last recoil tick;
            // e.g. a last recoil at t = 4 with a 1 s threshold resumes walking at t ≥ 5.
            float targetVelocityX = _player.PlayerInputManager.CurrentMovementInput.x * _moveSpeed;
            // SmoothDamp keeps its rate in _velocityXSmoothing across calls, with a 0.1 s
            // smoothing time on ground and 0.2 s in air.
            _player.CurrentVelocityX = Mathf.SmoothDamp(_player.CurrentVelocityX, targetVelocityX, ref _velocityXSmoothing, _player.CharacterController.Collisions.ColDown ? _accelerationTimeGrounded : _accelerationTimeAirborne);
        }

        // Gravity is added even during the lockout, and the calling state's ResetGravity zeroes it
        // on contact.
        _player.CurrentVelocityY += _player.FallLogic.Gravity * Time.deltaTime;
    }
}
