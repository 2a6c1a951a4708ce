/*
 * Runs the boss's jump: Enter records the takeoff height and sets the upward speed, and each
 * physics step lowers that speed by a fixed 1.5 while keeping whatever horizontal speed the body
 * already had. Logic steps watch for the descent to reach the takeoff height, then stop the fall,
 * snap to that height, stamp lastJump on the machine and hand back to the follow state. Throughout
 * the jump the boss keeps turning toward the player and firing aimed shots.
 */
using UnityEngine;

public class Boss1Jumping : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";
    private Boss1SM _sm;
    public Boss1Jumping(Boss1SM stateMachine) : base("Boss1Jumping", stateMachine)
    {
        _sm = stateMachine;
    }

    private string facingDirection;
    private float timer;
    /// <summary>
    /// Subtracted once per physics step and not scaled by time, so the shape of the arc depends on
    /// the step count.
    /// </summary>
    private const float gravity = -1.5f;
    private float currentVelocityY;
    private float startingHeight;

    public override void Enter()
    {
        base.Enter();
        _sm.IsIdleState = true;
        _sm.IsRunningState = false;

        if (_sm.transform.right.x >= 0)
        {
            facingDirection = RIGHT;
        }
        else
        {
            facingDirection = LEFT;
        }

        currentVelocityY = _sm.startingJumpVelocity;
        startingHeight = _sm.transform.position.y;
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // Landing counts only once the boss is coming down; it then snaps back to the takeoff height.
        if (currentVelocityY < 0 && _sm.transform.position.y <= startingHeight)
        {
            _sm.rb2d.velocity = new Vector2(_sm.rb2d.velocity.x, 0);

            if (_sm.transform.position.y <= startingHeight)
            {
                Vector3 newYPosition = _sm.transform.position;
                newYPosition.y = startingHeight;
                _sm.transform.position = newYPosition;
            }

            // Stamped at landing, so the follow state's jump cooldown counts from touchdown and
            // not from takeoff.
            _sm.lastJump = Time.time;
            _sm.ChangeState(_sm.followingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // The speed is lowered before it is used and is clamped at minus the takeoff speed: with
        // 25 it reads 23.5 on the first step, turns negative on the 17th (-0.5) and is held at -25
        // from the 34th on.
        _sm.rb2d.velocity = new Vector2(_sm.rb2d.velocity.x, System.Math.Max(-_sm.startingJumpVelocity, currentVelocityY+=gravity));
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

//Had to do this as unity filed grave's law
// (https://fr.wikipedia.org/wiki/Vitesse_limite#Chute_libre) instead of the actual gravity
