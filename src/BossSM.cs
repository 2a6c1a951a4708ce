/*
 * Holds the tuning values and scene references for a boss that switches between standing,
 * following and a fan-shaped special attack, and builds those three states; it starts in the
 * standing state.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossSM : StateMachine
{
    [HideInInspector]
    public Following followingState;

    [HideInInspector]
    public Standing standingState;

    [HideInInspector]
    public SpecialMove specialMoveState;

    public Rigidbody2D rb2d;
    public GameObject bulletPrefab;
    public Transform castPos;
    public Transform firePoint;
    public Transform player;
    /// <summary>
    /// The special attack reads entries 0 through 8, so at least nine are needed; the aimed shots
    /// use entry 0.
    /// </summary>
    public List<Transform> firePoints = new List<Transform>();
    public float moveSpeed = 5f;
    public float sightDistance = 15f;
    public float timeBetweenShots = 0.5f;
    public int numberOfSpecialShots = 10;
    public float bulletSpeed = 20f;

    /// <summary>
    /// These three flags are set once health falls to 75, 50 and 25 percent, so each mark starts
    /// the special attack only once.
    /// </summary>
    [HideInInspector]
    public bool threshold75 = false;

    [HideInInspector]
    public bool threshold50 = false;

    [HideInInspector]
    public bool threshold25 = false;

    public HealthSystem healthSystem;

    private void Awake()
    {
        // Initialize the states
        followingState = new Following(this);
        standingState = new Standing(this);
        specialMoveState = new SpecialMove(this);
    }

    // Returns initial state
    protected override BaseState GetInitialState()
    {
        return standingState;
    }
}
