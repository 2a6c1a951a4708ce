using UnityEngine;

// Patrolling behaviour class
public class Patrolling : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";

    private const float baseCastDist = 0.2f;
    // Reference to the state machine 
    private Enemy1SM _sm;

    private string facingDirection;
    
    public Patrolling(Enemy1SM stateMachine) : base("Patrolling", stateMachine)
    {
        // Set state machine reference
        _sm = stateMachine;
    }

    public override void Enter()
    {
        // Call the enter method from end/base class
        base.Enter();

        _sm.IsShootingState = false;
        _sm.IsRunningState = true;

        // Look in the direction the game object is facing in the Y axis
        if (_sm.transform.right.x >= 0)
        {
            facingDirection = RIGHT;
        }
        else
        {
            facingDirection = LEFT;
        }
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // Change state when the player is close and visible
        if (Vector2.Distance(_sm.transform.position, _sm.Player.position) <= _sm.sightDistance && CanSeePlayer())
        {
            stateMachine.ChangeState(_sm.shootingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // Speed is applied every physics step so patrolling overrides leftover horizontal motion
        // from other states.
        float horizontal_velocity = _sm.moveSpeed;

        if (facingDirection == LEFT)
        {
            horizontal_velocity *= -1f;
        }

        _sm.rb2d.velocity = new Vector2(horizontal_velocity, _sm.rb2d.velocity.y);

        // Only one turn per step; turning also rotates castPos, so the next checks look the other
        // way.
        if (IsHittingWall() || IsFacingVoid())
        {
            // Change direction if rotated
            if (facingDirection == LEFT)
            {
                ChangeFacingDirection(RIGHT);
            }
            else if (facingDirection == RIGHT)
            {
                ChangeFacingDirection(LEFT);
            }
        }
    }

    private bool CanSeePlayer()
    {
        bool val = false;

        // Raycasting from the fire point with target the player
        RaycastHit2D hit = Physics2D.Linecast(_sm.firePoint.position, _sm.Player.position, 1 << LayerMask.NameToLayer("Action") | 1 << LayerMask.NameToLayer("Ground"));

        // The first hit must be the player itself; anything closer counts as blocked.
        if (hit.collider != null && hit.collider.gameObject.CompareTag("Player"))
        {
            val = true;
        }

        return val;
    }

    private void ChangeFacingDirection(string newDirection)
    {
        // Rotating the transform also flips castPos and firePoint, keeping the probes in front.
        _sm.transform.Rotate(0, 180, 0);
        facingDirection = newDirection;
    }

    private bool IsHittingWall()
    {
        bool val = false;
		float castDist = facingDirection == LEFT ? -baseCastDist : baseCastDist;

        Vector3 targetPos = _sm.castPos.position;
        // The probe extends 0.2 units from castPos toward the facing.
        targetPos.x += castDist;

        // Raycast to verify if the platform is destructible or in ground (not destructible) to change direction
        if (Physics2D.Linecast(_sm.castPos.position, targetPos, 1 << LayerMask.NameToLayer("Destructible") | 1 << LayerMask.NameToLayer("Ground")))
        {
            val = true;
        }

        return val;
    }

    private bool IsFacingVoid()
    {
        bool val = false;
        float castDist = 1f;
        Vector3 targetPos = _sm.castPos.position;
        // Casts 1 unit straight down from castPos; no Ground under it means a ledge.
        targetPos.y -= castDist;

        // Raycast to verify if the platform exists (in ground) to change direction
        if (!Physics2D.Linecast(_sm.castPos.position, targetPos, 1 << LayerMask.NameToLayer("Ground")))
        {
            val = true;
        }

        return val;
    }
}
