/*
 * The root state for pressure-driven recoil. Each update zeroes vertical speed on contact and
 * drives velocity opposite the aim input. Once pressure mode is no longer available, it returns to
 * Falling or Grounded depending on ground contact.
 */
using UnityEngine;

internal class PlayerRecoilState : PlayerBaseState
{
    public PlayerRecoilState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        // Together these two checks cover both ground cases once pressure mode ends, and the state
        // persists while it stays available.
        if (!_ctx.PumpController.IsPressureModeAvailable() && !_ctx.CharacterController.Collisions.ColDown)
        {
            SwitchState(_factory.Falling());
            return;
        }

        if (!_ctx.PumpController.IsPressureModeAvailable() && _ctx.CharacterController.Collisions.ColDown)
        {
            SwitchState(_factory.Grounded());
        }
    }

    public override void EnterState()
    {
        _ctx.IsRecoilState = true;
    }

    public override void ExitState()
    {
        _ctx.IsRecoilState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        _ctx.FallLogic.ResetGravity();
        // Each call also restamps the recoil time, which keeps normal walking locked out.
        _ctx.RecoilLogic.IncreaseRecoilMovement();


        CheckSwitchStates();
    }
}
