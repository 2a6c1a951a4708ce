/*
 * Patrols the bomb enemy back and forth at moveSpeed, turning around whenever a short probe ahead
 * meets a wall or a probe below finds no ground. Each logic step switches to Throwing once the
 * player is within sightDistance and a clear line from the fire point reaches them.
 */
using UnityEngine;

public class Guarding : BaseState
{
    private BombEnemySM _sm;
    public Guarding(BombEnemySM stateMachine) : base("Guarding", stateMachine)
    {
        _sm = stateMachine;
    }

    private string facingDirection;
    private const string LEFT = "left";
    private const string RIGHT = "right";
    private const float baseCastDist = 0.2f;

    public override void Enter()
    {
        base.Enter();

        _sm.IsStandingState = false;
        _sm.IsRunningState = true;

        // Facing is read from the body's right axis, which a 180-degree turn points to the left.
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

        // The cheap distance test runs first, and the && skips the linecast while the player is
        // out of range.
        if (Vector2.Distance(_sm.transform.position, _sm.Player.position) <= _sm.sightDistance && CanSeePlayer())
        {
            stateMachine.ChangeState(_sm.throwingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        float xVelocity = _sm.moveSpeed;

        if (facingDirection == LEFT)
        {
            xVelocity *= -1;
        }

        _sm.rb2d.velocity = new Vector2(xVelocity, _sm.rb2d.velocity.y);

        // The velocity for this step is already set, so the turn takes effect on the next physics
        // step.
        if (IsHittingWall() || IsFacingVoid())
        {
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

        Vector3 endPos = _sm.Player.position;

        // Linecast returns the first collider on the Action or Ground layer along the line, so
        // ground in between blocks sight and only a first hit tagged Player counts.
        RaycastHit2D hit = Physics2D.Linecast(_sm.firePoint.position, endPos, 1 << LayerMask.NameToLayer("Action") | 1 << LayerMask.NameToLayer("Ground"));
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.CompareTag("Player"))
            {
                val = true;
            }
        }

        return val;
    }

    private void ChangeFacingDirection(string newDirection)
    {
        _sm.transform.Rotate(0, 180, 0);
        facingDirection = newDirection;
    }

    private bool IsHittingWall()
    {
        bool val = false;

        float castDist = facingDirection == LEFT ? -baseCastDist : baseCastDist;

        Vector3 endPos = _sm.castPos.position;
        // The wall probe extends 0.2 units from castPos toward the facing.
        endPos.x += castDist;

        if (Physics2D.Linecast(_sm.castPos.position, endPos, 1 << LayerMask.NameToLayer("Destructible") | 1 << LayerMask.NameToLayer("Ground")))
            val = true;

        return val;
    }

    private bool IsFacingVoid()
    {
        bool val = false;

        float castDist = 1;

        Vector3 endPos = _sm.castPos.position;
        // The probe reaches 1 unit below castPos on the Ground layer only; no hit means there is a
        // drop ahead.
        endPos.y -= castDist;

        if (!Physics2D.Linecast(_sm.castPos.position, endPos, 1 << LayerMask.NameToLayer("Ground")))
            val = true;

        return val;
    }
}
