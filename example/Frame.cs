using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Build;

/// <summary>
/// What every playable scene holds: the managers, the menus and bars, the audio channels, the camera
/// and the player. The levels add their ground and objects under the managers.
/// </summary>
public class Frame
{
    public GameObject Player, Managers;
    public Transform Fires, Building, Hoses, Enemies, NPCs;
    public GeneralAudioManager Audio;
    public GameObject BulletPrefab, BombPrefab;

    /// <summary>Hostages needed per level (LevelThresholds); slot n - 1 gates build index n.</summary>
    public static readonly int[] Thresholds = { 0, 2, 0 };

    // Placeholder sounds: blank clips with a length, named as the fields they fill.
    private static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>
    {
        ["menuMusic"] = 60, ["backgroundMusic"] = 90, ["fire"] = 8, ["walk"] = 0.5f, ["jump"] = 0.4f, ["land"] = 0.3f,
        ["gunshot"] = 0.3f, ["fallingScream"] = 1, ["gogogo"] = 1, ["hurryUp"] = 1, ["reloading"] = 0.5f, ["heal"] = 0.8f,
        ["alarm"] = 2, ["crash"] = 1, ["gameOver"] = 2, ["wrong"] = 0.5f, ["water"] = 1, ["scream"] = 1.2f,
        ["extinguishing"] = 1, ["kamikaze"] = 1, ["explosion1"] = 1.5f, ["explosion2"] = 1.5f, ["grenadeThrow"] = 0.4f,
        ["loadingAmmo"] = 1, ["machineGun"] = 1.2f,
    };

    /// <summary>
    /// Mono at 44100 samples per second, so length is in seconds. 0.5 gives 22050 samples, and the
    /// cast drops any fraction of a sample.
    /// </summary>
    public static AudioClip Clip(string name, float length) => AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);

    /// <summary>Builds the frame; with a player at (x, y) unless withPlayer is false (the main menu).</summary>
    public static Frame Create(float playerX = 0, float playerY = 1, GeneralAudioManager.AudioEffects music = GeneralAudioManager.AudioEffects.backgroundMusic)
    {
        var f = new Frame();
        f.Managers = Obj("GameManager");
        var gameManager = f.Managers.Add<GameManager>();
        gameManager.LevelManager = f.Managers.Add<LevelManager>();
        // This is a copy, so changes made through the component leave the shared static array as
        // it was.
        f.Managers.Add<LevelThresholds>()._levelThresholds = (int[])Thresholds.Clone();

        var events = Obj("EventSystem");
        events.Add<EventSystem>();
        events.Add<InputSystemUIInputModule>();

        f.Audio = CreateAudio(music);
        CreateUI();
        var loading = Obj("LoadingScreenManager");
        loading.Add<LoadingScreenManager>().Set("_loadingScreen", Obj("LoadingPanel", 0, 0, loading.transform));

        // Tagged MainCamera so Camera.main finds it. Obj places only x and y, so z = -10 is set
        // afterwards to keep the camera in front of the z = 0 plane.
        var camera = Obj("Main Camera", 0, 2, null, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 2, -10);
        camera.Add<Camera>();
        camera.Add<AudioListener>();
        var vcam = Obj("CM vcam");
        // The host reads the shake amplitude and frequency from this noise stage. Without it,
        // State would find no CinemachineBasicMultiChannelPerlin to read.
        vcam.Add<CinemachineVirtualCamera>().AddCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        vcam.Add<CinemachineImpulseSource>();
        vcam.Add<CinemachineShake>();
        vcam.Add<ShakeController>();

        f.Player = CreatePlayer(playerX, playerY);
        gameManager.Player = f.Player;

        var vfx = Obj("VFXManager");
        var vfxManager = vfx.Add<VFXManager>();
        vfxManager.AudioManagerChannel1 = Channel("Channel1", vfx.transform);
        vfxManager.bloodVFX = Effect("Blood");
        vfxManager.bloodSplatterVFX = Effect("BloodSplatter");
        var splash = vfxManager.bloodSplatterVFX.Add<SplashKill>();
        splash.AudioSource = vfxManager.bloodSplatterVFX.Add<AudioSource>();
        vfxManager.ExplosionVFX = Effect("Explosion");
        // Fires made by Fire() are parented under the VFXManager object.
        f.Fires = vfx.transform;

        var building = Obj("BuildingManager");
        building.Add<BuildingManager>().BuildingController = building.Add<BuildingController>();
        f.Building = building.transform;
        f.Hoses = Obj("HosesManager").Add<HosesManager>().transform;
        f.Enemies = Obj("EnemyManager").Add<EnemyManager>().transform;
        f.NPCs = Obj("NPCManager").Add<NPCManager>().transform;

        f.BulletPrefab = Prefab("Bullet", Layers.Bullet);
        f.BulletPrefab.Body(RigidbodyType2D.Dynamic, 0f);
        f.BulletPrefab.Add<CircleCollider2D>().Set("isTrigger", true).Set("radius", 0.1f);
        // The hit mask holds only the Action layer (the player's) and the ground. The Enemy layer
        // is not in it.
        f.BulletPrefab.Add<Bullet>().Set("hitLayers", (LayerMask)Mask(Layers.Action, Layers.Ground));
        f.BombPrefab = Prefab("Bomb", Layers.Bullet);
        f.BombPrefab.Body(RigidbodyType2D.Kinematic);
        f.BombPrefab.Add<CircleCollider2D>().Set("isTrigger", true).Set("radius", 0.2f);
        f.BombPrefab.Add<Bomb>().Set("hitLayers", (LayerMask)Mask(Layers.Action, Layers.Ground));
        return f;
    }

    private static GeneralAudioManager CreateAudio(GeneralAudioManager.AudioEffects music)
    {
        var go = Obj("GeneralAudioManager");
        var audio = go.Add<GeneralAudioManager>();
        audio.BackGroundAudio = music;
        var selector = go.Add<AudioSelector>();
        selector.AudioManagerChannel1 = Channel("Channel1", go.transform);
        selector.AudioManagerChannel2 = Channel("Channel2", go.transform);
        selector.AudioManagerChannel3 = Channel("Channel3", go.transform);
        foreach (var clip in ClipLengths) audio.Set(clip.Key, Clip(clip.Key, clip.Value));
        audio.deathClips = new[] { Clip("death1", 0.8f), Clip("death2", 0.8f), Clip("death3", 0.8f) };
        return audio;
    }

    private static void CreateUI()
    {
        var canvas = Obj("Canvas");
        var ui = canvas.Add<UIManager>();
        ui.UIEscape = Menu("PauseMenu", canvas.transform, out var pauseFirst);
        // pauseFirst's parent is the PauseMenu panel, so these buttons sit beside its first
        // button.
        Button<ButtonFunctions>("SettingsButton", pauseFirst.transform.parent);
        Button<ButtonFunctions>("ReloadButton", pauseFirst.transform.parent);
        Button<QuitButton>("QuitGameButton", pauseFirst.transform.parent);
        ui.UISettings = Menu("SettingsMenu", canvas.transform, out var settingsFirst);
        var volume = Obj("VolumeSlider", 0, 0, settingsFirst.transform.parent).Add<Slider>();
        volume.onValueChanged.AddListener(_ => ui.SetSliderValue());
        ui.UIFailure = Menu("FailureMenu", canvas.transform, out var failureFirst);
        failureFirst.Add<RetryButton>();
        Button<ButtonFunctions>("ReloadButton", failureFirst.transform.parent);
        ui.UISuccess = Menu("SuccessMenu", canvas.transform, out var successFirst);
        ui.UIThreshold = Menu("ThresholdMenu", canvas.transform, out var thresholdFirst);
        var subtitle = Obj("Subtitle", 0, 0, thresholdFirst.transform.parent).Add<TextMeshProUGUI>();
        ui.Set("_EscapeMenuFirstButton", pauseFirst).Set("_SettingsMenuFirstButton", settingsFirst)
            .Set("_FailureMenuFirstButton", failureFirst).Set("_SuccessMenuFirstButton", successFirst)
            .Set("_ThresholdMenuFirstButton", thresholdFirst).Set("_slider", volume).Set("_subtitle", subtitle);

        // The health and building bars run to 100 and pressure to 10. Bar starts each one full.
        ui.HealthBar = Bar<HealthBar>("HealthBar", canvas.transform, 100);
        ui.PressureBar = Bar<SliderPrototype>("PressureBar", canvas.transform, 10);
        ui.BuildingBar = Bar<SliderPrototype>("BuildingBar", canvas.transform, 100);
        ui.HostageCounter = Counter("HostageCounter", canvas.transform);
        ui.EnemyCounter = Counter("EnemyCounter", canvas.transform);
    }

    // A menu panel (UIPrototype) with its first button, which runs the ButtonFunctions of the menu.
    private static UIPrototype Menu(string name, Transform canvas, out GameObject firstButton)
    {
        var menu = Obj(name, 0, 0, canvas);
        // PauseMenu gives PauseFirstButton and ThresholdMenu gives ThresholdFirstButton. Every
        // "Menu" in the name is removed.
        firstButton = Button<ButtonFunctions>(name.Replace("Menu", "") + "FirstButton", menu.transform);
        return menu.Add<UIPrototype>();
    }

    private static GameObject Button<T>(string name, Transform parent) where T : Component
    {
        var button = Obj(name, 0, 0, parent);
        button.Add<Image>();
        button.Add<T>();
        return button;
    }

    private static T Bar<T>(string name, Transform canvas, float max) where T : SliderPrototype
    {
        var go = Obj(name, 0, 0, canvas);
        var slider = go.Add<Slider>();
        // maxValue must be set first. Slider clamps value to its range, which is 0 to 1 by
        // default, so the other order would leave the bar at 1.
        slider.maxValue = max;
        slider.value = max;
        var border = Obj("Border", 0, 0, go.transform).Add<Image>();
        border.color = Color.black;
        return go.Add<T>().Set("_slider", slider).Set("_gradient", RedToGreen())
            .Set("_fill", Obj("Fill", 0, 0, go.transform).Add<Image>()).Set("_border", border);
    }

    private static Counter Counter(string name, Transform canvas)
    {
        var go = Obj(name, 0, 0, canvas);
        // The counter starts by showing 0.
        Obj("Text", 0, 0, go.transform).Add<TextMeshProUGUI>().text = "0";
        return go.Add<Counter>();
    }

    /// <summary>The player: the state machine with its logic, input, audio channels, health and the pump.</summary>
    public static GameObject CreatePlayer(float x, float y)
    {
        // The player is on the Action layer, which is the layer the bullet, bomb and despawn masks
        // hold.
        var p = Obj("Player", x, y, null, Layers.Action, "Player");
        p.Box(1, 2);
        p.Body(RigidbodyType2D.Kinematic);
        p.Add<PlayerInput>();
        p.Add<PlayerInputManager>();
        p.Add<CharacterController2D>().GroundLayer = Mask(Layers.Ground);
        p.Add<MovementLogic>();
        p.Add<JumpLogic>();
        p.Add<GravityLogic>();
        p.Add<RecoilLogic>();
        var selector = p.Add<AudioSelector>();
        selector.AudioManagerChannel1 = Channel("Channel1", p.transform);
        selector.AudioManagerChannel2 = Channel("Channel2", p.transform);
        selector.AudioManagerChannel3 = Channel("Channel3", p.transform);
        p.Add<HealthSystem>();
        var refill = p.Add<WaterPumpRefill>();
        refill.HoseMask = Mask(Layers.Hose);
        p.Add<PlayerStateMachine>();

        var sprite = Obj("Sprite", x, y, p.transform);
        sprite.Add<SpriteRenderer>();
        sprite.Add<Animator>();
        sprite.Add<PlayerAnimationStateController>();

        // The pump sits 0.3 right of and 0.2 above the player. Its water effects start at the same
        // point, and ShootingPoint is 1.1 to the right.
        var pump = Obj("Pump", x + 0.3f, y + 0.2f, p.transform);
        pump.Add<RotatePump>().playerSprite = sprite;
        var waterPump = pump.Add<WaterPumpController>();
        // Each effect object is named after its field without the underscore: _waterStream gives
        // waterStream.
        foreach (var field in new[] { "_waterStream", "_waterSpray", "_waterSprayWide", "_waterFoam", "_waterRecoil" })
        {
            var ps = Obj(field.Substring(1), x + 0.3f, y + 0.2f, pump.transform).Add<ParticleSystem>();
            // main is a handle on the particle system, so setting startSpeed through this copy
            // still changes the system.
            var main = ps.main;
            main.startSpeed = 20f;
            waterPump.Set(field, ps);
        }
        waterPump.AudioManagerChannel1 = Channel("PumpChannel", pump.transform);
        waterPump.ShootingPoint = Obj("ShootingPoint", x + 1.1f, y + 0.2f, pump.transform).transform;
        // ObstacleLayer spans five layers. The Enemy, NPC and Fire masks below each hold just one
        // of them.
        waterPump.ObstacleLayer = Mask(Layers.Ground, Layers.Enemy, Layers.NPC, Layers.Fire, Layers.Destructible);
        waterPump.EnemyLayer = Mask(Layers.Enemy);
        waterPump.NPCLayer = Mask(Layers.NPC);
        waterPump.FireLayer = Mask(Layers.Fire);
        // The refill is linked only now, once the pump controller exists.
        refill.Set("_waterPump", waterPump);
        return p;
    }

    // ---- level objects ----

    public GameObject Fire(float x, float y = 1)
    {
        var fire = Obj("Fire", x, y, Fires, Layers.Fire);
        fire.Box(1, 2, true);
        fire.Add<FireController>().Set("_lifepoints", 10f).Set("_smokeVFX", Effect("Smoke"));
        return fire;
    }

    public GameObject Hose(float x, float y = 1)
    {
        var hose = Obj("Hose", x, y, Hoses, Layers.Hose, "Hose");
        hose.Box(1, 2, true);
        hose.Add<WaterHoseController>();
        return hose;
    }

    public GameObject Hostage(float x, float y = 1)
    {
        var hostage = Obj("Hostage", x, y, NPCs, Layers.NPC);
        hostage.Box(0.8f, 2);
        hostage.Box(1.2f, 2, true);
        hostage.Body().drag = 2f;
        hostage.Add<NPCStateMachine>();
        return hostage;
    }

    /// <summary>A platform of the building: a trap falls under the player, any other is a wall that breaks under water.</summary>
    public GameObject Platform(string name, float x0, float y0, float x1, float y1, bool trap)
    {
        var platform = Ground(name, x0, y0, x1, y1, Building);
        platform.tag = "Platform";
        // The box matches the platform's extent: from (0, 0) to (4, 1) gives 4 by 1.
        platform.Box(x1 - x0, y1 - y0, true);
        // Exactly one of _isTrap and _isWall is set. Only a trap gets a time limit, of 1.
        platform.Add<CollapsingPathwayController>().Set("_isTrap", trap).Set("_isWall", !trap).Set("_timeLimit", trap ? 1f : 0f).Set("visualffect", Effect("Debris"));
        return platform;
    }

    public GameObject Healing(float x, float y = 1)
    {
        var heal = Obj("HealingObject", x, y);
        heal.Add<SpriteRenderer>();
        heal.Add<CircleCollider2D>().isTrigger = true;
        var healing = heal.Add<HealingObject>().Set("healingAmount", 20);
        healing.AudioManagerChannel1 = Channel("Channel1", heal.transform);
        Obj("Light", x, y, heal.transform).Add<Light2D>();
        return heal;
    }

    public GameObject Despawn(float x0, float x1, float y)
    {
        // Centred between x0 and x1: from -5 to 5 gives a zone 10 wide and 2 high at x = 0.
        var zone = Obj("DespawnZone", (x0 + x1) / 2, y);
        zone.Box(x1 - x0, 2, true);
        // Its mask holds only the Action layer, the player's.
        zone.Add<Despawn>().Set("_playerMask", (LayerMask)Mask(Layers.Action));
        return zone;
    }

    public GameObject Exit(float x, float y = 2)
    {
        var exit = Obj("EndOfLevel", x, y);
        exit.Box(1, 4, true);
        exit.Add<EndOfLevel>();
        return exit;
    }

    // ---- enemies ----

    /// <summary>An enemy body on the Enemy layer with health, a hit flash, its channel and the probe points.</summary>
    public T Enemy<T>(string name, float x, float y = 1, float width = 1, float height = 2, float health = 20) where T : StateMachine
    {
        var go = Obj(name, x, y, Enemies, Layers.Enemy, "Enemy");
        go.Box(width, height);
        var rb = go.Body();
        rb.freezeRotation = true;
        go.Add<HealthSystem>().maxHealth = health;
        var renderer = go.Add<SpriteRenderer>();
        renderer.material = new Material(Shader.Find("Sprites/Default"));
        go.Add<BlinkHit>().Set("flashMaterial", new Material(Shader.Find("Flash"))).Set("duration", 0.1f);
        var sm = go.Add<T>();
        sm.AudioManagerChannel1 = Channel("Channel1", go.transform);
        sm.Set("rb2d", rb);
        // The probe points are in world coordinates at the front (right) edge. With the defaults
        // at x = 0, the cast point is (0.6, 0.1), just above the feet, and the fire point is (0.7,
        // 1.5).
        sm.Set("castPos", Obj("CastPos", x + width / 2 + 0.1f, y - height / 2 + 0.1f, go.transform).transform);
        sm.Set("firePoint", Obj("FirePoint", x + width / 2 + 0.2f, y + 0.5f, go.transform).transform);
        return sm;
    }

    public Enemy1SM Soldier(float x)
    {
        var sm = Enemy<Enemy1SM>("Enemy1SM", x);
        sm.bulletPrefab = BulletPrefab;
        return sm;
    }

    public Enemy1NewSM NewSoldier(float x)
    {
        var sm = Enemy<Enemy1NewSM>("Enemy1NewSM", x);
        sm.bulletPrefab = BulletPrefab;
        sm.hasCooldown = true;
        // The second probe mirrors castPos behind a body of default width, at x - 0.6. The fixed y
        // of 0.1 matches castPos only for the default y of 1 and height of 2.
        sm.castPos2 = Obj("CastPos2", x - 0.6f, 0.1f, sm.transform).transform;
        return sm;
    }

    public BombEnemySM Bomber(float x)
    {
        var sm = Enemy<BombEnemySM>("BombEnemySM", x);
        sm.bombPrefab = BombPrefab;
        // This moves the fire point set by Enemy to 0.3 ahead, at a height of 2.6.
        sm.firePoint.position = new Vector3(x + 0.3f, 2.6f, 0);
        var sprite = Obj("Sprite", x, 1, sm.transform);
        sprite.Add<Animator>();
        sprite.Add<BombEnemyAnimationStateController>();
        return sm;
    }

    public KamikazeEnemySM Kamikaze(float x, float timeLimitBeforeJump)
    {
        var sm = Enemy<KamikazeEnemySM>("KamikazeEnemySM", x);
        sm.timeLimitBeforeJump = timeLimitBeforeJump;
        return sm;
    }

    /// <summary>BossSM with its nine fire points fanned over it, from the right (0) to the left (8).</summary>
    public BossSM Boss(float x)
    {
        // The boss is 2 by 3, centred at y 1.5 so its base lies on y 0, with 100 health.
        var boss = Enemy<BossSM>("BossSM", x, 1.5f, 2, 3, 100);
        boss.bulletPrefab = BulletPrefab;
        boss.player = Player.transform;
        boss.healthSystem = boss.GetComponent<HealthSystem>();
        // Angles step by π/8 over a half ellipse about (x, 1.5), reaching 1.5 sideways and 2 up.
        // Point 0 is at (x + 1.5, 1.5), point 4 at (x, 3.5) and point 8 at (x - 1.5, 1.5).
        for (int i = 0; i < 9; i++)
            boss.firePoints.Add(Obj("FirePoint" + i, x + 1.5f * Mathf.Cos(i * Mathf.PI / 8), 1.5f + 2f * Mathf.Sin(i * Mathf.PI / 8), boss.transform).transform);
        return boss;
    }

    /// <summary>Boss1SM with its shield and animator; its defeat shows the exit, hidden by an EndOfLevelController.</summary>
    public Boss1SM Boss1(float x, GameObject exit)
    {
        // Built before the boss so BossDefeated can be handed it below.
        var endOfLevel = Obj("EndOfLevelController").Add<EndOfLevelController>().Set("_endOfLevel", exit);
        var boss1 = Enemy<Boss1SM>("Boss1SM", x, 1.5f, 2, 3, 100);
        boss1.bulletPrefab = BulletPrefab;
        boss1.healthSystem = boss1.GetComponent<HealthSystem>();
        boss1.shield = Obj("Shield", x, 1.5f, boss1.transform).Add<SpriteRenderer>();
        boss1.gameObject.Add<BossDefeated>().Set("_endOfLevelController", endOfLevel);
        var sprite = Obj("Sprite", x, 1.5f, boss1.transform);
        sprite.Add<Animator>();
        sprite.Add<Boss1AnimationStateController>();
        return boss1;
    }
}
