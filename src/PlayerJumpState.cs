/*
 * The root state for a jump. On entry it sets the jumping flag and plays the jump sound on channel
 * 1 one at a time. Each update sets upward speed to MaxJumpVelocity, adds movement and gravity,
 * and switches to Falling once ground contact is gone.
 */
using UnityEngine;

internal class PlayerJumpState : PlayerBaseState
{
    public PlayerJumpState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        // if ended jump falling in the air
        if (!_ctx.CharacterController.Collisions.ColDown)
        {
            SwitchState(_factory.Falling());
        }

    }

    public override void EnterState()
    {
        _ctx.IsJumpingState = true;
        float source_volume = 0.15f;
        _ctx.AudioSelector.
            AudioManagerChannel1.PlayOneAtATime(GeneralAudioManager.AudioEffects.jump, volume: source_volume);
    }

    public override void ExitState()
    {
        _ctx.IsJumpingState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        // This runs before CalculateJump so that zeroing on ground contact cannot cancel the
        // launch speed set next.
        _ctx.FallLogic.ResetGravity();
        // Re-applied on every update while still touching ground, which in practice ends on the
        // first frame the player leaves it.
        _ctx.JumpLogic.CalculateJump();
        _ctx.MovementLogic.IncreaseMovement();

        CheckSwitchStates();
    }
}
