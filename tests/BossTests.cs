/*
 * Drives the two boss state machines through scenes opened by TestScene: each test builds a floor
 * and its pieces in a Frame callback, steps the host a frame at a time, and reads the machine's
 * CurrentState name, position, facing, animator bools, audio clip names and the player's health.
 * Some tests write fields such as health, a state's timer or lastJump directly, to force a
 * threshold or a jump at a chosen moment. Waiting loops carry frame caps, so a state that never
 * ends stops the loop instead of hanging, and the assertions after it then fail.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>BossSM, and Boss1SM with its shield, animator and the exit it guards.</summary>
public class BossTests
{
    private static float Health => GameManager.instance.PlayerHealthSystem.currentHealth;

    // A floor from -40 to floorEnd with the player at x = 0 and what build adds.
    private static Host Scene(System.Action<Frame> build, float floorEnd = 40)
        => TestScene.Open("Level2", f => { Build.Ground("Floor", -40, -1, floorEnd, 0); build(f); });

    /// <summary>
    /// A set, so that UnionWith in RunWhile and Except in the threshold test count each bullet
    /// object once, however many frames it stays in the scene.
    /// </summary>
    private static HashSet<GameObject> Bullets() => EngineHost.SceneObjects().Where(g => g.name == "Bullet(Clone)").ToHashSet();

    // Runs frames while the machine is in the state, adding the bullets seen to the set.
    private static void RunWhile(Host host, StateMachine sm, string state, HashSet<GameObject> bullets)
    {
        // Bullets are gathered on every frame, since one that is gone before the state ends would
        // otherwise be missed; the 600-frame cap ends the loop if the state never changes.
        for (int i = 0; i < 600 && sm.CurrentState.name == state; i++)
        {
            host.Wait(1);
            bullets.UnionWith(Bullets());
        }
    }

    // The boss starts left (side 1) or right (-1) of the player.
    [Theory]
    [InlineData(1f)]
    [InlineData(-1f)]
    public void BossFollowsBeyondFifteenThenStandsAndShootsEveryHalfSecond(float side)
    {
        var host = Scene(f => f.Boss(-25 * side));
        var boss = TestScene.Find<BossSM>();
        host.Wait(60);
        Assert.Equal("Following", boss.CurrentState.name);
        Assert.Equal(-20f * side, boss.transform.position.x, 0);
        // It faces the player at every step, on the way and standing.
        for (int i = 0; i < 70; i++)
        {
            host.Wait(1);
            // right.x times side is positive only while the boss faces x = 0: right from the left
            // side, left from the right side.
            Assert.True(boss.transform.right.x * side > 0);
        }
        Assert.Equal("Standing", boss.CurrentState.name);
        host.Wait(60);
        float health = Health;
        host.Wait(180);
        Assert.Equal(-15f * side, boss.transform.position.x, 0);
        // One shot each 0.52 s (26 steps): 5 or 6 hits of 5 in three seconds.
        Assert.InRange(health - Health, 25, 30);
    }

    [Fact]
    public void EachThresholdFiresTenVolleysOfNineOnceThenTheBossFollows()
    {
        // The wall takes the shots that would kill the player.
        var host = Scene(f => { Build.Ground("Wall", -5, 0, -4, 4); f.Boss(-25); });
        var boss = TestScene.Find<BossSM>();
        host.Wait(2);
        // One boss serves all three passes and the set is taken afresh each pass, so each pass
        // must add exactly 90 new bullets even after earlier thresholds have fired.
        foreach (float health in new[] { 74f, 49f, 24f })
        {
            var bullets = Bullets();
            int before = bullets.Count;
            // The threshold is crossed as the distance calls for the other of Following and Standing
            // (its own shot held back).
            boss.CurrentState.Set("timer", 0f);
            // -25 lies 25 from the player and -12 lies 12, either side of the 15 where the first
            // test sees the boss stop, so a Standing boss is moved out of range and a Following
            // one into it.
            boss.transform.position = new Vector3(boss.CurrentState.name == "Standing" ? -25 : -12, boss.transform.position.y, 0);
            boss.healthSystem.currentHealth = health;
            host.Wait(1);
            Assert.All(Bullets().Except(bullets), b => Assert.Equal(boss.bulletSpeed, b.GetComponent<Rigidbody2D>().velocity.magnitude, 3));
            RunWhile(host, boss, "SpecialMove", bullets);
            Assert.Equal(90, bullets.Count - before);
            Assert.Equal("Following", boss.CurrentState.name);
            host.Wait(120);
            Assert.NotEqual("SpecialMove", boss.CurrentState.name);
        }
    }

    [Fact]
    public void Boss1FollowsBeyondTwelveAndAHalfStandsAndShootsEverySecond()
    {
        var host = Scene(f => f.Boss1(30, f.Exit(35)));
        var boss = TestScene.Find<Boss1SM>();
        var animator = boss.GetComponentInChildren<Animator>();
        host.Wait(60);
        Assert.Equal("Boss1Following", boss.CurrentState.name);
        // isRunning and isIdle are separate bools and each is checked, so a change of state must
        // set one and clear the other.
        Assert.True(animator.GetBool("isRunning") && !animator.GetBool("isIdle"));
        for (int i = 0; i < 300 && boss.CurrentState.name == "Boss1Following"; i++) host.Wait(1);
        Assert.Equal(12.5f, boss.transform.position.x, 0);
        Assert.True(animator.GetBool("isIdle") && !animator.GetBool("isRunning"));
        float health = Health;
        host.Wait(180);
        Assert.Equal(15f, health - Health);
    }

    [Theory]
    [InlineData(7f, true)]
    [InlineData(9f, false)]
    public void Boss1ShieldWithinSevenAndAHalfBlocksTheWater(float x, bool shield)
    {
        var host = Scene(f => f.Boss1(x, f.Exit(35)));
        var boss = TestScene.Find<Boss1SM>();
        // After the player's PumpMovement and Fire actions and 60 more frames, a boss at 7, within
        // 7.5, has its shield up and health still exactly 100, while one at 9 has none and has
        // lost health.
        host.Run("wait 60", "act PumpMovement 1 0", "act Fire 1", "wait 60");
        Assert.Equal(shield, boss.shield.enabled);
        Assert.Equal(shield, boss.healthSystem.currentHealth == 100);
    }

    [Fact]
    public void Boss1JumpsAtAHigherPlayerAtMostEveryTwoSeconds()
    {
        var host = Scene(f => { Build.Ground("Block", -1, 0, 1, 1); f.Player.transform.position = new Vector3(0, 2, 0); f.Boss1(8, f.Exit(35)); });
        var boss = TestScene.Find<Boss1SM>();
        var takeoffs = new List<float>();
        for (int i = 0; i < 360; i++)
        {
            bool before = boss.CurrentState.name == "Boss1Jumping";
            host.Wait(1);
            if (!before && boss.CurrentState.name == "Boss1Jumping") takeoffs.Add(Time.time);
        }
        Assert.True(takeoffs.Count >= 2);
        // Every jump leaves the ground, whichever frame of the physics steps it starts on.
        float ground = boss.transform.position.y;
        for (int phase = 0; phase < 6; phase++)
        {
            // Six frames hold five physics steps: one frame in six has none.
            while (Time.frameCount % 6 != phase) host.Wait(1);
            // Setting lastJump well into the past clears the two-second wait, so a jump can start
            // on the next frame, in the phase just chosen.
            boss.lastJump = -10;
            float rise = 0;
            host.Wait(1);
            for (int i = 0; i < 120 && boss.CurrentState.name == "Boss1Jumping"; i++)
            {
                host.Wait(1);
                rise = Mathf.Max(rise, boss.transform.position.y - ground);
            }
            Assert.True(rise > 1);
        }
        // Zip with Skip(1) pairs each takeoff time with the next: takeoffs at 1.0, 3.2 and 5.4
        // give gaps 2.2 and 2.2.
        Assert.All(takeoffs.Zip(takeoffs.Skip(1), (a, b) => b - a), gap => Assert.True(gap > 2));
    }

    [Fact]
    public void Boss1RunsToTheLedgeLoadsTenTimesWithFlurriesOfTenThenFollows()
    {
        var host = Scene(f => f.Boss1(9, f.Exit(45)), 52);
        var boss = TestScene.Find<Boss1SM>();
        host.Wait(2);
        var bullets = Bullets();
        int before = bullets.Count, loads = 0;
        // Health 66 starts the special move, seen on the next frame as Boss1PreSpecialMove; the
        // floor set to end at 52 is the ledge the boss runs to.
        boss.healthSystem.currentHealth = 66;
        host.Wait(1);
        Assert.Equal("Boss1PreSpecialMove", boss.CurrentState.name);
        RunWhile(host, boss, "Boss1PreSpecialMove", bullets);
        Assert.InRange(boss.transform.position.x, 50.5f, 52f);
        // Each pass is one load: loadingAmmo plays through Boss1Loading and machineGun through
        // Boss1SpecialMove, and 20 passes cap the loop if the boss never returns to following.
        while (boss.CurrentState.name != "Boss1Following" && loads < 20)
        {
            loads++;
            Assert.Equal("loadingAmmo", boss.AudioManagerChannel1.audioSource.clip.name);
            RunWhile(host, boss, "Boss1Loading", bullets);
            Assert.Equal("machineGun", boss.AudioManagerChannel1.audioSource.clip.name);
            RunWhile(host, boss, "Boss1SpecialMove", bullets);
        }
        Assert.Equal(10, loads);
        Assert.Equal(100, bullets.Count - before);
        host.Wait(60);
        Assert.NotEqual("Boss1PreSpecialMove", boss.CurrentState.name);
    }

    [Fact]
    public void Boss1RunningLeftLoadsAsItReachesTheWall()
    {
        var host = Scene(f => { Build.Ground("Wall", -20, 0, -19, 4); f.Boss1(-9, f.Exit(35)); });
        var boss = TestScene.Find<Boss1SM>();
        var body = boss.GetComponent<BoxCollider2D>();
        host.Wait(2);
        boss.healthSystem.currentHealth = 66;
        // Frames run until the body's left edge is within 0.01 of -19, the wall's face, or 120
        // frames pass.
        for (int i = 0; i < 120 && body.bounds.min.x > -18.99f; i++) host.Wait(1);
        // The wall probe looks ahead of the run, so the boss has turned back to load when it gets there.
        Assert.Equal("Boss1Loading", boss.CurrentState.name);
        Assert.True(boss.transform.right.x > 0);
    }

    [Fact]
    public void ReloadingTheLevelWithTheBossAliveKeepsTheExitHidden()
    {
        GameObject exit = null;
        // The boss is unloaded before the exit and its controller.
        var host = Scene(f =>
        {
            var defeated = Build.Obj("Boss").Add<BossDefeated>();
            exit = f.Exit(35);
            defeated.Set("_endOfLevelController", Build.Obj("EndOfLevelController").Add<EndOfLevelController>().Set("_endOfLevel", exit));
        });
        var before = exit;
        host.Run("click ButtonFunctions.DoReloadLevel", "wait 1");
        // The exit held from before the reload is the one checked: removing the living boss during
        // the reload must not switch it on.
        Assert.False(before.activeSelf);
    }

    [Fact]
    public void KillingBoss1ShowsTheExitAndReachingItOpensSuccess()
    {
        var host = Scene(f => f.Boss1(9, f.Exit(4)));
        var boss = TestScene.Find<Boss1SM>();
        var exit = EngineHost.SceneObjects().Single(g => g.name == "EndOfLevel");
        Assert.False(exit.activeSelf);
        // Both thresholds marked reached keep a special move from starting as health falls, and
        // health 10 lets the water finish the boss.
        boss.threshold1Reached = boss.threshold2Reached = true;
        boss.healthSystem.currentHealth = 10;
        host.Run("wait 60", "act PumpMovement 1 0", "act Fire 1");
        // boss != null turns false once the boss is destroyed, as Unity objects compare equal to
        // null after destruction.
        for (int i = 0; i < 300 && boss != null; i++) host.Wait(1);
        Assert.True(exit.activeSelf);
        Assert.Equal(1, UIManager.instance.GetKilledEnemies());
        host.Run("act Fire 0", "act Move 1 0", "wait 40");
        Assert.Equal("SUCCESS", UIManager.instance.Get("_currentMenu"));
    }
}
