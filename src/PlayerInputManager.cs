using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Takes the PlayerInput messages (Send Messages) and keeps the latest value of each action for
/// the states and the pump to read.
/// </summary>
public class PlayerInputManager : MonoBehaviour
{
    //           //
    // VARIABLES //
    //           //
    // RecoilLogic.ResetMovement clears the movement input, so both can be set from outside.
    public Vector2 CurrentMovementInput { get; set; }
    public bool IsMovementPressed { get; set; }
    public bool IsHorizontalMovementPressed => CurrentMovementInput.x != 0;

    public bool IsJumpDownPressed { get; private set; }
    public bool IsJumpUpPressed { get; private set; }
    // Starts far in the past, so no buffered jump exists when the level begins.
    public float LastJumpPressed { get; private set; } = float.MinValue;

    public Vector2 CurrentPumpMovementInput { get; private set; }
    public bool IsPumpMovementPressed { get; private set; }

    public bool IsFirePressed { get; private set; }
    public bool IsPressureFirePressed { get; private set; }

    //                        //
    // INPUT ACTION CALLBACKS //
    //                        //
    private void OnMove(InputValue value)
    {
        CurrentMovementInput = value.Get<Vector2>();
        IsMovementPressed = CurrentMovementInput.x != 0 || CurrentMovementInput.y != 0;
    }

    private void OnJump(InputValue value)
    {
        if (value.Get<float>() == 1)
        {
            IsJumpDownPressed = true;
            IsJumpUpPressed = false;
            // The time of the press is kept for the jump buffer.
            LastJumpPressed = Time.time;
        }
        else
        {
            IsJumpDownPressed = false;
            IsJumpUpPressed = true;
        }
    }

    private void OnPumpMovement(InputValue value)
    {
        CurrentPumpMovementInput = value.Get<Vector2>();
        IsPumpMovementPressed = CurrentPumpMovementInput.x != 0 || CurrentPumpMovementInput.y != 0;
    }

    private void OnFire(InputValue value)
    {
        IsFirePressed = value.Get<float>() == 1;
    }

    private void OnPressureFire(InputValue value)
    {
        IsPressureFirePressed = value.Get<float>() == 1;
    }
}
