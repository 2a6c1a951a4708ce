/*
 * Holds the jump tuning and applies jumps to the shared player velocity. It also provides the
 * coyote-time and jump-buffer tests that states use to decide whether a jump may start.
 * GravityLogic.CalculateGravity fills MaxJumpVelocity and MinJumpVelocity. CheckEndedJumpEarly
 * caps upward speed when jump is released, which gives variable jump height.
 */
using UnityEngine;

public class JumpLogic : MonoBehaviour
{
    //           //
    // VARIABLES //
    //           //
    [Header("JUMPING")]
    public float MaxJumpHeight = 5;
    public float MinJumpHeight = 1;
    public float TimeToJumpApex = 0.35f;
    [SerializeField] private float _coyoteTimeThreshold = 0.5f;
    [SerializeField] private float _jumpBuffer = 0.1f;

    private PlayerStateMachine _player;
    public float MaxJumpVelocity { get; set; }
    public float MinJumpVelocity { get; set; }
    /// <summary>
    /// Allowed only while airborne, still flagged usable, and within the threshold of leaving
    /// ground; e.g. leaving at t = 2.0 allows it until t &lt; 2.5.
    /// </summary>
    public bool CanUseCoyote => _player.CharacterController.CoyoteUsable && !_player.CharacterController.Collisions.ColDown && _player.CharacterController.TimeLeftGrounded + _coyoteTimeThreshold > Time.time;
    /// <summary>
    /// True when grounded and jump was pressed within the last 0.1 s, so a press slightly before
    /// landing still counts.
    /// </summary>
    public bool HasBufferedJump => _player.CharacterController.Collisions.ColDown && _player.PlayerInputManager.LastJumpPressed + _jumpBuffer > Time.time;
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
    public void CalculateJump()
    {
        _player.CurrentVelocityY = MaxJumpVelocity;

        // have to cancel the coyote, otherwise it would trigger multiples times in a row
        _player.CharacterController.CoyoteUsable = false;
        // float.MinValue makes the time sum in CanUseCoyote fall far below Time.time, so coyote
        // stays off until TimeLeftGrounded is set again.
        _player.CharacterController.TimeLeftGrounded = float.MinValue;

    }
    public void CheckEndedJumpEarly()
    {
        // This only clamps while rising faster than the minimum, so a slow rise or a fall is left
        // untouched.
        if (_player.PlayerInputManager.IsJumpUpPressed && _player.CurrentVelocityY > MinJumpVelocity)
        {
            _player.CurrentVelocityY = MinJumpVelocity;
        }
    }
}
