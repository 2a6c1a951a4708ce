/*
 * Holds tuning values and scene references for a bomb-throwing enemy and builds its Guarding and
 * Throwing states, which read and write these fields; the enemy starts in Guarding.
 */
using UnityEngine;

public class BombEnemySM : StateMachine
{
    [HideInInspector]
    public Guarding guardingState;

    [HideInInspector]
    public Throwing throwingState;

    public Rigidbody2D rb2d;
    public GameObject bombPrefab;
    public Transform castPos;
    public Transform firePoint;
    public bool IsShootingState;
    public bool IsRunningState;    
    public bool IsStandingState;
    public float moveSpeed = 5f;
    public float sightDistance = 15f;
    public float timeBetweenBombs = 0.5f;
    public float minThrowDistance = 5f;
    /// <summary>
    /// Bomb cooldown kept on the machine rather than in a state, so the count Throwing builds up
    /// survives a trip through Guarding.
    /// </summary>
    public float timer;

    private void Awake()
    {
        // Initialize the states
        guardingState = new Guarding(this);
        throwingState = new Throwing(this);
    }

    // Returns initial state
    protected override BaseState GetInitialState()
    {
        return guardingState;
    }
}
