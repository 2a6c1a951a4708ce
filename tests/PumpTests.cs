/*
 * Tests the pump's aim and spray, hoses, fires and the building, health, despawn zones, hostages,
 * platforms and camera shake. Scene builds a flat floor around the player in Level1, lets the test
 * add objects through the Frame, and waits out the first second. Tests then drive input through
 * the Host and read pressure, private fields, the camera's noise gains and audio clips. Shake
 * reads the virtual camera's Perlin noise as an (amplitude, frequency) pair.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

/// <summary>The pump's aim and spray, hoses, fires and the building, health, hostages, platforms and the camera.</summary>
public class PumpTests
{
    private static PlayerStateMachine Player => GameManager.instance.PlayerController;
    private static WaterPumpController Pump => Player.PumpController;
    private static float Health => GameManager.instance.PlayerHealthSystem.currentHealth;
    private static string Menu => (string)UIManager.instance.Get("_currentMenu");
    private static CinemachineBasicMultiChannelPerlin Noise => Object.FindObjectOfType<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    private static (float, float) Shake => (Noise.m_AmplitudeGain, Noise.m_FrequencyGain);
    /// <summary>
    /// Matches by exact name, and only objects active in the hierarchy count.
    /// </summary>
    private static bool Exists(string name) => EngineHost.SceneObjects().Any(g => g.name == name && g.activeInHierarchy);

    // A flat floor with the player at x = 0, what build adds, and the first second waited out.
    private static Host Scene(System.Action<Frame> build)
    {
        // The floor spans x = -30 to 30 with its top at y = 0.
        var host = TestScene.Open("Level1", f => { Build.Ground("Floor", -30, -1, 30, 0); build(f); });
        host.Wait(60);
        return host;
    }

    /// <summary>
    /// Up aims at 90 and down at 270. A left aim mirrors the pump, so pointing left reads 0 and
    /// left-up reads 315.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 90f, false)]
    [InlineData(0, -1, 270f, false)]
    [InlineData(-1, 0, 0f, true)]
    [InlineData(-1, 1, 315f, true)]
    public void AimTurnsThePumpAndALeftAimFlipsIt(float x, float y, float angle, bool flipped)
    {
        var host = Scene(f => { });
        host.Run($"act PumpMovement {x} {y}", "wait 2");
        Assert.Equal(angle, Pump.transform.eulerAngles.z, 1);
        Assert.Equal(flipped, Pump.transform.localScale.x < 0);
    }

    [Fact]
    public void SprayDrainsPressureAndPutsOutAFireInReachAfterTheHitDelay()
    {
        var host = Scene(f => f.Fire(6));
        var fire = TestScene.Find<FireController>();
        host.Run("act PumpMovement 1 0", "act Fire 1", "wait 10");
        // After 10 frames the fire still has its 10 life points, because the hit delay is not
        // over.
        Assert.Equal(10f, (float)fire.Get("_lifepoints"));
        Assert.True(((ParticleSystem)Pump.Get("_waterStream")).isPlaying && ((ParticleSystem)Pump.Get("_waterFoam")).isPlaying);
        Assert.Equal("water", Pump.AudioManagerChannel1.audioSource.clip.name);
        Assert.True(Pump.AudioManagerChannel1.audioSource.loop);
        host.Wait(30);
        // 2 x pressure a second once the delay is over.
        Assert.InRange((float)fire.Get("_lifepoints"), 10 - 2 * 10 * 0.5f, 10 - 2 * 9 * 0.3f);
        // 40 frames of spraying take about one unit off the starting pressure of 10. The pressure
        // bar shows the same value.
        Assert.InRange(Pump.Pressure, 8.8f, 9.2f);
        Assert.Equal(Pump.Pressure, UIManager.instance.PressureBar.GetComponent<UnityEngine.UI.Slider>().value);
        while (fire != null) host.Wait(1);
        // A put-out fire leaves smoke and plays the extinguishing sound on the VFX channel.
        Assert.True(Exists("Smoke(Clone)"));
        Assert.Equal("extinguishing", VFXManager.Instance.AudioManagerChannel1.audioSource.clip.name);
        host.Wait(400);
        // Spraying on, pressure goes no lower than 4. Once spraying is released, 720 frames refill
        // it to 10 and the water loop stops.
        Assert.Equal(4f, Pump.Pressure, 1);
        host.Run("act Fire 0", "wait 720");
        Assert.Equal(10f, Pump.Pressure, 3);
        Assert.Equal("-", Pump.AudioManagerChannel1.audioSource.isPlaying ? "water" : "-");
    }

    [Fact]
    public void SprayFacingLeftHitsToTheLeft()
    {
        var host = Scene(f => f.Fire(-6));
        host.Run("act PumpMovement -1 0", "act Fire 1", "wait 40");
        Assert.True((float)TestScene.Find<FireController>().Get("_lifepoints") < 9);
    }

    [Fact]
    public void SprayHurtsEnemiesPushesHostagesAndBreaksPlatformsEveryTenthOfASecond()
    {
        // The soldier is disabled so it only takes hits. The hostage is on the left and the
        // platform is above and to the right.
        var host = Scene(f => { f.Soldier(5).enabled = false; f.Hostage(-5); f.Platform("Platform", 2, 2, 3, 4, false); });
        var enemy = TestScene.Find<HealthSystem>("Enemy1SM");
        host.Run("act PumpMovement 1 0", "act Fire 1", "wait 30");
        Assert.InRange(enemy.currentHealth, 14f, 19.9f);
        host.Run("act PumpMovement -1 0", "wait 60");
        Assert.True(TestScene.Find<NPCController>().transform.position.x < -5.1f);
        var platform = TestScene.Find<CollapsingPathwayController>();
        host.Run("act PumpMovement 1 1", "wait 20");
        // Twenty frames of spray on the platform leave it at a resistance of 40.
        Assert.Equal(40f, (float)platform.Get("_resistance"));
        while (platform != null) host.Wait(1);
        // A breaking platform shakes the camera at amplitude 7 and frequency 0.5 and plays the
        // crash sound.
        Assert.Equal((7f, 0.5f), Shake);
        Assert.Equal("crash", GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel3.audioSource.clip.name);
    }

    // One refill a second at the hose, with the reload sound; none while spraying.
    [Fact]
    public void HoseRefillsOneASecondWhileNotSpraying()
    {
        var host = Scene(f => f.Hose(0));
        // Starting at 7 by the hose, pressure is about 8 after 30 frames and about 9 after 70.
        Pump.Pressure = 7;
        host.Wait(30);
        Assert.InRange(Pump.Pressure, 8f, 8.25f);
        host.Wait(40);
        Assert.InRange(Pump.Pressure, 9f, 9.5f);
        // The call hands 2 as PlayOneEveryTime's playDelay: the sound comes once 2 s have passed.
        Assert.Equal("reloading", Player.AudioSelector.AudioManagerChannel1.audioSource.clip.name);
        host.Run("act Fire 1", "wait 60");
        // Spraying stops the refill, so the pressure falls back under 9.
        Assert.True(Pump.Pressure < 9f);
    }

    [Fact]
    public void FiresWearTheBuildingDownToFailureAndBurnThePlayer()
    {
        // With building resistance at 3, the two fires bring the building down within one more
        // second.
        var host = Scene(f => { f.Fire(0); f.Fire(20); f.Building.GetComponent<BuildingController>().Set("_resistance", 3f); });
        // 0.5 health each physics step in the fire: 25 a second.
        Assert.InRange(100 - Health, 24f, 26f);
        host.Wait(60);
        // The failure menu opens with the building bar at 0 and time stopped.
        Assert.Equal("FAILURE", Menu);
        Assert.Equal(0f, UIManager.instance.BuildingBar.GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void HealingRestoresItsAmountOnceUpToTheMaximumAndGoes()
    {
        var host = Scene(f => f.Healing(4));
        GameManager.instance.PlayerHealthSystem.TakeDamage(30);
        host.Run("act Move 1 0", "wait 30", "act Move -1 0", "wait 30", "act Move 1 0", "wait 30");
        // From 70, crossing the pickup three times gives 90, so it heals 20 once.
        Assert.Equal(90f, Health);
        Assert.Equal(90f, UIManager.instance.HealthBar.GetComponent<UnityEngine.UI.Slider>().value);
        host.Wait(60);
        Assert.False(Exists("HealingObject"));
        // RestoreHealth stops at the maximum: 90 + 50 gives 100.
        GameManager.instance.PlayerHealthSystem.RestoreHealth(50);
        Assert.Equal(100f, Health);
    }

    [Fact]
    public void DespawnZoneKillsThePlayerAndDestroysAnythingElse()
    {
        // The zone lies below y = -10. The hostage spawned at y = -5 falls into it and is
        // destroyed.
        var host = Scene(f => { f.Despawn(-30, 30, -10); f.Hostage(10, -5); });
        host.Wait(30);
        Assert.Null(TestScene.Find<NPCController>());
        // The player moved to y = -5 falls into the zone, its health goes to 0 and FAILURE opens.
        GameManager.instance.Player.transform.position = new Vector3(0, -5, 0);
        host.Wait(30);
        Assert.Equal(0f, Health);
        Assert.Equal("FAILURE", Menu);
    }

    [Fact]
    public void EnemyKilledByWaterBleedsShakesScreamsAndIsCounted()
    {
        var host = Scene(f => f.Soldier(4).enabled = false);
        var enemy = TestScene.Find<Enemy1SM>();
        host.Run("act PumpMovement 1 0", "act Fire 1");
        while (enemy != null) host.Wait(1);
        Assert.Equal((7f, 0.5f), Shake);
        host.Wait(1);
        Assert.True(Exists("Blood(Clone)") && Exists("BloodSplatter(Clone)"));
        Assert.StartsWith("death", TestScene.Find<SplashKill>().AudioSource.clip.name);
        Assert.Equal(1, UIManager.instance.GetKilledEnemies());
    }

    [Fact]
    public void TwoRescuedHostagesCountTwoAndLeave()
    {
        var host = TestScene.Open("Level1");
        // Level1's own layout has two hostages on the player's way to the right.
        host.Run("wait 60", "act Move 1 0", "wait 120");
        Assert.Equal(2, UIManager.instance.GetSavedHostages());
        Assert.Null(TestScene.Find<NPCController>());
    }

    [Fact]
    public void TrapPlatformFallsOnceThePlayerHasStoodOnItForItsTime()
    {
        // The trap runs from x = -2 to 2 under the player. It lasts 50 frames, is gone by frame
        // 70, and the player then falls.
        var host = TestScene.Open("Level1", f => { f.Platform("Trap", -2, -1, 2, 0, true); });
        var trap = TestScene.Find<CollapsingPathwayController>();
        host.Wait(50);
        Assert.False(trap == null);
        host.Wait(20);
        Assert.True(trap == null);
        Assert.True(Player.CurrentVelocityY < 0);
    }

    [Fact]
    public void HoldingHShakesThroughTheImpulseSourceAndTheBillboardFacesTheCamera()
    {
        var host = Scene(f => Build.Obj("Sign", 2, 3).Add<Billboard>());
        host.Run("key H 30", "wait 1");
        // Each held frame of H raises one impulse: 30 frames give 30.
        Assert.Equal(30, Object.FindObjectOfType<CinemachineImpulseSource>().impulseCount);
        // The billboard must face the camera, with forward nearly along -z, and no errors must be
        // logged.
        Assert.True(Vector3.Dot(TestScene.Find<Billboard>().transform.forward, Vector3.back) > 0.9f);
        Assert.Empty(TestScene.Errors);
    }
}
