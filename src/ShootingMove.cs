using UnityEngine;

// Shooting behaviour class
public class ShootingMove : BaseState
{
    private const string LEFT = "left";
    private const string RIGHT = "right";
    // Reference to the state machine 
    private Enemy1NewSM _sm;

    private const float baseCastDist = 0.2f;

    private float timer;

    private string facingDirection;

    public ShootingMove(Enemy1NewSM stateMachine) : base("ShootingMove", stateMachine)
    {
        // Set reference to state machine
        _sm = stateMachine;
    }

    public override void Enter()
    {
        // Call the enter method from end/base class
        base.Enter();
        _sm.IsShootingState = false;
        _sm.IsRunningState = false;
        _sm.IsRunningBackwardsState = true;

        // facingDirection tracks the body's facing; movement goes the opposite way so the enemy
        // backs off.
        if (_sm.transform.right.x >= 0)
        {
            facingDirection = RIGHT;
        }
        else
        {
            facingDirection = LEFT;
        }
        // Rotate the game object depending on the player position
        OrientatePlayer();
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // Transition to patrolling when the player is too far or close to the wall
        if (IsBackFacingVoid() || Vector2.Distance(_sm.transform.position, _sm.Player.position) > _sm.runDistance || IsBackFacingWall())
        {

            stateMachine.ChangeState(_sm.patrollingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();

        float horizontal_velocity = _sm.moveSpeed;
        // Velocity is opposite to the facing: facing right moves left, away from the player who is
        // in front.
        if (facingDirection == RIGHT)
        {
            horizontal_velocity *= -1f;
        }

        _sm.rb2d.velocity = new Vector2(horizontal_velocity, _sm.rb2d.velocity.y);

        OrientatePlayer();

        // Shoot on every given time interval
        timer += Time.deltaTime;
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
            _sm.transform.Rotate(0f, 180f, 0f);
            // facingDirection is flipped with the rotation so the backing-off direction stays away
            // from the player.
            if (facingDirection == LEFT)
            {
                facingDirection = RIGHT;
            }
            else if (facingDirection == RIGHT)
            {
                facingDirection = LEFT;
            }
        }
    }

    private void Shoot()
    {
        // Instatiate a bullet at the game object with the trajectory towards the player
        GameObject newBullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoint.position, Quaternion.identity);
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

    private bool IsBackFacingVoid()
    {
        bool val = false;
        float castDist = 1f;
        // castPos2 is used because the probe must check the ground behind the enemy, where it is
        // moving.
        Vector3 targetPos = _sm.castPos2.position;
        targetPos.y -= castDist;

        // Raycast to verify if the platform exists (in ground) to change direction
        if (!Physics2D.Linecast(_sm.castPos2.position, targetPos, 1 << LayerMask.NameToLayer("Ground")))
        {
            val = true;
        }

        return val;
    }

    private bool IsBackFacingWall()
    {
        bool val = false;
        float castDist = facingDirection == LEFT ? -baseCastDist : baseCastDist;

        Vector3 targetPos = _sm.castPos2.position;
        // Casts 0.2 units from castPos2 away from the facing.
        targetPos.x -= castDist;

        // Raycast to verify if there is a wall (in ground) behind
        if (Physics2D.Linecast(_sm.castPos2.position, targetPos, 1 << LayerMask.NameToLayer("Ground")))
        {
            val = true;
        }

        return val;
    }
}
