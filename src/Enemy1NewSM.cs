using UnityEngine;

// State machine of the prototype
public class Enemy1NewSM : StateMachine
{
	/// <summary>
	/// Seconds the patrolling enemy waits after turning around before moving and checking for turns
	/// again.
	/// </summary>
	public float turningCooldown = 3f;
	public float moveSpeed = 5f;
	public float sightDistance = 15f;
	/// <summary>
	/// Inside this distance the enemy backs away while shooting if there is floor and no wall
	/// behind it.
	/// </summary>
	public float runDistance = 5f;
	public float timeBetweenShots = 0.5f;
	public float bulletSpeed = 20f;

	//[HideInInspector] Hides the field in the Unity Inspector, but allows it to be serialized 
	//by Unity and viewed in other scripts with full privileges
	[HideInInspector] public PatrollingNew patrollingState;
	[HideInInspector] public ShootingStand shootingStandState;
	[HideInInspector] public ShootingMove shootingMoveState;

	public Rigidbody2D rb2d;
	public GameObject bulletPrefab;
	public Transform castPos;
	/// <summary>
	/// Probe point behind the enemy, used to check for a ledge or wall when backing away.
	/// </summary>
	public Transform castPos2;
	public Transform firePoint;

	/// <summary>
	/// When false, patrolling never pauses after turning.
	/// </summary>
	public bool hasCooldown;
	public bool IsShootingState;
	public bool IsRunningState;
	public bool IsRunningBackwardsState;
	public bool IsIdleState;

	// Called before the first frame
	private void Awake()
	{
		// Instantiate states
		patrollingState = new PatrollingNew(this);
		shootingStandState = new ShootingStand(this);
		shootingMoveState = new ShootingMove(this);
	}

	// Sets initial state
    protected override BaseState GetInitialState()
    {
		return patrollingState;
    }
}
