/// <summary>
/// Base of the player states: a root state is the machine's current state and may hold one
/// substate, which runs after it every frame.
/// </summary>
public abstract class PlayerBaseState
{
    protected PlayerStateMachine _ctx;
    protected PlayerStateFactory _factory;
    protected bool _isRootState = false;

    private PlayerBaseState _currentSuperState;
    private PlayerBaseState _currentSubState;
    // Set once the state is left, so a second switch in the same frame is ignored.
    private bool _hasExited;

    public PlayerBaseState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory)
    {
        _ctx = currentContext;
        _factory = playerStateFactory;
    }

    public abstract void EnterState();
    public abstract void UpdateState();
    public abstract void ExitState();
    public abstract void CheckSwitchStates();
    public abstract void InitializeSubState();

    public void UpdateStates()
    {
        UpdateState();
        // A state that switched away during its update does not run its old substate.
        if (_currentSubState != null && !_hasExited)
        {
            _currentSubState.UpdateStates();
        }
    }

    /// <summary>
    /// Enters this state, then its substate, so the substate's flags and sounds follow the state
    /// they belong to.
    /// </summary>
    public void EnterStates()
    {
        EnterState();
        if (_currentSubState != null)
        {
            _currentSubState.EnterStates();
        }
    }

    /// <summary>
    /// Leaves this state and its substate, the substate first.
    /// </summary>
    public void ExitStates()
    {
        _hasExited = true;
        if (_currentSubState != null)
        {
            _currentSubState.ExitStates();
        }
        ExitState();
    }

    protected void SwitchState(PlayerBaseState newState)
    {
        // The first switch made in a frame wins, so a state never exits twice.
        if (_hasExited)
        {
            return;
        }

        // A root state takes its substate out with it, so walking's sound and flag stop too.
        ExitStates();
        newState.EnterStates();

        if (_isRootState)
        {
            _ctx.CurrentState = newState;
        }
        else if (_currentSuperState != null)
        {
            _currentSuperState.SetSubState(newState);
        }
    }

    protected void SetSuperState(PlayerBaseState newSuperState)
    {
        _currentSuperState = newSuperState;
    }

    protected void SetSubState(PlayerBaseState newSubState)
    {
        _currentSubState = newSubState;
        newSubState.SetSuperState(this);
    }
}
