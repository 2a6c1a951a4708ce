/*
 * Tests the UITest scene, the Prototype scene's older player, pump, hose and enemy code, the
 * runtime sets, EndGame and the save file. Each test opens its scene and drives it with keys,
 * clicks, actions and waits through the Host. Private fields such as sliders, colours and life are
 * read by name through Get. Some tests set up state directly on pooled water units or the pump
 * instead of using input. The results are read back from positions, pressure, magazine counts and
 * the UIManager counters.
 */
using System.Linq;
using RoboRyanTron.Unite2017.Sets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The UITest scene, the Prototype scene's old parts, the runtime sets, EndGame and the save.</summary>
public class PrototypeTests
{
    /// <summary>
    /// Bars keep their Slider in a private field, "_slider" unless named. Value reads its current
    /// value.
    /// </summary>
    private static float Value(Object bar, string field = "_slider") => ((Slider)bar.Get(field)).value;
    private static Color Colour(Object bar, string field) => ((Image)bar.Get(field)).color;
    /// <summary>
    /// Gives the class name of the current player state, for example "PlayerChaoticState".
    /// </summary>
    private static string PlayerState() => GameManager.instance.PlayerController.CurrentState.GetType().Name;

    [Fact]
    public void UITestKeysDriveBarsCountersMenusAndTheSpareBar()
    {
        var host = TestScene.Open("UITest");
        var ui = UIManager.instance;
        // The five keys, one frame apart, leave each of the three bars at 95, with one saved
        // hostage and one kill.
        foreach (var key in new[] { "Space", "P", "B", "H", "E" }) host.Run("key " + key, "wait 1");
        Assert.Equal(new[] { 95f, 95f, 95f }, new[] { Value(ui.HealthBar), Value(ui.PressureBar), Value(ui.BuildingBar) });
        Assert.Equal(100f, ((Slider)ui.PressureBar.Get("_slider")).maxValue);
        Assert.Equal((1, 1), (ui.GetSavedHostages(), ui.GetKilledEnemies()));
        // Thirteen more P presses push pressure into its alert, shown by a red border. After 60
        // frames the border is black again.
        for (int i = 0; i < 13; i++) host.Run("key P", "wait 1");
        Assert.True(Colour(ui.PressureBar, "_border") == Color.red);
        host.Wait(60);
        Assert.True(Colour(ui.PressureBar, "_border") == Color.black);

        // The escape button toggles between a stopped and a running time scale and opens or closes
        // the panel.
        host.Run("click EscapeButtonController.ChangeState");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("escape panel open", host.State());
        host.Run("click EscapeButtonController.ChangeState");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("escape panel open", host.State());

        var bar = TestScene.Find<BarSlider>();
        // Max 50 and value 10 give a normalized value of 0.2, and at that level the fill turns to
        // (0.8, 0.2, 0).
        host.Run("click BarSlider.SetMaxValue 50", "click BarSlider.SetValue 10", "click BarSlider.StartBlinkingAlert", "wait 2");
        Assert.Equal(0.2f, ((Slider)bar.Get("slider")).normalizedValue, 3);
        Assert.True(Colour(bar, "fill") == new Color(0.8f, 0.2f, 0f));
        Assert.True(Colour(bar, "border") == Color.red);
        // The blink stops, and within 120 frames the border is back to black.
        host.Run("click BarSlider.StopBlinkingAlert", "wait 120");
        Assert.True(Colour(bar, "border") == Color.black);

        // S after F stays on FAILURE and writes no save.
        host.Run("key F", "key S");
        Assert.Equal("FAILURE", ui.Get("_currentMenu"));
        Assert.Null(SaveSystem.LoadInfo());
    }

    [Fact]
    public void UITestSuccessSavesAndDeleteAllDataRemovesTheSave()
    {
        var host = TestScene.Open("UITest");
        // In UITest the hostage saved with H goes into slot 0 of the save.
        host.Run("key H", "wait 1", "key S");
        Assert.Equal("SUCCESS", UIManager.instance.Get("_currentMenu"));
        Assert.Equal(1, SaveSystem.LoadInfo().numberOfHostagesSaved[0]);
        host.Run("click SaveSystem.DeleteAllData");
        Assert.Null(SaveSystem.LoadInfo());
        // State reports the save as "save none" once the file is removed.
        Assert.Contains("save none", host.State());
    }

    [Fact]
    public void OldPlayerWalksJumpsShootsTheTerroristAndRefillsAtTheHose()
    {
        var host = TestScene.Open("Prototype");
        var old = TestScene.Find<PlayerController>();
        var pump = TestScene.Find<WaterPumpController_old>();
        // Holding D for 48 frames and then coasting for 10 puts the old player near x = 26.
        host.Run("key D 48", "wait 10");
        Assert.Equal(26, old.transform.position.x, 1);
        host.Run("key Space", "wait 20");
        Assert.True(old.transform.position.y > 2);
        host.Wait(40);
        // Five of the six E presses fire and empty the five-shot magazine, killing the terrorist.
        // The sixth press finds the magazine empty.
        for (int i = 0; i < 6; i++) host.Run("key E", "wait 1");
        Assert.True(TestScene.Find<TerroristController>() == null);
        Assert.Equal(0, pump.getMagazine());
        // Standing at the hose refills the magazine to 3 after 150 frames and to the cap of 5
        // after 180 more.
        host.Run("key D 48", "wait 150");
        Assert.Equal(3, pump.getMagazine());
        host.Run("wait 180", "key A 30");
        Assert.Equal(5, pump.getMagazine());
        Assert.Equal(27.5f, old.transform.position.x, 1);
    }

    [Theory]
    [InlineData(3, 2, 2, 4)]
    [InlineData(7, 0, 10, 5)]
    public void OldPumpMagazineStopsAtZeroAndRefillsUpToFive(int shots, float left, float reload, float after)
    {
        TestScene.Open("Prototype");
        var pump = TestScene.Find<WaterPumpController_old>();
        // shoot takes one shot only while any are left and spawns one Projectile per shot taken.
        // For example, 7 shots leave 0 and 5 projectiles, and reload 10 stops at 5. 3 shots leave
        // 2, and reload 2 gives 4.
        for (int i = 0; i < shots; i++) pump.shoot(Vector3.zero);
        Assert.Equal(left, pump.getMagazine());
        Assert.Equal(5 - left, EngineHost.SceneObjects().Count(g => g.CompareTag("Projectile")));
        pump.reload(reload);
        Assert.Equal(after, pump.getMagazine());
    }

    [Fact]
    public void OldHoseRefillsOnceACooldown()
    {
        var host = TestScene.Open("Prototype");
        var pump = TestScene.Find<WaterPumpController_old>();
        var hose = TestScene.Find<WaterHoseController_OLD>();
        for (int i = 0; i < 5; i++) pump.shoot(Vector3.zero);
        // Two refills in a row give only one shot. One more arrives only after 55 to 65 frames.
        hose.StartRefill(pump);
        hose.StartRefill(pump);
        host.Wait(55);
        hose.StartRefill(pump);
        Assert.Equal(1, pump.getMagazine());
        host.Wait(10);
        hose.StartRefill(pump);
        Assert.Equal(2, pump.getMagazine());
    }

    [Fact]
    public void PumpControllerFiresPooledUnitsAtTheTargetsAndShootTestDrawsItsLine()
    {
        var host = TestScene.Open("Prototype");
        var pump = TestScene.Find<PumpController>();
        var target = TestScene.Find<HealthSystem>("HealthTarget");
        var hostage = TestScene.Find<NPCController>();
        var line = TestScene.Find<ShootTest>().LineRenderer;
        // Firing drains 10 pressure a second from 120, so 20 frames leave 120 - 10 × 20 / 60,
        // about 116.67.
        host.Run("act Fire 1", "wait 20");
        Assert.Equal(120 - 10 * 20 / 60f, pump.PressureLevel, 2);
        Assert.InRange(target.currentHealth, 0.5f, 4.5f);
        // Each unit lives as long as its range at the firing pressure: about 7 units from the player.
        Assert.InRange(Farthest(host, 220), 7f, 8.5f);
        // After 240 frames of firing, 4 s, pressure is 120 - 40 = 80. By then the target is
        // destroyed and counted as a kill, and the hostage has been pushed to x = 9.6.
        Assert.Equal(80, pump.PressureLevel, 1);
        Assert.True(target == null);
        Assert.Equal(1, UIManager.instance.GetKilledEnemies());
        Assert.Equal(9.6f, hostage.transform.position.x, 1);
        host.Run("act Fire 0", "wait 1");
        Assert.Equal(85, pump.PressureLevel, 1);
        host.Run("wait 90", "act Move 1 0", "wait 30");
        Assert.Equal(90, pump.PressureLevel, 1);
        Assert.Equal(10, line.GetPosition(1).x, 2);
        // Against the crate, each unit handed out again enters it again and stops there.
        host.Run("act Fire 1");
        Assert.InRange(Farthest(host, 90), 10f, 11f);
        host.Run("act Fire 0");
        host.Run("wait 90", "act Jump 1", "wait 12", "act Move 0 0", "act Jump 0", "wait 40", "act Fire 1", "wait 30");
        // More than ten units hit it in half a second: each goes back to the pool.
        Assert.InRange((float)TestScene.Find<EnemyController>().Get("life"), 80, 94.5f);
        // Units that hit the enemy are disabled and go back to the pool, and none of the pool's
        // entries is destroyed.
        Assert.Equal(0, ObjectPool.SharedInstance.pooledObjects.Count(u => u == null));
        host.Run("wait 600", "act Move 0 1", "wait 1");
        Assert.Equal(30, pump.PressureLevel);
        Assert.Equal(31.2f, line.GetPosition(1).y, 2);
    }

    // The farthest x that an active water unit reaches in the frames run.
    private static float Farthest(Host host, int frames)
    {
        // Starts at 0 and samples once per frame, counting only live, active units. A run with no
        // unit out returns 0.
        float farthest = 0;
        for (int i = 0; i < frames; i++)
        {
            host.Wait(1);
            foreach (var unit in ObjectPool.SharedInstance.pooledObjects.Where(u => u != null && u.activeSelf)) farthest = Mathf.Max(farthest, unit.transform.position.x);
        }
        return farthest;
    }

    [Theory]
    [InlineData(80f, 99.5f)]
    [InlineData(50f, 99.7f)]
    [InlineData(20f, 99.9f)]
    public void EnemyControllerTakesDamageByPressureBandAndTurnsTheUnitOff(float pressure, float life)
    {
        var host = TestScene.Open("Prototype");
        var enemy = TestScene.Find<EnemyController>();
        // The unit is taken by hand, set on the enemy and given the row's pressure. For example,
        // 80 takes 0.5 life, 50 takes 0.3 and 20 takes 0.1, each from 100.
        var unit = ObjectPool.SharedInstance.GetPooledObject();
        unit.transform.position = enemy.transform.position;
        unit.SetActive(true);
        unit.GetComponent<WaterUnitController>().InitializeWaterUnit(unit.transform.position, pressure);
        host.Wait(2);
        Assert.Equal(life, (float)enemy.Get("life"), 3);
        Assert.False(unit.activeSelf);
    }

    [Fact]
    public void PoolGivesNothingWhenEveryUnitIsOutAndPressureStillDrains()
    {
        var host = TestScene.Open("Prototype");
        var pool = ObjectPool.SharedInstance;
        // Every unit but the first is parked active at y = 20, and the first is destroyed, so the
        // pool has none to give.
        foreach (var unit in pool.pooledObjects.Skip(1))
        {
            unit.transform.position = new Vector3(0, 20, 0);
            unit.SetActive(true);
        }
        Object.Destroy(pool.pooledObjects[0]);
        host.Run("act Fire 1", "wait 30");
        Assert.Null(pool.GetPooledObject());
        // Pressure still drains with no unit fired: 120 - 10 × 0.5 = 115.
        Assert.Equal(115, TestScene.Find<PumpController>().PressureLevel, 1);
        pool.pooledObjects[1].SetActive(false);
        // A unit that is turned off is handed out again.
        Assert.Same(pool.pooledObjects[1], pool.GetPooledObject());
    }

    [Fact]
    public void OverflowPutsThePlayerInTheChaoticStateUntilPressureDropsToTheMaximum()
    {
        var host = TestScene.Open("Prototype");
        var player = GameManager.instance.PlayerController;
        var logic = player.GetComponent<ChaoticFireLogic>();
        // Left alone for 190 frames, the overflowing player enters the chaotic state, screams and
        // moves without input.
        host.Wait(190);
        Assert.Equal("PlayerChaoticState", PlayerState());
        Assert.Equal("scream", player.AudioSelector.AudioManagerChannel2.audioSource.clip.name);
        var at = player.transform.position;
        host.Wait(30);
        Assert.NotEqual(at, player.transform.position);
        // Firing for 125 frames brings pressure to 100 or less. That ends the state, clears
        // OutOfLimit and resets ChaoticTimeLimit to MaxTimeLimit.
        host.Run("act Fire 1", "wait 125");
        Assert.True(TestScene.Find<PumpController>().PressureLevel <= 100);
        Assert.NotEqual("PlayerChaoticState", PlayerState());
        Assert.False(logic.OutOfLimit);
        Assert.Equal(logic.ChaoticTimeLimit, logic.MaxTimeLimit);
    }

    [Theory]
    [InlineData(120f, 170)]
    [InlineData(115f, 300)]
    public void OverflowWaitsForTheTimeLimitAboveMaximumPlusFifteen(float pressure, int frames)
    {
        var host = TestScene.Open("Prototype");
        // 115 is not above maximum plus 15, so it never starts the chaos. 120 is above it, but 170
        // frames stay under the time limit.
        TestScene.Find<PumpController>().PressureLevel = pressure;
        host.Wait(frames);
        Assert.False(GameManager.instance.PlayerController.ChaoticFireLogic.OutOfLimit);
        Assert.NotEqual("PlayerChaoticState", PlayerState());
    }

    [Fact]
    public void RuntimeSetCountsEnabledThingsAndTheDisablerTurnsThemOff()
    {
        var host = TestScene.Open("Prototype");
        var monitor = TestScene.Find<ThingMonitor>();
        Assert.Equal("There are 3 things.", monitor.Text.text);
        // One of the three enabled things is turned off, and the monitor's count follows it.
        host.Run("click ThingDisabler.DisableRandom", "wait 1");
        Assert.Equal("There are 2 things.", monitor.Text.text);
        Assert.Equal(2, TestScene.Find<ThingDisabler>().Set.Items.Count(t => t.gameObject.activeSelf));
        host.Run("click ThingDisabler.DisableAll", "wait 1");
        Assert.Equal("There are 0 things.", monitor.Text.text);
    }

    [Fact]
    public void OldPlayerWalkingIntoEndGameLoadsTheMainMenu()
    {
        var host = TestScene.Open("Prototype");
        // 150 frames of walking stop short of EndGame, and 60 more reach it.
        host.Run("key D 150");
        Assert.Equal("Prototype", SceneManager.GetActiveScene().name);
        host.Run("key D 60", "wait 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
