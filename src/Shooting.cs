using UnityEngine;

// Shooting behaviour class
public class Shooting : BaseState
{
    // Reference to the state machine 
    private Enemy1SM _sm;

    private float timer;
    
    public Shooting(Enemy1SM stateMachine) : base("Shooting", stateMachine)
    {
        // Set reference to state machine
        _sm = stateMachine;
    }

    public override void Enter()
    {
        // Call the enter method from end/base class
        base.Enter();
        _sm.IsShootingState = true;
        _sm.IsRunningState = false;

        // Rotate the game object depending on the player position
        OrientatePlayer();
        // Fires immediately on entry and restarts the interval, so the second shot comes after
        // timeBetweenShots.
        Shoot();
        timer = 0f;
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // Transition to patrolling when the player is too far
        if (!CanSeePlayer() || Vector2.Distance(_sm.transform.position, _sm.Player.position) > _sm.sightDistance)
        {

            stateMachine.ChangeState(_sm.patrollingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // Stands still while shooting but keeps vertical velocity for gravity.
        _sm.rb2d.velocity = new Vector2(0f, _sm.rb2d.velocity.y);

        OrientatePlayer();

        // Shoot on every given time interval
        timer += Time.deltaTime;
        // Strictly greater, so a 0.5 interval fires on the first frame past 0.5 seconds; the
        // remainder is discarded.
        if (timer > _sm.timeBetweenShots)
        {
            Shoot();
            timer = 0;
        }
    }

    private void OrientatePlayer()
    {
        // Rotate the game object depending on the player position
        if ((_sm.transform.position.x > _sm.Player.position.x && _sm.transform.right.x >= 0) ||
            (_sm.transform.position.x < _sm.Player.position.x && _sm.transform.right.x < 0))
        {
            _sm.transform.Rotate(0, 180, 0);
        }
    }

    private void Shoot()
    {
        // Instatiate a bullet at the game object with the trajectory towards the player
        GameObject newBullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoint.position, Quaternion.identity);
        // Direction is normalized so bulletSpeed alone sets the bullet speed regardless of
        // distance.
        Vector2 direction = (_sm.Player.position - _sm.firePoint.position).normalized;
        newBullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        // Plays audio once without delay
        float volumeModifier = 0.025f;
        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.gunshot, 0f, false, volumeModifier, 1f);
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
}
