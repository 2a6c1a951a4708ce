/*
 * Produces a random push direction that changes in pulses and is added to the player's velocity.
 * Awake finds the sibling PlayerStateMachine and seeds the random source. CalculateChaoticFire is
 * meant to be called once per tick. IncreaseHorizontalMovement and IncreaseVerticalMovement then
 * scale the current direction by acceleration and frame time. PumpController writes the time-limit
 * fields and the OutOfLimit flag when pressure overflows.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ChaoticFireLogic : MonoBehaviour
{
    //           //
    // VARIABLES //
    //           //
    [Header("CHAOTIC")]
    [SerializeField] private float _acceleration = 150f;
    [SerializeField] private int _chaoticPulseDuration = 15;

    private System.Random random;
    private int counter;
    public float MaxTimeLimit = 3f;
    public float ChaoticTimeLimit = 3f;

    private PlayerStateMachine _player;
    public bool OutOfLimit { get; set; }
    public bool IsChaoticFirePressed { get; set; }
    public Vector2 CurrentChaoticDirection { get; set; }

    //                          //
    // UNITY'S BASE LIFE METHOD //
    //                          //
    void Awake()
    {
        _player = GetComponent<PlayerStateMachine>();
        random = new System.Random();
        counter = 0;
    }

    //                        //
    // INPUT ACTION CALLBACKS //
    //                        //
    private void OnChaoticFire(InputValue value = null)
    {
        // The button is read as a float, and only a value of exactly 1 counts as pressed, so the 0
        // sent on release clears the flag.
        IsChaoticFirePressed = value.Get<float>() == 1;
    }

    //                 //
    // PUBLIC METHODS  //
    //                 //
    public void CalculateChaoticFire()
    {
        // With a duration of 15, the same direction is kept for 15 calls and replaced on the 16th,
        // after which the counter restarts at 0.
        if (counter < _chaoticPulseDuration)
        {
            counter++;
            return;
        }

        // Each component is uniform in [-0.5, 0.5) before normalizing, so the result has length 1
        // unless both come out zero, in which case normalized gives the zero vector.
        CurrentChaoticDirection = new Vector2((float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f).normalized;
        counter = 0;
    }
    public void IncreaseHorizontalMovement()
    {
        _player.CurrentVelocityX += CurrentChaoticDirection.x * _acceleration * Time.deltaTime;
    }
    public void IncreaseVerticalMovement()
    {
        _player.CurrentVelocityY += CurrentChaoticDirection.y * _acceleration * Time.deltaTime;
    }
}
