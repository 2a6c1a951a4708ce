/*
 * Runs the boss's chase state: each physics step drives the body along its facing at moveSpeed,
 * turns it toward the player and fires an aimed shot every timeBetweenShots. Each logic step then
 * picks the next state: a jump when the player is level or higher and the cooldown on the machine
 * has run out, standing once within sightDistance, and the special move when health first falls to
 * either threshold, with flags on the machine keeping each threshold from firing twice.
 */
using UnityEngine;


public class Boss1Following : BaseState
{
    private Boss1SM _sm;
    public Boss1Following(Boss1SM stateMachine) : base("Boss1Following", stateMachine)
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
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();


        // Example: with lastJump 10 and timeBetweenJumps 2, a jump may start only once Time.time
        // passes 12; the return keeps the later checks from running in that frame.
        if (_sm.Player.position.y >= _sm.transform.position.y & _sm.lastJump + _sm.timeBetweenJumps < Time.time)
        {
            _sm.ChangeState(_sm.jumpingState);
            return;
        }


        float d = Vector2.Distance(_sm.transform.position, _sm.Player.position);

        if (d <= _sm.sightDistance)
        {
            _sm.ChangeState(_sm.standingState);
        }


        float HP = _sm.healthSystem.currentHealth;
        float maxHP = _sm.healthSystem.maxHealth;
        // Example: 180 of 300 health gives 0.6, which passes the default 0.67 mark but not the
        // 0.33 one.
        float ratio = HP / maxHP;

        if (ratio <= _sm.threshold1 && _sm.threshold1Reached == false)
        {
            _sm.threshold1Reached = true;
            stateMachine.ChangeState(_sm.preSpecialMoveState);
        }

        if (ratio <= _sm.threshold2 && _sm.threshold2Reached == false)
        {
            _sm.threshold2Reached = true;
            stateMachine.ChangeState(_sm.preSpecialMoveState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // The velocity uses the facing from the previous step; OrientatePlayer below may flip it
        // for the next one.
        float xVelocity = _sm.moveSpeed;
        if (facingDirection == LEFT)
        {
            xVelocity *= -1;
        }
        _sm.rb2d.velocity = new Vector2(xVelocity, _sm.rb2d.velocity.y);

        OrientatePlayer();

        timer += Time.deltaTime;
        if (timer > _sm.timeBetweenShots)
        {
            Shoot();
            timer = 0;
        }
    }

    private void OrientatePlayer()
    {
        if (_sm.transform.position.x > _sm.Player.position.x && _sm.transform.right.x >= 0)
        {
            ChangeFacingDirection(LEFT);
        }

        if (_sm.transform.position.x < _sm.Player.position.x && _sm.transform.right.x < 0)
        {
            ChangeFacingDirection(RIGHT);
        }
    }

    private void Shoot()
    {
        GameObject bullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoint.position, Quaternion.identity);
        
        // The aim runs from the fire point to the player's current position, so it does not depend
        // on which way the body faces.
        Vector2 direction = (_sm.Player.position - _sm.firePoint.position).normalized;
        
        bullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        float correctorAudio = 0.025f;

        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.gunshot, 0, false, correctorAudio);
    }

    private void ChangeFacingDirection(string newDirection)
    {
        _sm.transform.Rotate(0, 180, 0);
        facingDirection = newDirection;
    }
}
