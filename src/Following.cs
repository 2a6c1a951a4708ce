/*
 * Drives the boss toward the player while the player is beyond sightDistance, turning to face them
 * and firing an aimed shot from the first fire point every timeBetweenShots. Each logic step first
 * checks the shared 75, 50 and 25 percent health flags on the machine and moves to the special
 * attack for each mark newly passed. Otherwise it hands over to Standing once the player is within
 * sightDistance.
 */
using UnityEngine;

public class Following : BaseState
{
    private BossSM _sm;
    public Following(BossSM stateMachine) : base("Following", stateMachine)
    {
        _sm = stateMachine;
    }

    private string facingDirection;
    private const string LEFT = "left";
    private const string RIGHT = "right";
    private float timer;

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
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        float HP = _sm.healthSystem.currentHealth;
        float maxHP = _sm.healthSystem.maxHealth;
        // Example: 60 of 100 health gives 0.6, which passes only the 75 percent mark; a later drop
        // to 40 then passes the 50 mark.
        float ratio = HP / maxHP;

        if (ratio <= 0.75 && _sm.threshold75 == false)
        {
            _sm.threshold75 = true;
            stateMachine.ChangeState(_sm.specialMoveState);
        }

        if (ratio <= 0.50 && _sm.threshold50 == false)
        {
            _sm.threshold50 = true;
            stateMachine.ChangeState(_sm.specialMoveState);
        }

        if (ratio <= 0.25 && _sm.threshold25 == false)
        {
            _sm.threshold25 = true;
            stateMachine.ChangeState(_sm.specialMoveState);
        }

        float d = Vector2.Distance(_sm.transform.position, _sm.player.position);

        // A SpecialMove switch made above stands; the distance check only runs without one.
        if (stateMachine.CurrentState == this && d <= _sm.sightDistance)
        {
            stateMachine.ChangeState(_sm.standingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();

        // The motion uses the facing held from the previous step; OrientatePlayer may flip it for
        // the next one.
        float xVelocity = _sm.moveSpeed;

        if (facingDirection == LEFT)
        {
            xVelocity *= -1;
        }

        _sm.rb2d.velocity = new Vector2(xVelocity, _sm.rb2d.velocity.y);

        OrientatePlayer();

        // The timer is not reset on Enter, so time built up during an earlier visit counts toward
        // the next shot.
        timer += Time.deltaTime;

        if (timer > _sm.timeBetweenShots)
        {
            Shoot();
            timer = 0;
        }
    }

    private void OrientatePlayer()
    {
        // The body turns only when the player is on the side opposite its right axis, so no flip
        // happens while it already faces them.
        if (_sm.transform.position.x > _sm.player.position.x && _sm.transform.right.x >= 0)
        {
            ChangeFacingDirection(LEFT);
        }

        if (_sm.transform.position.x < _sm.player.position.x && _sm.transform.right.x < 0)
        {
            ChangeFacingDirection(RIGHT);
        }
    }

    private void Shoot()
    {
        GameObject bullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[0].position, Quaternion.identity);

        Vector2 direction = (_sm.player.position - _sm.firePoints[0].position).normalized;
        bullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;
    }

    private void ChangeFacingDirection(string newDirection)
    {
        _sm.transform.Rotate(0, 180, 0);
        facingDirection = newDirection;
    }
}
