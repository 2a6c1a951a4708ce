using UnityEngine;

// State machine of the prototype
public class Enemy1SM : StateMachine
{
	public float moveSpeed = 5f;
	public float sightDistance = 15f;
	public float timeBetweenShots = 0.5f;
	public float bulletSpeed = 20f;

	//[HideInInspector] Hides the field in the Unity Inspector, but allows it to be serialized 
	//by Unity and viewed in other scripts with full privileges
	[HideInInspector] public Patrolling patrollingState;
	[HideInInspector] public Shooting shootingState;

	public Rigidbody2D rb2d;
	public GameObject bulletPrefab;
	public Transform castPos;
	public Transform firePoint;

	public bool IsShootingState;
	public bool IsRunningState;

	// Called before the first frame
	private void Awake()
	{
		// Instantiate states
		patrollingState = new Patrolling(this);
		shootingState = new Shooting(this);
	}

	// Sets initial state
    protected override BaseState GetInitialState()
    {
		// Enemies always start by patrolling.
		return patrollingState;
    }
}
