/*
 * The substate with no horizontal input. It keeps applying movement and gravity, holds IsIdleState
 * true while active, and switches to Walk as soon as horizontal input appears.
 */
using UnityEngine;

internal class PlayerIdleState : PlayerBaseState
{
    public PlayerIdleState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = false;
    }
    public override void CheckSwitchStates()
    {
        if (_ctx.PlayerInputManager.IsHorizontalMovementPressed)
        {
            SwitchState(_factory.Walk());
        }
    }

    public override void EnterState()
    {
        _ctx.IsIdleState = true;
    }

    public override void ExitState()
    {
        _ctx.IsIdleState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        // Movement still runs here so gravity and horizontal smoothing keep working while
        // standing.
        _ctx.MovementLogic.IncreaseMovement();
        
        CheckSwitchStates();
    }
}
