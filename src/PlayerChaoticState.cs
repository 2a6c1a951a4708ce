/*
 * A root state that only plays a scream on audio channel 2 when entered. Its transition check and
 * update are empty, so it never leaves by itself.
 */
using UnityEngine;

internal class PlayerChaoticState : PlayerBaseState
{
    public PlayerChaoticState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }
    public override void CheckSwitchStates()
    {
        
    }

    public override void EnterState()
    {
        float source_volume = 0.3f;
        _ctx.AudioSelector.
            AudioManagerChannel2.Play(GeneralAudioManager.AudioEffects.scream, volume: source_volume);
    }

    public override void ExitState()
    {
        
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        
    }
}
