/*
 * Holds the bomb enemy still, keeps it facing the player and throws a bomb whenever the machine's
 * shared timer passes timeBetweenBombs. It falls back to Guarding once the player leaves
 * sightDistance or the line from the fire point is blocked. Each throw hands the bomb its start
 * point and a target pushed at least minThrowDistance away horizontally.
 */
using UnityEngine;

public class Throwing : BaseState
{
    private BombEnemySM _sm;
    public Throwing(BombEnemySM stateMachine) : base("Throwing", stateMachine)
    {
        _sm = stateMachine;
    }

    public override void Enter()
    {
        base.Enter();
        _sm.IsStandingState = true;
        _sm.IsRunningState = false;
        OrientatePlayer();
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        if (!CanSeePlayer() || Vector2.Distance(_sm.transform.position, _sm.Player.position) > _sm.sightDistance)
        {
            stateMachine.ChangeState(_sm.guardingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();
        _sm.rb2d.velocity = new Vector2(0, _sm.rb2d.velocity.y);

        OrientatePlayer();

        _sm.timer += Time.deltaTime;
        if (_sm.timer > _sm.timeBetweenBombs)
        {
            Throw();
            // True only on the physics step that throws; every other step clears it.
            _sm.IsShootingState = true;
            _sm.timer = 0f;
        }
        else
        {
            _sm.IsShootingState = false;
        }
    }

    private void OrientatePlayer()
    {
        if ((_sm.transform.position.x > _sm.Player.position.x && _sm.transform.right.x >= 0) || 
            (_sm.transform.position.x < _sm.Player.position.x && _sm.transform.right.x < 0))
        {
            _sm.transform.Rotate(0, 180, 0);
        }
    }

    private void Throw()
    {
        // The bomb takes the enemy's rotation, which OrientatePlayer has just turned toward the
        // player.
        GameObject bomb = Object.Instantiate(_sm.bombPrefab, _sm.firePoint.position, _sm.transform.rotation);
        Bomb b = bomb.GetComponent<Bomb>();
        b.SetPositionParameters(_sm.firePoint.position, GetTargetPosition());
        float audioCorrecteur = 0.15f;
        _sm.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.grenadeThrow, 0, false, audioCorrecteur);
    }

    private bool CanSeePlayer()
    {
        bool hasHit = false;

        Vector3 endPos = _sm.Player.position;

        RaycastHit2D hit = Physics2D.Linecast(_sm.firePoint.position, endPos, 1 << LayerMask.NameToLayer("Action") | 1 << LayerMask.NameToLayer("Ground"));
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.CompareTag("Player"))
            {
                hasHit = true;
            }
        }

        return hasHit;
    }

    private Vector3 GetTargetPosition()
    {
        float y = _sm.Player.position.y;
        float z = _sm.Player.position.z;
        float x = _sm.Player.position.x;

        // Example with a firePoint x of 10 and a minThrowDistance of 5: a player at x 12 is pushed
        // to 15, one at 8 is pushed to 5, and one at 20 is kept. A player at exactly 10 takes the
        // first branch to 15, and the second test then sees +5 and leaves it there.
        if (x - _sm.firePoint.position.x >= 0 && x - _sm.firePoint.position.x <= _sm.minThrowDistance)
        {
            x = _sm.firePoint.position.x + _sm.minThrowDistance;
        }

        if (x - _sm.firePoint.position.x <= 0 && x - _sm.firePoint.position.x >= -_sm.minThrowDistance)
        {
            x = _sm.firePoint.position.x - _sm.minThrowDistance;
        }

        return new Vector3(x, y, z);
    }
}
