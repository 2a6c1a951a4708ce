using UnityEngine;

/// <summary>
/// State machine for the kamikaze: it chases the player, then leaps and explodes where it lands.
/// </summary>
public class KamikazeEnemySM : StateMachine
{
    [HideInInspector]
    public Chasing chasingState;

    [HideInInspector]
    public KamikazeJumping jumpingState;

    public Rigidbody2D rb2d;
    public Transform castPos;
    public Transform firePoint;
    public float chasingMoveSpeed = 7f;
    public float jumpingDistance = 3f;
    public float timeLimitBeforeJump = 5f;
    // Vertical speed at the start of the leap.
    public float jumpVelocity = 6f;
    public float explosionRange = 1.5f;
    public float explosionDamage = 15f;

    /// <summary>
    /// States are built here so that they exist before GetInitialState runs.
    /// </summary>
    private void Awake()
    {
        chasingState = new Chasing(this);
        jumpingState = new KamikazeJumping(this);
    }

    // Returns initial state
    protected override BaseState GetInitialState()
    {
        return chasingState;
    }
}
