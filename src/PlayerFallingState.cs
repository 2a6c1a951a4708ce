/*
 * The root state for being airborne. Each update zeroes vertical speed on contact, applies walking
 * and gravity, and handles an early jump release. It then checks transitions in priority order:
 * recoil when pressure mode is available, Grounded on landing with a landing sound, and a coyote
 * jump.
 */
using UnityEngine;

internal class PlayerFallingState : PlayerBaseState
{
    public PlayerFallingState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }
    public override void CheckSwitchStates()
    {
        // switching using recoil jump
        if (_ctx.PumpController.IsPressureModeAvailable())
        {
            // Recoil is checked first, so it wins even on the frame the player touches ground.
            SwitchState(_factory.Recoil());
            return;
        }


        if (_ctx.CharacterController.Collisions.ColDown)
        {
            float source_volume = 0.1f;
            _ctx.AudioSelector.
                AudioManagerChannel2.Play(GeneralAudioManager.AudioEffects.land, volume: source_volume);
            // The return skips the coyote test, which could not pass anyway once ColDown is set.
            SwitchState(_factory.Grounded());
            return;
        }

        if (_ctx.PlayerInputManager.IsJumpDownPressed && _ctx.JumpLogic.CanUseCoyote)
        {
            // A jump from this state needs both a fresh press and an open coyote window.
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
        
    }

    public override void UpdateState()
    {
        _ctx.FallLogic.ResetGravity();
        _ctx.MovementLogic.IncreaseMovement();
        _ctx.JumpLogic.CheckEndedJumpEarly();
        CheckSwitchStates();
    }
}
