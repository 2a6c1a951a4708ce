/*
 * The root state while on ground. It picks the Idle or Walk substate at creation from horizontal
 * input, and the substate does the actual moving. Each update zeroes vertical speed on contact
 * before checking, in order, for recoil, leaving the ground, or a buffered jump.
 */
using UnityEngine;

internal class PlayerGroundedState : PlayerBaseState
{
    public PlayerGroundedState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }
    public override void CheckSwitchStates()
    {
        // switching using recoil jump
        if (_ctx.PumpController.IsPressureModeAvailable())
        {
            SwitchState(_factory.Recoil());
            return;
        }


        if (!_ctx.CharacterController.Collisions.ColDown)
        {
            // Ground contact lost without a jump goes to Falling, where a late press can still
            // jump through coyote time.
            SwitchState(_factory.Falling());
            return;
        }

        // if the player has jumped and is not sliding down a steep slope
        if (_ctx.PlayerInputManager.IsJumpDownPressed && !_ctx.CharacterController.Collisions.SlidingDownMaxSlope && _ctx.JumpLogic.HasBufferedJump)
        {
            // Jumping needs a press, the buffered-jump window, and not sliding down a too-steep
            // slope, so the player cannot jump out of a slide.
            SwitchState(_factory.Jump());
        }
    }

    public override void EnterState()
    {
        
    }

    public override void ExitState()
    {

    }

    public override void InitializeSubState()
    {
        // The else-if tests the exact opposite condition, so exactly one substate is always set.
        if (!_ctx.PlayerInputManager.IsHorizontalMovementPressed)
        {
            SetSubState(_factory.Idle());
        }
        else if (_ctx.PlayerInputManager.IsHorizontalMovementPressed)
        {
            SetSubState(_factory.Walk());
        }
    }

    public override void UpdateState()
    {
        _ctx.FallLogic.ResetGravity();
        CheckSwitchStates();
    }
}
