/// <summary>
/// Builds a new player state on every call, each sharing the same machine and factory.
/// </summary>
public class PlayerStateFactory
{
    /// <summary>
    /// The machine passed to every state built here; only the constructor sets it.
    /// </summary>
    private PlayerStateMachine _context;

    public PlayerStateFactory(PlayerStateMachine currentContext)
    {
        _context = currentContext;
    }

    /// <summary>
    /// Each call builds a new state object, so two calls give two distinct states and none keeps
    /// data from an earlier visit; every state gets this same factory so it can build the next one.
    /// </summary>
    public PlayerBaseState Idle()
    {
        return new PlayerIdleState(_context, this);
    }

    public PlayerBaseState Walk()
    {
        return new PlayerWalkState(_context, this);
    }

    public PlayerBaseState Jump()
    {
        return new PlayerJumpState(_context, this);
    }

    public PlayerBaseState Falling()
    {
        return new PlayerFallingState(_context, this);
    }

    public PlayerBaseState Grounded()
    {
        return new PlayerGroundedState(_context, this);
    }

    public PlayerBaseState Recoil()
    {
        return new PlayerRecoilState(_context, this);
    }

    public PlayerBaseState Chaotic()
    {
        return new PlayerChaoticState(_context, this);
    }
}
