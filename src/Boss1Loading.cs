/*
 * Holds the boss still for loadingTime seconds after playing a reload sound, then starts the
 * special move. The timer is zeroed on entry, grows during physics steps and is checked during
 * logic steps.
 */
using UnityEngine;

public class Boss1Loading : BaseState
{
    private Boss1SM _sm;
    public Boss1Loading(Boss1SM stateMachine) : base("Boss1Loading", stateMachine)
    {
        _sm = stateMachine;
    }

    private float timer;

    public override void Enter()
    {
        base.Enter();
        _sm.IsIdleState = true;
        _sm.IsRunningState = false;
        timer = 0;

        float correctorAudio = 0.1f;

        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.loadingAmmo, 0, false, correctorAudio);
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        if(timer >= _sm.loadingTime)
        {
            stateMachine.ChangeState(_sm.specialMoveState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();

        // Only horizontal motion is stopped, so gravity still acts on y.
        _sm.rb2d.velocity = new Vector2(0, _sm.rb2d.velocity.y);

        timer += Time.deltaTime;
    }
}
