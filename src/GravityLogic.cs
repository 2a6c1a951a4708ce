/*
 * Derives gravity and the two jump launch speeds from JumpLogic's settings, and stops vertical
 * velocity on floor or ceiling contact except while sliding down a steep slope.
 */
using UnityEngine;

public class GravityLogic : MonoBehaviour
{
    private PlayerStateMachine _player;
    public float ApexPoint { get; set; }
    public float FallSpeed { get; set; }
    public float Gravity { get; set; }
    void Awake()
    {
        _player = GetComponent<PlayerStateMachine>();
    }
    public void CalculateGravity()
    {
        // A height h reached in time t needs g = 2h/t²; with h = 5 and t = 0.35 this gives about
        // -81.6.
        Gravity = -(2 * _player.JumpLogic.MaxJumpHeight) / Mathf.Pow(_player.JumpLogic.TimeToJumpApex, 2);
        // Launch speed v = |g|·t, e.g. 81.6 × 0.35 ≈ 28.6.
        _player.JumpLogic.MaxJumpVelocity = Mathf.Abs(Gravity) * _player.JumpLogic.TimeToJumpApex;
        // v = √(2|g|·h_min); with h_min = 1 that is √163.3 ≈ 12.8.
        _player.JumpLogic.MinJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(Gravity) * _player.JumpLogic.MinJumpHeight);
    }

    public void ResetGravity()
    {
        if (_player.CharacterController.Collisions.ColDown || _player.CharacterController.Collisions.ColUp)
        {
            if (_player.CharacterController.Collisions.SlidingDownMaxSlope)
            {
                // This does not zero the velocity. Combined with the full gravity that
                // IncreaseMovement adds, it leaves a net pull of Gravity·(1 − normal.y), so the
                // player keeps sliding.
                _player.CurrentVelocityY += _player.CharacterController.Collisions.SlopeNormal.y * -Gravity * Time.deltaTime;
            }
            else
            {
                // Zeroing on contact stops gravity from piling up while standing or pressed
                // against a ceiling.
                _player.CurrentVelocityY = 0;
            }
        }
    }
}
