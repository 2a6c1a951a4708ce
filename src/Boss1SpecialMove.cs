using UnityEngine;

// Special move behaviour class for the Boss 1
public class Boss1SpecialMove : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";
    // Reference to the state machine 
    private Boss1SM _sm;

    private string facingDirection;

    private float timer;
    private int bulletsShot;
    
    public Boss1SpecialMove(Boss1SM stateMachine) : base("Boss1SpecialMove", stateMachine)
    {
        _sm = stateMachine;
    }

    public override void Enter()
    {
        // Call the enter method from end/base class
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

        // Plays audio in loop without delay
        float volumeModifier = 0.03f;
        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.machineGun, 0f, true, volumeModifier, 1f);
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // A flurry ends once this many bullets have been fired; the counter is reset below so the
        // next entry starts from zero.
        if (bulletsShot >= _sm.specialMoveBulletsNumberPerFlurry)
        {
            // flurriesShot lives on the state machine, so the count survives leaving and
            // re-entering this state; with numberOfFlurries 3 the boss fires three flurries, loading
            // before each, before following again.
            _sm.flurriesShot++;
            if (_sm.flurriesShot < _sm.numberOfFlurries)
            {
                _sm.ChangeState(_sm.loadingState);
            }
            else
            {
                _sm.ChangeState(_sm.followingState);
                // Reset so the next threshold-triggered special move gets a full set of flurries.
                _sm.flurriesShot = 0;
            }
            bulletsShot = 0;
            
            // stop audio
            _sm.AudioManagerChannel1.Stop();
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // Horizontal velocity is zeroed every physics step so the boss stands still while firing,
        // but vertical velocity is kept so gravity still applies.
        _sm.rb2d.velocity = new Vector2(0f, _sm.rb2d.velocity.y);
        
        timer += Time.deltaTime;
        // Strictly greater, so with specialTimeBetweenShots of 0 a shot still needs a nonzero
        // frame time; timer is reset to 0, not reduced, so leftover time is dropped.
        if (timer > _sm.specialTimeBetweenShots)
        {
            Shoot();
            bulletsShot++;
            timer = 0;
        }
    }

    private void Shoot()
    {
        GameObject newBullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoint.position, Quaternion.identity);
        // Aimed at the player's position at the moment of firing; the bullet does not track
        // afterwards.
        Vector2 direction = (_sm.Player.position - _sm.firePoint.position).normalized;
        newBullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;
    }
}
