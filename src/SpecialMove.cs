/*
 * Fires the boss's fan attack. On entry the boss stands facing right and fires one volley at once,
 * then fires another each time the timer passes timeBetweenShots while the body is held in place.
 * Each volley sends nine bullets from fire points 0 to 8 at fixed world angles from 0 to 180
 * degrees in 22.5-degree steps. Once numberOfSpecialShots volleys have gone, the logic step
 * returns to Following.
 */
using UnityEngine;

public class SpecialMove : BaseState
{
    private BossSM _sm;
    public SpecialMove(BossSM stateMachine) : base("SpecialMove", stateMachine)
    {
        _sm = stateMachine;
    }

    private float timer;
    private int shots;

    public override void Enter()
    {
        base.Enter();

        // Only a body facing left is turned; the fan's angles are fixed in world space and do not
        // change with facing.
        OrientateBoss();
        // The counter is reset before the first volley, which counts as shot 1; with the defaults
        // of 10 volleys and 0.5 seconds, the attack lasts a little over 4.5 seconds.
        shots = 0;
        SpecialShoot();
        // Zeroed after the first volley so that the second one waits a full interval.
        timer = 0;
    }

    public override void UpdateLogic()
    {
        base.UpdateLogic();

        if (shots >= _sm.numberOfSpecialShots)
        {
            stateMachine.ChangeState(_sm.followingState);
        }
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();

        _sm.rb2d.velocity = new Vector2(0, _sm.rb2d.velocity.y);

        timer += Time.deltaTime;

        if (timer > _sm.timeBetweenShots)
        {
            SpecialShoot();
            timer = 0;
        }
    }

    private void OrientateBoss()
    {
        if (_sm.transform.right.x < 0)
        {
            _sm.transform.Rotate(0, 180, 0);
        }
    }

    private void SpecialShoot()
    {
        //0
        GameObject bullet = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[0].position, Quaternion.identity);
        Vector2 direction = Vector2.right;
        bullet.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //22.5
        GameObject bullet1 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[1].position, Quaternion.identity);
        // pi/8 radians is 22.5 degrees, and 3pi/8 radians is 67.5 degrees.
        direction = new Vector2((float)System.Math.Cos(System.Math.PI / 8), (float)System.Math.Sin(System.Math.PI / 8));
        bullet1.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //45
        GameObject bullet2 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[2].position, Quaternion.identity);
        // (0.5, 0.5) normalized is about (0.707, 0.707), the 45-degree unit vector; every
        // direction here has unit length, so all bullets travel at bulletSpeed.
        direction = new Vector2(0.5f, 0.5f).normalized;
        bullet2.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //67.5
        GameObject bullet3 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[3].position, Quaternion.identity);
        direction = new Vector2((float)System.Math.Cos(3 * System.Math.PI / 8), (float)System.Math.Sin(3 * System.Math.PI / 8));
        bullet3.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //90
        GameObject bullet4 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[4].position, Quaternion.identity);
        direction = Vector2.up;
        bullet4.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //112.5
        GameObject bullet5 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[5].position, Quaternion.identity);
        // Negating the cosine mirrors the 67.5-degree vector across the vertical, giving 112.5
        // degrees; the 135 and 157.5 shots are mirrored the same way.
        direction = new Vector2((float)-System.Math.Cos(3 * System.Math.PI / 8), (float)System.Math.Sin(3 * System.Math.PI / 8));
        bullet5.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //135
        GameObject bullet6 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[6].position, Quaternion.identity);
        direction = new Vector2(-0.5f, 0.5f).normalized;
        bullet6.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //157.5
        GameObject bullet7 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[7].position, Quaternion.identity);
        direction = new Vector2((float)-System.Math.Cos(System.Math.PI / 8), (float)System.Math.Sin(System.Math.PI / 8));
        bullet7.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        //180
        GameObject bullet8 = Object.Instantiate(_sm.bulletPrefab, _sm.firePoints[8].position, Quaternion.identity);
        direction = Vector2.left;
        bullet8.GetComponent<Rigidbody2D>().velocity = direction * _sm.bulletSpeed;

        shots++;
    }
}
