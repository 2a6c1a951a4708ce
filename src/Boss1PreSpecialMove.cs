/*
 * Sends the boss on a run before its special move. Enter turns it around, then each physics step
 * drives it at specialMoveSpeed until a wall or a ledge lies ahead. At that point it turns back
 * and raises ready, and the next logic step moves on to the loading state.
 */
using UnityEngine;

public class Boss1PreSpecialMove : BaseState
{
    private Boss1SM _sm;
    public Boss1PreSpecialMove(Boss1SM stateMachine) : base("Boss1PreSpecialMove", stateMachine)
    {
        _sm = stateMachine;
    }

    const string LEFT = "left";
    const string RIGHT = "right";
    private string facingDirection;
    private const float baseCastDist = 0.2f;
    private float timer;
    private bool ready;

    public override void Enter()
    {
        base.Enter();
        _sm.IsIdleState = false;
        _sm.IsRunningState = true;

        if (_sm.transform.right.x >= 0)
        {
            facingDirection = RIGHT;
        }
        else
        {
            facingDirection = LEFT;
        }

        // The facing just read is flipped at once, so the run starts opposite to the way the boss
        // was looking.
        if (facingDirection == LEFT)
        {
            ChangeFacingDirection(RIGHT);
        }
        else if (facingDirection == RIGHT)
        {
            ChangeFacingDirection(LEFT);
        }
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        if(ready)
        {
            // Cleared before leaving so that this same state object does not exit on its first
            // frame when it is entered again at the second threshold.
            ready = false;
            stateMachine.ChangeState(_sm.loadingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        float xVelocity = _sm.specialMoveSpeed;

        if (facingDirection == LEFT)
        {
            xVelocity *= -1;
        }

        _sm.rb2d.velocity = new Vector2(xVelocity, _sm.rb2d.velocity.y);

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

            // After this turn the boss faces back across the floor it just ran over.
            ready = true;
        }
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
        // The wall probe looks 0.2 units from castPos, which turns with the body, toward the facing.
        endPos.x += castDist;

        if (Physics2D.Linecast(_sm.castPos.position, endPos, 1 << LayerMask.NameToLayer("Destructible") | 1 << LayerMask.NameToLayer("Ground")))
            val = true;

        return val;
    }

    private bool IsFacingVoid()
    {
        bool val = false;

        // The ground probe drops 1 unit straight down from castPos and detects only the Ground
        // layer; no hit means there is no floor ahead.
        float castDist = 1;

        Vector3 endPos = _sm.castPos.position;
        endPos.y -= castDist;

        if (!Physics2D.Linecast(_sm.castPos.position, endPos, 1 << LayerMask.NameToLayer("Ground")))
            val = true;

        return val;
    }
}
