/*
 * Holds the first boss's tuning values and scene references and builds its six states. Through
 * their back-reference, those states share these fields as they move between following, standing,
 * jumping and the run, load and fire sequence of the special move. The machine starts in the
 * standing state and hides the shield sprite at start.
 */
using UnityEngine;

public class Boss1SM : StateMachine
{
    // States
    [HideInInspector]
    public Boss1Following followingState;

    [HideInInspector]
    public Boss1Standing standingState;

    [HideInInspector]
    public Boss1Jumping jumpingState;

    [HideInInspector]
    public Boss1PreSpecialMove preSpecialMoveState;

    [HideInInspector]
    public Boss1Loading loadingState;

    [HideInInspector]
    public Boss1SpecialMove specialMoveState;

    [HideInInspector]
    public bool threshold1Reached = false;

    [HideInInspector]
    public bool threshold2Reached = false;

    /// <summary>
    /// Starts at -10 so that, with the default timeBetweenJumps of 2, the sum is -8, which is below
    /// any Time.time, so the first jump has no wait.
    /// </summary>
    [HideInInspector]
    public float lastJump = -10;

    [HideInInspector]
    public int flurriesShot = 0;

    //Thresholds
    public float threshold1 = 0.67f;

    /// <summary>
    /// This value and threshold1 are health ratios (current over max) at or below which the follow
    /// state starts the special move, once each.
    /// </summary>
    public float threshold2 = 0.33f;

    // Speeds
    public float moveSpeed = 5f;

    public float specialMoveSpeed = 10f;

    public float startingJumpVelocity = 25f;

    // Timers
    public float sightDistance = 12.5f;

    public float defenceDistance = 7.5f;

    public float timeBetweenShots = 1f;

    public float timeBetweenJumps = 2f;

    public float specialTimeBetweenShots = 0.1f;

    // Specials attacks variables
    public int specialMoveBulletsNumberPerFlurry = 10;

    public int numberOfFlurries = 10;

    public float bulletSpeed = 20f;

    public float loadingTime = 1f;

    //Components
    public SpriteRenderer shield;

    public bool IsIdleState;

    public bool IsRunningState;

    public Rigidbody2D rb2d;

    public GameObject bulletPrefab;
    public Transform castPos;
    public Transform firePoint;
    public HealthSystem healthSystem;

    // Awake
    private void Awake()
    {
        followingState = new Boss1Following(this);
        standingState = new Boss1Standing(this);
        jumpingState = new Boss1Jumping(this);
        preSpecialMoveState = new Boss1PreSpecialMove(this);
        loadingState = new Boss1Loading(this);
        specialMoveState = new Boss1SpecialMove(this);

        shield.enabled = false;
    }

    // Returns initial state
    protected override BaseState GetInitialState()
    {
        return standingState;
    }
}
