using UnityEngine;

// Standing behaviour class for the Boss 1
public class Boss1Standing : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";
    // Reference to the state machine 
    private Boss1SM _sm;

    private string facingDirection;

    private float timer;
    
    public Boss1Standing(Boss1SM stateMachine) : base("Boss1Standing", stateMachine)
    {
        _sm = stateMachine;
    }

    public override void Enter()
    {
        base.Enter();

        _sm.IsIdleState = true;
        _sm.IsRunningState = false;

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

        // Jump when the player is above and after a given seconds
        if (_sm.Player.position.y >= _sm.transform.position.y && ((_sm.lastJump + _sm.timeBetweenJumps) < Time.time))
        {
            _sm.ChangeState(_sm.jumpingState);
            // Return so shield and threshold checks do not also request a state change in the same
            // frame.
            return;
        }
        // Enable shield if the player is near and disable it if not
        else if (Vector2.Distance(_sm.transform.position, _sm.Player.position) <= _sm.defenceDistance)
        {
            // The shield collider and invulnerability are toggled together so the visible shield
            // always matches whether damage is taken.
            _sm.shield.enabled = true;
            _sm.healthSystem.isInvulnerable = true;
        }
        else
        {
            _sm.shield.enabled = false;
            _sm.healthSystem.isInvulnerable = false;
        }

        // Follow the player when it is too far
        if (Vector2.Distance(_sm.transform.position, _sm.Player.position) > _sm.sightDistance)
        {
            // No return here, so the threshold checks below can still change state in the same
            // frame and override this one.
            _sm.ChangeState(_sm.followingState);
        }

        // Activate next state and reset cooldown if the threshold is reached and not previously reached
        if (_sm.healthSystem.currentHealth / _sm.healthSystem.maxHealth <= _sm.threshold1 && !_sm.threshold1Reached)
        {
            // The flag is set before the change so each threshold fires the special move only once
            // per fight.
            _sm.threshold1Reached = true;
            stateMachine.ChangeState(_sm.preSpecialMoveState);
        }
        // Both thresholds can pass in one frame after heavy damage; the second change then
        // replaces the first.
        if (_sm.healthSystem.currentHealth / _sm.healthSystem.maxHealth <= _sm.threshold2 && !_sm.threshold2Reached)
        {
            _sm.threshold2Reached = true;
            stateMachine.ChangeState(_sm.preSpecialMoveState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        _sm.rb2d.velocity = new Vector2(0f, _sm.rb2d.velocity.y);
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
        // The body's right axis points left after a 180 degree turn about Y, which is read here
        // as facing left.
        if ((_sm.transform.position.x > _sm.Player.position.x && _sm.transform.right.x >= 0) ||
            (_sm.transform.position.x < _sm.Player.position.x && _sm.transform.right.x < 0))
        {
            // Turn only when the player is behind, so the boss does not flip every frame.
            _sm.transform.Rotate(0f, 180f, 0);
        }
    }

    private void Shoot()
    {
        GameObject newBullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoint.position, Quaternion.identity);
        Vector2 direction = (_sm.Player.position - _sm.firePoint.position).normalized;
        newBullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;
        // Plays audio once without delay
        float volumeModifier = 0.025f;
        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.gunshot, 0f, false, volumeModifier, 1f);
    }
}
