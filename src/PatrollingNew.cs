using UnityEngine;

// Patrolling behaviour class
public class PatrollingNew : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";

    private const float baseCastDist = 0.2f;
    private float timer;
    // Reference to the state machine 
    private Enemy1NewSM _sm;

    private string facingDirection;
    
    public PatrollingNew(Enemy1NewSM stateMachine) : base("PatrollingNew", stateMachine)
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
        _sm.IsRunningBackwardsState = false;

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
            stateMachine.ChangeState(_sm.shootingStandState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // Counts down toward zero; it is set to turningCooldown on each turn, so negative values
        // mean the pause is over.
        timer -= Time.deltaTime;
        float horizontal_velocity = _sm.moveSpeed;

        if (facingDirection == LEFT)
        {
            horizontal_velocity *= -1f;
        }

        // During the pause the enemy stands idle, with flags set so animation shows idle.
        if (_sm.hasCooldown == true && timer >= 0)
        {
            horizontal_velocity = 0;
            _sm.IsIdleState = true;
            _sm.IsRunningState = false;
        }
        else
        {
            _sm.IsIdleState = false;
            _sm.IsRunningState = true;
        }


        _sm.rb2d.velocity = new Vector2(horizontal_velocity, _sm.rb2d.velocity.y);

        // Wall and ledge checks are skipped during the pause, otherwise the enemy would turn back
        // and forth at the same edge while waiting.
        if (_sm.hasCooldown == false || timer <= 0)
        {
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
    }

    private bool CanSeePlayer()
    {
        bool val = false;

        // Raycasting from the fire point with target the player
        RaycastHit2D hit = Physics2D.Linecast(_sm.firePoint.position, _sm.Player.position, 1 << LayerMask.NameToLayer("Action") | 1 << LayerMask.NameToLayer("Ground"));

        if (hit.collider != null && hit.collider.gameObject.CompareTag("Player"))
        {
            val = true;
        }

        return val;
    }

    private void ChangeFacingDirection(string newDirection)
    {
        _sm.transform.Rotate(0, 180, 0);
        facingDirection = newDirection;

        // Starts the pause; e.g. turningCooldown 3 keeps the enemy idle for 3 seconds after each
        // turn.
        timer = _sm.turningCooldown;
    }

    private bool IsHittingWall()
    {
        bool val = false;
		float castDist = facingDirection == LEFT ? -baseCastDist : baseCastDist;

        Vector3 targetPos = _sm.castPos.position;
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
        targetPos.y -= castDist;

        // Raycast to verify if the platform exists (in ground) to change direction
        if (!Physics2D.Linecast(_sm.castPos.position, targetPos, 1 << LayerMask.NameToLayer("Ground")))
        {
            val = true;
        }

        return val;
    }
}
