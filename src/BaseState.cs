/// <summary>
/// Base of the enemies' and bosses' states; the state machine calls these while the state is
/// current.
/// </summary>
public class BaseState
{
    public string name;
    protected StateMachine stateMachine;

    public BaseState(string name, StateMachine stateMachine)
    {
        this.name = name;
        this.stateMachine = stateMachine;
    }

    public virtual void Enter() { }
    // Called every frame.
    public virtual void UpdateLogic() { }
    // Called every physics step.
    public virtual void UpdatePhysics() { }
    public virtual void Exit() { }
}
