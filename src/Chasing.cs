/*
 * Kamikaze chasing state: on entry it reads facing from the transform's right axis, resets a timer
 * and plays a sound once. Each physics step turns the body toward the player and drives it
 * horizontally at chasingMoveSpeed, keeping the vertical velocity. Each logic step hands off to
 * the jumping state once the player is within jumpingDistance, no ground lies below castPos, or
 * the timer reaches timeLimitBeforeJump.
 */
using UnityEngine;

// Chasing behaviour class
public class Chasing : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";

    private const float baseCastDist = 0.2f;

    private KamikazeEnemySM _sm;

    private float timer;

    private string facingDirection;

    public Chasing(KamikazeEnemySM stateMachine) : base("Chasing", stateMachine)
    {
        _sm = stateMachine;
    }

    public override void Enter()
    {
        base.Enter();

        if (_sm.transform.right.x >= 0)
        {
            facingDirection = RIGHT;
        }
        else
        {
            facingDirection = LEFT;
        }

        // Reset on each entry, so the time limit counts from this entry and not from an earlier
        // chase.
        timer = 0f;

        // Plays audio once without delay
        float volumeModifier = 0.1f;
        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.kamikaze, 0f, false, volumeModifier, 1f);
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        timer += Time.deltaTime;

        // Any one condition is enough; with timeLimitBeforeJump 3 the enemy jumps after 3 seconds
        // even if the player stays far away.
        if (Vector2.Distance(_sm.transform.position, _sm.Player.position) <= _sm.jumpingDistance || IsFacingVoid()
            || timer >= _sm.timeLimitBeforeJump)
        {
            // Jump when the player is close enough, at a ledge or after the time limit
            stateMachine.ChangeState(_sm.jumpingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();

        // Change direction if the player if not in front of the enemy
        if (facingDirection == LEFT && _sm.Player.position.x >= _sm.transform.position.x)
        { 
            // A player at the same x counts as being to the right, so a left-facing enemy turns
            // then.
            ChangeFacingDirection(RIGHT);
        }
        else if (facingDirection == RIGHT && _sm.Player.position.x < _sm.transform.position.x)
        {
            ChangeFacingDirection(LEFT);
        }

        // Positive means right; with chasingMoveSpeed 4 a left-facing enemy gets -4.
        float horizontal_velocity = _sm.chasingMoveSpeed;

        if (facingDirection == LEFT)
        {
            horizontal_velocity *= -1f;
        }

        _sm.rb2d.velocity = new Vector2(horizontal_velocity, _sm.rb2d.velocity.y);
    }

    private bool CanSeePlayer()
    {
        bool val = false;

        // Raycasting from the kamikaze with target the player
        RaycastHit2D hit = Physics2D.Linecast(_sm.firePoint.position, _sm.Player.position, 1 << LayerMask.NameToLayer("Action") | 1 << LayerMask.NameToLayer("Ground"));
        if (hit.collider != null && hit.collider.gameObject.CompareTag("Player"))
        {
            val = true;
        }

        return val;
    }

    private void ChangeFacingDirection(string newDirection)
    {
        // The rotation and the string change together so the facing checks keep matching the
        // transform.
        _sm.transform.Rotate(0, 180, 0);
        facingDirection = newDirection;
    }

    private bool IsHittingWall()
    {
        bool val = false;
		float castDist = facingDirection == LEFT ? -baseCastDist : baseCastDist;

        Vector3 targetPos = _sm.castPos.position;
        targetPos.x += castDist;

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
        // The probe runs 1 unit straight down from castPos; no Ground hit means a ledge.
        targetPos.y -= castDist;

        // Raycasting to verify if there is no platform left
        if (!Physics2D.Linecast(_sm.castPos.position, targetPos, 1 << LayerMask.NameToLayer("Ground")))
        {
            val = true;
        }

        return val;
    }
}
