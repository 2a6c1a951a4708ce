/*
 * The substate with horizontal input. It applies movement each update and switches back to Idle
 * when horizontal input is released. On entry it raises IsRunState and starts a looping walk sound
 * on channel 2, and on exit it stops that channel.
 */
using UnityEngine;

public class PlayerWalkState : PlayerBaseState
{
    public PlayerWalkState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = false;
    }
    public override void CheckSwitchStates()
    {
        if (!_ctx.PlayerInputManager.IsHorizontalMovementPressed)
        {
            SwitchState(_factory.Idle());
        }
    }

    public override void EnterState()
    {
        _ctx.IsRunState = true;

        float source_volume = 0.1f;
        _ctx.AudioSelector.
            AudioManagerChannel2.Play(GeneralAudioManager.AudioEffects.walk, volume: source_volume, isLoop: true);
    }

    public override void ExitState()
    {
        // Stop acts on all of channel 2, which the landing and scream sounds in other states also
        // use.
        _ctx.IsRunState = false;
        // stop the sound asset
        _ctx.AudioSelector.
            AudioManagerChannel2.Stop();
    }

    public override void InitializeSubState()
    {

    }

    public override void UpdateState()
    {
        // move to the left or right
        _ctx.MovementLogic.IncreaseMovement();

        // check for any state transitions
        CheckSwitchStates();
    }
}
