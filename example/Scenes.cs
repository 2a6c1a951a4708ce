using RoboRyanTron.Unite2017.Sets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using static Build;

/// <summary>
/// The game's scenes, built in code: Unity loads them from scene files, here the host makes their objects.
/// Build settings: 0 MainMenu, 1 UITest, 2 Level1, 3 Level2 (the boss level); Prototype is opened by name.
/// </summary>
public static class Scenes
{
    public static readonly string[] BuildSettings = { "MainMenu", "UITest", "Level1", "Level2" };

    public static void Setup()
    {
        Layers.Register();
        EngineHost.SetBuildSettings(BuildSettings);
        EngineHost.SceneBuilder = Create;
    }

    private static void Create(string sceneName)
    {
        switch (sceneName)
        {
            case "MainMenu": MainMenu(); break;
            case "UITest": UITest(); break;
            case "Level1": Level1(); break;
            case "Level2": Level2(); break;
            case "Prototype": Prototype(); break;
            default: Debug.LogError("Scene '" + sceneName + "' couldn't be loaded."); break;
        }
    }

    // The start button loads the first level through the loading screen; the quit button ends the game.
    private static void MainMenu()
    {
        Obj("EventSystem").Add<UnityEngine.EventSystems.EventSystem>();
        var audio = Obj("GeneralAudioManager");
        var manager = audio.Add<GeneralAudioManager>();
        manager.BackGroundAudio = GeneralAudioManager.AudioEffects.menuMusic;
        var selector = audio.Add<AudioSelector>();
        selector.AudioManagerChannel1 = Channel("Channel1", audio.transform);
        selector.AudioManagerChannel2 = Channel("Channel2", audio.transform);
        selector.AudioManagerChannel3 = Channel("Channel3", audio.transform);
        manager.menuMusic = Frame.Clip("menuMusic", 60);
        manager.fire = Frame.Clip("fire", 8);
        var loading = Obj("LoadingScreenManager");
        loading.Add<LoadingScreenManager>().Set("_loadingScreen", Obj("LoadingPanel", 0, 0, loading.transform));
        var canvas = Obj("Canvas");
        Obj("StartButton", 0, 0, canvas.transform).Add<Image>();
        Obj("QuitButton", 0, 0, canvas.transform).Add<QuitButton>();
    }

    // The menus and bars alone, driven by TestLevelManager's keys; a spare bar (BarSlider) and the escape panel, placed hidden.
    private static void UITest()
    {
        var f = Frame.Create();
        Ground("Floor", -10, -1, 10, 0);
        Obj("TestLevelManager").Add<TestLevelManager>();
        var panel = Obj("EscapePanel");
        panel.Add<EscapeButtonController>();
        panel.SetActive(false);
        var bar = Obj("BarSlider");
        var border = Obj("Border", 0, 0, bar.transform).Add<Image>();
        border.color = Color.black;
        bar.Add<BarSlider>().Set("slider", bar.Add<Slider>()).Set("gradient", RedToGreen())
            .Set("fill", Obj("Fill", 0, 0, bar.transform).Add<Image>()).Set("border", border);
    }

    /// <summary>The regular level: fires, hoses, hostages, platforms, healing, then the four enemies, then the exit.</summary>
    private static void Level1()
    {
        var f = Frame.Create();
        Ground("WallLeft", -13, -1, -12, 6);
        Ground("Floor", -12, -1, 22, 0);
        Ground("Ledge", -9, 0, -5, 2);
        f.Platform("TrapPlatform", 22, -1, 26, 0, true);
        Ground("Floor2", 26, -1, 36, 0);
        Ground("Floor3", 38, -1, 150, 0);
        Ground("WallRight", 150, -1, 151, 6);
        foreach (float x in new[] { 60f, 84f, 108f, 128f }) Ground("Wall", x, 0, x + 1, 3);
        Obj("Sign", 2, 3).Add<Billboard>();
        f.Healing(5);
        f.Hose(8);
        f.Fire(12);
        f.Hostage(16);
        f.Hostage(18);
        f.Platform("BreakablePlatform", 30, 0, 31, 2, false);
        f.Soldier(48);
        f.NewSoldier(72);
        f.Bomber(96);
        f.Kamikaze(118, 30f);
        f.Fire(135);
        f.Exit(145);
        f.Despawn(-20, 160, -15);
    }

    /// <summary>The boss level: BossSM behind a wall to the left, Boss1SM to the right guarding the hidden exit past a pit.</summary>
    private static void Level2()
    {
        var f = Frame.Create();
        Ground("WallLeft", -41, -1, -40, 10);
        Ground("Floor", -40, -1, 60, 0);
        Ground("ExitFloor", 63, -1, 70, 0);
        Ground("WallRight", 70, -1, 71, 10);
        Ground("Wall", -11, 0, -10, 4);
        // On this step the player stands above BossSM's level shots (y 1.5) and, 6 units away, under its 22.5-degree ones.
        Ground("Step", -16, 0, -11, 1.7f);

        f.Boss(-25);
        f.Boss1(40, f.Exit(65));
        f.Despawn(-50, 80, -15);
    }

    /// <summary>
    /// The older prototype parts. Left of the divider at x=18, under a ceiling that holds the chaotic flight: the
    /// state-machine player with PumpController (its new pump off), ShootTest, a HealthSystem target, a hostage,
    /// a crate and an EnemyController behind it. Right of it: the legacy PlayerController, its terrorist, its hose
    /// and EndGame's trigger. The runtime sets to the left.
    /// </summary>
    private static void Prototype()
    {
        var f = Frame.Create();
        Ground("WallLeft", -21, -1, -20, 41);
        Ground("Floor", -20, -1, 60, 0);
        Ground("Ceiling", -20, 40, 19, 41);
        Ground("Crate", 10, 0, 11, 2);
        Ground("Divider", 18, 0, 19, 40);
        Ground("WallRight", 60, -1, 61, 6);

        var player = f.Player;
        player.GetComponentInChildren<WaterPumpController>().enabled = false;
        player.Add<ChaoticFireLogic>();
        var firing = Obj("FiringPosition", 1, 1.2f, player.transform).transform;
        var pump = player.Add<PumpController>().Set("_firingPosition", firing).Set("_player", player.GetComponent<PlayerStateMachine>())
            .Set("_playerinput", player.GetComponent<UnityEngine.InputSystem.PlayerInput>());
        pump.PressureLevel = 120;
        pump.LineRenderer = player.Add<LineRenderer>();
        pump.ShootingPoint = firing;

        var waterUnit = Prefab("WaterUnit", 0, "WaterUnit");
        waterUnit.Body(RigidbodyType2D.Kinematic);
        waterUnit.Add<CircleCollider2D>().isTrigger = true;
        waterUnit.Add<WaterUnitController>().Set("_obstacleLayer", (LayerMask)Mask(Layers.Ground))
            .Set("_npcLayer", (LayerMask)Mask(Layers.NPC)).Set("_enemyLayer", (LayerMask)Mask(Layers.Enemy)).Set("_accelerationMultiplier", 10f);
        var pool = Obj("ObjectPool").Add<ObjectPool>();
        pool.objectToPool = waterUnit;
        pool.amountToPool = 10;

        var shootTest = Obj("ShootTest", 1, 1.2f, player.transform).Add<ShootTest>();
        shootTest.LineRenderer = shootTest.gameObject.Add<LineRenderer>();
        shootTest.ShootingPoint = shootTest.transform;
        shootTest.cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        shootTest.pump = pump;
        shootTest.pumpVFX = shootTest.gameObject.Add<VisualEffect>();
        shootTest.ObstacleLayer = Mask(Layers.Ground);
        shootTest.playerInput = player.GetComponent<PlayerInputManager>();

        var healthTarget = Obj("HealthTarget", 4, 1, f.Enemies, Layers.Enemy);
        healthTarget.Box(1, 2, true);
        healthTarget.Add<HealthSystem>().maxHealth = 5;
        f.Hostage(7);
        var target = Obj("EnemyController", 16, 1);
        target.Box(1, 2, true);
        target.Add<EnemyController>();

        var old = Obj("OldPlayer", 22, 1);
        old.Box(1, 2);
        old.Body().freezeRotation = true;
        var projectile = Prefab("Projectile", 0, "Projectile");
        projectile.Body();
        projectile.Add<CircleCollider2D>().Set("isTrigger", true).Set("radius", 0.2f);
        var oldPump = old.Add<WaterPumpController_old>().Set("_projectile", projectile);
        old.Add<PlayerController>().Set("_speed", 5f).Set("_jumpForce", 6f).Set("_waterPump", oldPump);
        var terrorist = Obj("Terrorist", 26, 1);
        terrorist.Box(1, 2, true);
        terrorist.Add<TerroristController>();
        var oldHose = Obj("HoseOld", 30, 1, null, 0, "Hose");
        oldHose.Box(1, 2, true);
        oldHose.Add<WaterHoseController_OLD>();

        var set = ScriptableObject.CreateInstance<ThingRuntimeSet>();
        for (int i = 0; i < 3; i++) Obj("Thing" + i, -15 + 2 * i, 1).Add<Thing>().RuntimeSet = set;
        var monitor = Obj("ThingMonitor");
        monitor.Add<ThingMonitor>().Set = set;
        monitor.GetComponent<ThingMonitor>().Text = monitor.Add<Text>();
        Obj("ThingDisabler").Add<ThingDisabler>().Set = set;

        var endGame = Obj("EndGame", 40, 1);
        endGame.Box(1, 4, true);
        endGame.Add<EndGame>();
        f.Despawn(-30, 70, -15);
    }
}
