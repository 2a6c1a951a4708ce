/*
 * Checks the soldiers, the bomb thrower and the kamikaze in Level1 scenes: each test lays a floor
 * from -30 with optional walls or a drop, places the enemy by x with the player at 0, runs frames,
 * then reads state names, rigidbody velocity, collider bounds, animator bools, audio clip names,
 * blast positions and the player's health. Distances to walls are taken from BoxCollider2D bounds,
 * so the body's width counts, and frame loops carry caps so a state that never changes ends the
 * wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The soldiers, the bomb thrower and the kamikaze.</summary>
public class EnemyTests
{
    private static float Health => GameManager.instance.PlayerHealthSystem.currentHealth;
    /// <summary>
    /// Inactive objects are left out, and the blast tests call Single() on the result, so a second
    /// active Explosion clone fails them.
    /// </summary>
    private static GameObject[] Named(string name) => EngineHost.SceneObjects().Where(g => g.name == name && g.activeInHierarchy).ToArray();
    private static string State<T>() where T : StateMachine => TestScene.Find<T>().CurrentState.name;
    private static float X<T>() where T : Component => TestScene.Find<T>().transform.position.x;

    // A floor from -30 to floorEnd with the player at x = 0 and what build adds, then the frames waited.
    private static Host Scene(System.Action<Frame> build, float floorEnd = 30, int wait = 60)
    {
        var host = TestScene.Open("Level1", f => { Build.Ground("Floor", -30, -1, floorEnd, 0); build(f); });
        host.Wait(wait);
        return host;
    }

    [Fact]
    public void SoldierShootsThePlayerInSightEveryHalfSecondAndPatrolsOutOfSight()
    {
        var host = Scene(f => f.Soldier(8));
        var soldier = TestScene.Find<Enemy1SM>();
        Assert.Equal("Shooting", soldier.CurrentState.name);
        Assert.Equal("gunshot", soldier.AudioManagerChannel1.audioSource.clip.name);
        Assert.Equal(20f, Named("Bullet(Clone)")[0].GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        float health = Health;
        host.Wait(180);
        // A shot on entry, then one each 0.52 s (26 steps): 5 or 6 hits of 5 in three seconds.
        Assert.InRange(health - Health, 25, 30);
        // At -20 the player is 28 from the soldier at 8 and out of its sight; two frames are
        // enough for the switch to patrol.
        GameManager.instance.Player.transform.position = new Vector3(-20, 1, 0);
        host.Wait(2);
        Assert.Equal("Patrolling", soldier.CurrentState.name);
        // It turned to the player on its left, so it patrols on to the left, its probes ahead of it.
        host.Wait(5);
        Assert.Equal(-5f, soldier.rb2d.velocity.x);
        Assert.True(soldier.castPos.position.x < soldier.transform.position.x);
    }

    [Theory]
    [InlineData(false, "Shooting")]
    [InlineData(true, "Patrolling")]
    public void GroundBetweenHidesThePlayer(bool wall, string state)
    {
        Scene(f => { if (wall) Build.Ground("Wall", 3, 0, 4, 3); f.Soldier(8); });
        Assert.Equal(state, State<Enemy1SM>());
    }

    [Theory]
    [InlineData(30, true)]
    [InlineData(12, false)]
    public void PatrolTurnsAtAWallOrALedge(float floorEnd, bool wall)
    {
        // With floorEnd 12 no wall is built and the turn comes at the floor's edge; the player at
        // -25 stays out of sight, so the soldier keeps patrolling.
        Scene(f => { if (wall) Build.Ground("Wall", 12, 0, 13, 3); f.Player.transform.position = new Vector3(-25, 1, 0); f.Soldier(8); }, floorEnd);
        // Out at 5 units/s from 8, back before the wall or the edge at 12.
        Assert.Equal(-5f, TestScene.Find<Enemy1SM>().rb2d.velocity.x);
        Assert.InRange(X<Enemy1SM>(), 9f, 11.5f);
    }

    [Theory]
    [InlineData("Soldier")]
    [InlineData("NewSoldier")]
    [InlineData("Bomber")]
    public void PatrolTurnsShortOfAWallOnEitherSide(string kind)
    {
        StateMachine sm = null;
        var host = Scene(f =>
        {
            Build.Ground("WallLeft", 10, 0, 11, 3);
            Build.Ground("WallRight", 19, 0, 20, 3);
            f.Player.transform.position = new Vector3(-25, 1, 0);
            sm = kind == "Soldier" ? f.Soldier(15) : kind == "NewSoldier" ? f.NewSoldier(15) : f.Bomber(15);
        }, wait: 0);
        var body = sm.GetComponent<BoxCollider2D>();
        // Both gaps start at 9, more than the 8 between the walls' faces at 11 and 19, and keep
        // their smallest value over 600 frames: left is the body's left edge minus 11, right is 19
        // minus its right edge.
        float left = 9, right = 9;
        for (int i = 0; i < 600; i++)
        {
            host.Wait(1);
            left = Mathf.Min(left, body.bounds.min.x - 11);
            right = Mathf.Min(right, 19 - body.bounds.max.x);
        }
        // The wall probe looks ahead of the facing, so the turn comes 0.1 to 0.3 short of each wall.
        Assert.InRange(left, 0.05f, 0.3f);
        Assert.InRange(right, 0.05f, 0.3f);
    }

    [Fact]
    public void NewSoldierPausesThreeSecondsAfterATurn()
    {
        var host = Scene(f => { Build.Ground("Wall", 12, 0, 13, 3); f.Player.transform.position = new Vector3(-25, 1, 0); f.NewSoldier(8); });
        float turnedAt = X<Enemy1NewSM>();
        Assert.InRange(turnedAt, 11f, 11.5f);
        // The soldier already stands just short of the wall at 12; it is still there after 150
        // frames, 2.5 seconds, and more than a unit back 60 frames later.
        host.Wait(150);
        Assert.Equal(turnedAt, X<Enemy1NewSM>());
        host.Wait(60);
        Assert.True(X<Enemy1NewSM>() < turnedAt - 1);
    }

    // The soldier stands 4 from the player, facing it from the left (side 1) or the right (-1); the wall, if any,
    // stands that far behind its centre.
    [Theory]
    [InlineData(0f, 1f, "ShootingMove")]
    [InlineData(0.65f, 1f, "ShootingStand")]
    [InlineData(0.65f, -1f, "ShootingStand")]
    [InlineData(1.4f, -1f, "ShootingMove")]
    public void NewSoldierBacksAwayFromTheCloserPlayerUntilAWallIsBehind(float wall, float side, string state)
    {
        var host = Scene(f =>
        {
            // For side 1 the soldier is at -4 and the wall spans -6 to -4 - wall, its face wall
            // units behind the soldier's centre; side -1 mirrors this, with the soldier at 4
            // turned 180 degrees. With wall 0 none is built.
            if (wall > 0) Build.Ground("Wall", side > 0 ? -6 : 4 + wall, 0, side > 0 ? -4 - wall : 6, 3);
            f.NewSoldier(-4 * side).transform.Rotate(0, side > 0 ? 0 : 180, 0);
        }, wait: 5);
        Assert.Equal(state, State<Enemy1NewSM>());
        var body = TestScene.Find<Enemy1NewSM>().GetComponent<BoxCollider2D>();
        float gap = 9;
        for (int i = 0; i < 115; i++)
        {
            host.Wait(1);
            // gap is the least distance from the body's back edge to the wall's face: for side 1
            // with wall 0.65, a left edge at -4.5 gives -4.5 + 4 + 0.65 = 0.15.
            gap = Mathf.Min(gap, side > 0 ? body.bounds.min.x + 4 + wall : 4 + wall - body.bounds.max.x);
        }
        Assert.True(Health < 100);
        // Back to just past 5 from the player, or held short of the wall.
        if (wall > 0) Assert.True(gap > 0.05f);
        else Assert.Equal(-5f, X<Enemy1NewSM>(), 0);
    }

    [Fact]
    public void NewSoldierPatrolsOnWhenThePlayerHidesWithinRunDistance()
    {
        var host = Scene(f => { Build.Ground("Wall", 10, 0, 10.5f, 3); f.NewSoldier(8); }, wait: 30);
        var soldier = TestScene.Find<Enemy1NewSM>();
        Assert.Equal("ShootingStand", soldier.CurrentState.name);
        // At 11.5 the wall from 10 to 10.5 stands between the soldier at 8 and the player, 3.5
        // away; three frames are enough to lose sight and patrol.
        GameManager.instance.Player.transform.position = new Vector3(11.5f, 1, 0);
        host.Wait(3);
        Assert.Equal("PatrollingNew", soldier.CurrentState.name);
        // It turned to the player on its right before losing sight, so it patrols on to the right.
        Assert.Equal(5f, soldier.rb2d.velocity.x);
    }

    [Fact]
    public void BomberThrowsAtThePlayerAndTheBlastHurts()
    {
        var host = Scene(f => f.Bomber(8));
        host.Wait(30);
        var bomber = TestScene.Find<BombEnemySM>();
        var animator = bomber.GetComponentInChildren<Animator>();
        Assert.Equal("Throwing", bomber.CurrentState.name);
        Assert.True(animator.GetBool("isStanding") && !animator.GetBool("isRunning"));
        Assert.Equal("grenadeThrow", bomber.AudioManagerChannel1.audioSource.clip.name);
        Assert.True(Health <= 85);
        Assert.Equal("explosion2", GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel3.audioSource.lastOneShot.name);
        bool shooting = false;
        for (int i = 0; i < 60; i++) { host.Wait(1); shooting |= animator.GetBool("isShooting"); }
        Assert.True(shooting);
        GameManager.instance.Player.transform.position = new Vector3(-20, 1, 0);
        host.Wait(2);
        Assert.True(animator.GetBool("isRunning") && !animator.GetBool("isStanding"));
        // It faced the player on its left, so it guards on to the left.
        Assert.True(bomber.rb2d.velocity.x < 0);
    }

    [Fact]
    public void BombAimedCloserThanFiveLandsFiveAwayOverThePlayer()
    {
        var host = Scene(f => { f.Player.transform.position = new Vector3(6, 1, 0); f.Bomber(8); });
        var blast = Named("Explosion(Clone)")[0].transform.position;
        // The player at 6 is 2 from the bomber at 8, under 5, so the bomb lands 5 short of the
        // fire point, around x = 3, past the player and beyond the 1.5 the blast test finds, so
        // health stays at 100.
        Assert.Equal(TestScene.Find<BombEnemySM>().firePoint.position.x - 5, blast.x, 1);
        Assert.Equal(100f, Health);
    }

    [Theory]
    [InlineData(1.5f, 85f)]
    [InlineData(1.7f, 100f)]
    public void BombBlastHurtsHealthWithinOneAndAHalf(float distance, float left)
    {
        GameObject prefab = null;
        var host = Scene(f => prefab = f.BombPrefab);
        // On the player's layer, one of the bomb's hitLayers.
        var target = Build.Obj("Target", 5 + distance, 1, null, Layers.Action);
        target.Box(0.2f, 0.2f);
        var health = target.Add<HealthSystem>();
        // Thrown from (2, 2.6) to (5, 1), the bomb bursts at x = 5, so a target at 6.5 is 1.5 away
        // and loses 15, while one at 6.7 loses nothing.
        var start = new Vector3(2, 2.6f, 0);
        Object.Instantiate(prefab, start, Quaternion.identity).GetComponent<Bomb>().SetPositionParameters(start, new Vector3(5, 1, 0));
        host.Wait(60);
        Assert.Equal(5f, Named("Explosion(Clone)").Single().transform.position.x, 3);
        Assert.Equal(left, health.currentHealth);
    }

    [Fact]
    public void KamikazeChasesJumpsAndExplodesBesideThePlayer()
    {
        // Placed facing left, toward the player.
        var host = Scene(f => f.Kamikaze(10, 30).transform.Rotate(0, 180, 0), wait: 30);
        var kamikaze = TestScene.Find<KamikazeEnemySM>();
        Assert.Equal("kamikaze", kamikaze.AudioManagerChannel1.audioSource.clip.name);
        Assert.Equal(-7f, kamikaze.rb2d.velocity.x);
        Assert.True(kamikaze.transform.right.x < 0);
        for (int i = 0; i < 120 && kamikaze.CurrentState.name == "Chasing"; i++) host.Wait(1);
        Assert.InRange(kamikaze.transform.position.x, 2.9f, 3.2f);
        for (int i = 0; i < 120 && kamikaze != null; i++) host.Wait(1);
        Assert.Equal(85f, Health);
        Assert.Equal("explosion1", GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel3.audioSource.lastOneShot.name);
        Assert.Equal(1, Named("Explosion(Clone)").Single().transform.position.y, 1);
    }

    [Theory]
    [InlineData(12f, 30f, 11.4f, 0f)]
    [InlineData(30f, 0.5f, 6.5f, 1f)]
    public void KamikazeJumpsAtALedgeOrAfterItsTimeLimitAndBlowsUpOnLanding(float floorEnd, float limit, float x, float y)
    {
        var host = Scene(f =>
        {
            // First case: the floor ends at 12 and lower ground runs on to 30 with the player on
            // it at 25, so the kamikaze meets the ledge near 11.4 long before its limit of 30.
            // Second case: a wall from 5 to 6 holds it near 6.5 until the 0.5 limit sets off the
            // jump.
            if (floorEnd < 30) { Build.Ground("Low", floorEnd, -2, 30, -1); f.Player.transform.position = new Vector3(25, 0, 0); }
            else Build.Ground("Wall", 5, 0, 6, 3);
            f.Kamikaze(8, limit);
        }, floorEnd, 0);
        var kamikaze = TestScene.Find<KamikazeEnemySM>();
        for (int i = 0; i < 90 && kamikaze.CurrentState.name == "Chasing"; i++) host.Wait(1);
        Assert.InRange(kamikaze.transform.position.x, x - 0.2f, x + 0.2f);
        for (int i = 0; i < 120 && kamikaze != null; i++) host.Wait(1);
        // The blast sits near y = 0 in the first case, above the lower ground whose top is -1, and
        // near 1 in the second; both are far enough from the player to leave health at 100.
        Assert.Equal(y, Named("Explosion(Clone)").Single().transform.position.y, 1);
        Assert.Equal(100f, Health);
    }
}
