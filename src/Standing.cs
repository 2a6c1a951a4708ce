/*
 * Holds the boss in place while the player is within sightDistance, turning to face them and
 * firing an aimed shot from the first fire point every timeBetweenShots. Its logic step checks the
 * same 75, 50 and 25 percent health flags as Following, so whichever of the two is active starts
 * the special attack. It hands over to Following once the player moves out of range.
 */
using UnityEngine;

public class Standing : BaseState
{
    private BossSM _sm;
    public Standing(BossSM stateMachine) : base("Standing", stateMachine)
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

        // A SpecialMove switch made above stands; the range check only runs without one.
        if (stateMachine.CurrentState == this && d > _sm.sightDistance)
        {
            stateMachine.ChangeState(_sm.followingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        // Only horizontal motion is cleared, so the boss can still fall under gravity.
        _sm.rb2d.velocity = new Vector2(0, _sm.rb2d.velocity.y);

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
        // The body turns only when the player is on the side opposite its right axis; a player at
        // exactly the same x causes no turn.
        if ((_sm.transform.position.x > _sm.player.position.x && _sm.transform.right.x >= 0) || 
            (_sm.transform.position.x < _sm.player.position.x && _sm.transform.right.x < 0))
        {
            _sm.transform.Rotate(0, 180, 0);
        }
    }

    private void Shoot()
    {
        GameObject bullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[0].position, Quaternion.identity);

        // The shot is aimed from the fire point at the player's position, whichever way the body
        // faces.
        Vector2 direction = (_sm.player.position - _sm.firePoints[0].position).normalized;
        bullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;
    }
}
