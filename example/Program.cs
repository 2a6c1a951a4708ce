using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console host: opens a scene (the first of the build settings by default) and plays it from typed
/// commands, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Setup();
        var host = new Host(Console.Out);
        host.Open(args.Length > 0 ? args[0] : Scenes.BuildSettings[0]);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Run(line);
        return 0;
    }
}

public class Host
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private readonly TextWriter _out;
    public bool Quit { get; private set; }

    public Host(TextWriter output)
    {
        _out = output;
        // Quitting during a wait stops the remaining frames, and the loop in Main then reads
        // nothing more.
        Application.quitting += () => Quit = true;
    }

    /// <summary>Opens the scene and runs its first frame.</summary>
    public void Open(string sceneName)
    {
        EngineHost.OpenScene(sceneName);
        Wait(1);
    }

    public void Wait(int frames)
    {
        for (int i = 0; i < frames && !Quit; i++) EngineHost.Step();
    }

    public void Run(string line)
    {
        // Null separators split on any whitespace. Empty entries are dropped, so extra spaces
        // change nothing.
        var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped.
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        try
        {
            switch (parts[0])
            {
                case "wait": Wait(int.Parse(parts[1], Inv)); break;
                case "act": Act(parts); break;
                case "key": Key(parts); break;
                case "click": Click(parts); break;
                case "slider": Slider(float.Parse(parts[1], Inv)); break;
                case "state": _out.Write(State()); break;
                default: _out.WriteLine("unknown command: " + line.Trim()); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            _out.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
        }
    }

    // An Input System action takes a value, as a gamepad gives it: to the player's PlayerInput and to enabled actions.
    private void Act(string[] parts)
    {
        // Four or more parts give a Vector2 (act Move 1 0), three give a float (act Fire 0.5), and
        // two give 1, as for a pressed button. Parts past the fourth are ignored.
        object value = parts.Length >= 4 ? new Vector2(float.Parse(parts[2], Inv), float.Parse(parts[3], Inv))
            : parts.Length == 3 ? float.Parse(parts[2], Inv) : (object)1f;
        foreach (var input in UnityEngine.Object.FindObjectsOfType<PlayerInput>()) input.Perform(parts[1], value);
        InputAction.Perform(parts[1], value);
    }

    // A legacy key held for N frames (1 by default), then released.
    private void Key(string[] parts)
    {
        // Parsing ignores case, so space and Space both name KeyCode.Space.
        var key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true);
        Input.SetKey(key, true);
        Wait(parts.Length > 2 ? int.Parse(parts[2], Inv) : 1);
        Input.SetKey(key, false);
    }

    // What a button's onClick does: calls the public method on the scene's component of that type.
    private void Click(string[] parts)
    {
        int dot = parts[1].LastIndexOf('.');
        string typeName = parts[1].Substring(0, dot), methodName = parts[1].Substring(dot + 1);
        // Active objects come first, so an active component wins over an inactive one of the same
        // type. OrderBy is stable, so scene order holds within each group.
        var objects = EngineHost.SceneObjects().OrderBy(g => g.activeInHierarchy ? 0 : 1);
        // Components are matched on the type's short name, without a namespace.
        var component = objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
        // A static class of the game (SaveSystem) is called as it is.
        var type = component != null ? component.GetType() : typeof(GameManager).Assembly.GetType(typeName);
        if (type == null) { _out.WriteLine("no " + typeName + " in the scene"); return; }
        // This looks for instance methods on a found component and static ones otherwise. One
        // argument after the name selects a one-parameter method; later arguments are ignored, and
        // the first match by name and count wins.
        var method = type.GetMethods(BindingFlags.Public | (component != null ? BindingFlags.Instance : BindingFlags.Static))
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (parts.Length > 2 ? 1 : 0));
        if (method == null) { _out.WriteLine("no " + parts[1] + " taking " + (parts.Length - 2) + " argument(s)"); return; }
        // Converted with the invariant culture, so 0.5 reads the same on any machine.
        var args = parts.Length > 2 ? new[] { Convert.ChangeType(parts[2], method.GetParameters()[0].ParameterType, Inv) } : null;
        try
        {
            // The target is null for a static method.
            object result = method.Invoke(component, args);
            if (method.ReturnType != typeof(void)) _out.WriteLine(parts[1] + " returned " + (result ?? "null"));
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    // The volume slider's onValueChanged.
    private void Slider(float value)
    {
        var slider = EngineHost.SceneObjects().Where(g => g.name == "VolumeSlider").Select(g => g.GetComponent<Slider>()).FirstOrDefault();
        if (slider == null) { _out.WriteLine("no volume slider in the scene"); return; }
        // Setting value clamps it to the slider's range, which is 0 to 1 since Frame sets none.
        // onValueChanged fires only when the value changes.
        slider.value = value;
    }

    /// <summary>
    /// Up to two decimals, none if whole: 2 gives 2 and 0.126 gives 0.13.
    /// </summary>
    private static string F(float v) => v.ToString("0.##", Inv);
    private static string P(Vector3 p) => "(" + F(p.x) + ", " + F(p.y) + ")";

    private static string Bar(SliderPrototype bar)
    {
        var slider = (Slider)bar.Get("_slider");
        var border = (Image)bar.Get("_border");
        return F(slider.value) + "/" + F(slider.maxValue) + (border.color == Color.red ? " (blink red)" : "");
    }

    /// <summary>
    /// Lists only the true ones among these six, in this order, e.g. isRunning,isShooting.
    /// </summary>
    private static string Bools(Animator animator) => string.Join(",",
        new[] { "isIdle", "isRunning", "isJumping", "isRecoil", "isShooting", "isStanding" }.Where(animator.GetBool));

    /// <summary>The scene, the menus and bars, the player, the level's objects and the audio channels.</summary>
    public string State()
    {
        var s = new StringBuilder();
        var scene = SceneManager.GetActiveScene();
        var ui = UIManager.instance;
        // The menu shows NONE when UIManager has no current menu and - when there is no UIManager.
        s.AppendLine("scene " + scene.name + " (build " + scene.buildIndex + ")  time " + F(Time.time) + "  timeScale " + F(Time.timeScale)
            + "  menu " + (ui ? ui.Get("_currentMenu") ?? "NONE" : "-")
            + "  selected " + (EventSystem.current && EventSystem.current.currentSelectedGameObject ? EventSystem.current.currentSelectedGameObject.name : "-")
            + "  volume " + F(AudioListener.volume) + (AudioListener.pause ? " (paused)" : ""));
        if (ui)
        {
            s.AppendLine("bars: health " + Bar(ui.HealthBar) + "  pressure " + Bar(ui.PressureBar) + "  building " + Bar(ui.BuildingBar)
                + "  counters: hostages " + ui.GetSavedHostages() + "  enemies " + ui.GetKilledEnemies());
            string save = Path.Combine(Application.persistentDataPath, "save.pdtf");
            s.AppendLine("save " + (File.Exists(save) ? File.ReadAllText(save) : "none"));
            var subtitle = ui.Get("_subtitle") as TMPro.TextMeshProUGUI;
            if (subtitle != null && subtitle.text != "") s.AppendLine("threshold text: " + subtitle.text);
        }
        if (GameManager.instance && GameManager.instance.Player)
        {
            var player = GameManager.instance.PlayerController;
            var state = player.CurrentState;
            // The substate is read by field name and may be absent. The null-conditionals keep
            // State from throwing when there is no current state.
            string sub = state?.Get("_currentSubState")?.GetType().Name;
            s.Append("player " + P(player.transform.position) + "  state " + Short(state?.GetType().Name) + (sub != null ? "/" + Short(sub) : "")
                + "  health " + F(GameManager.instance.PlayerHealthSystem.currentHealth)
                + "  pressure " + F(player.PumpController.Pressure)
                + "  pump " + F(player.PumpController.transform.eulerAngles.z) + "deg " + (player.PumpController.transform.localScale.x < 0 ? "left" : "right")
                + "  input " + (player.GetComponent<PlayerInput>().inputIsActive ? "on" : "off")
                + "  animator " + Bools(player.GetComponentInChildren<Animator>()));
            var oldPump = player.GetComponent<PumpController>();
            if (oldPump) s.Append("  pump level " + F(oldPump.PressureLevel));
            s.AppendLine();
        }
        if (BuildingManager.Instance) s.AppendLine("building resistance " + F((float)BuildingManager.Instance.BuildingController.Get("_resistance")));
        var vcam = UnityEngine.Object.FindObjectOfType<CinemachineVirtualCamera>();
        if (vcam)
        {
            var noise = vcam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            s.AppendLine("camera shake " + F(noise.m_AmplitudeGain) + " frequency " + F(noise.m_FrequencyGain)
                + "  impulses " + vcam.GetComponent<CinemachineImpulseSource>().impulseCount);
        }
        foreach (var go in EngineHost.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string line = Describe(go);
            if (line != null) s.AppendLine("  " + go.name + " " + P(go.transform.position) + line);
        }
        foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            // Sources that are neither playing nor have a last one-shot are left out.
            if (!source.isPlaying && source.lastOneShot == null) continue;
            s.AppendLine("  audio " + (source.transform.parent ? source.transform.parent.name + "/" : "") + source.name + ": "
                + (source.isPlaying ? source.clip.name + (source.loop ? " (loop)" : "") : "-")
                + (source.lastOneShot != null ? "  one-shot " + source.lastOneShot.name : ""));
        }
        return s.ToString();
    }

    /// <summary>
    /// PlayerJumpState gives Jump. Every occurrence of each word is removed.
    /// </summary>
    private static string Short(string typeName) => typeName?.Replace("Player", "").Replace("State", "");

    /// <summary>
    /// The first matching check decides the text, so their order matters: a StateMachine wins over
    /// a HealthSystem. Null leaves the object out, while an empty string still lists its name and
    /// position.
    /// </summary>
    private static string Describe(GameObject go)
    {
        var sm = go.GetComponent<StateMachine>();
        if (sm)
        {
            var animator = go.GetComponentInChildren<Animator>();
            return "  " + (sm.CurrentState?.name ?? "-") + "  health " + F(go.GetComponent<HealthSystem>().currentHealth)
                + (animator ? "  animator " + Bools(animator) : "") + (sm is Boss1SM b && b.shield.enabled ? "  shield up" : "");
        }
        if (go.GetComponent<NPCController>()) return "  hostage";
        if (go.GetComponent<FireController>() is FireController fire) return "  fire, lifepoints " + F((float)fire.Get("_lifepoints"));
        if (go.GetComponent<CollapsingPathwayController>() is CollapsingPathwayController p) return "  platform, resistance " + F((float)p.Get("_resistance"));
        if (go.GetComponent<EndOfLevel>()) return "  exit";
        if (go.GetComponent<Bullet>() || go.GetComponent<Bomb>() || go.GetComponent<WaterUnitController>()) return "";
        if (go.GetComponent<ExplosionController>()) return "  effect";
        if (go.GetComponent<HealingObject>() is HealingObject h) return go.GetComponent<Renderer>().enabled ? "  healing" : "  healing (used)";
        if (go.GetComponent<WaterHoseController>() || go.GetComponent<WaterHoseController_OLD>()) return "  hose";
        if (go.GetComponent<EnemyController>() is EnemyController e) return "  life " + F((float)e.Get("life"));
        if (go.GetComponent<TerroristController>() is TerroristController t) return "  health " + F((float)t.Get("_health"));
        if (go.GetComponent<WaterPumpController_old>() is WaterPumpController_old old) return "  magazine " + F(old.getMagazine());
        // The player is left out here because its health is already on the player line.
        if (go.GetComponent<HealthSystem>() is HealthSystem hs && !go.CompareTag("Player")) return "  health " + F(hs.currentHealth);
        if (go.GetComponent<RoboRyanTron.Unite2017.Sets.ThingMonitor>() is RoboRyanTron.Unite2017.Sets.ThingMonitor m) return "  \"" + m.Text.text + "\"";
        if (go.GetComponent<BarSlider>() is BarSlider bar)
            return "  bar " + F(bar.getValue()) + "/" + F(((Slider)bar.Get("slider")).maxValue) + "  fill " + ((Image)bar.Get("fill")).color
                + (((Image)bar.Get("border")).color == Color.red ? " (blink red)" : "");
        if (go.GetComponent<ObjectPool>() is ObjectPool pool)
            return "  pool " + pool.pooledObjects.Count(o => o != null && !o.activeInHierarchy) + " free, " + pool.pooledObjects.Count(o => o == null) + " destroyed";
        if (go.GetComponent<RoboRyanTron.Unite2017.Sets.Thing>()) return "  thing";
        if (go.GetComponent<EscapeButtonController>()) return "  escape panel open";
        if (go.GetComponent<LineRenderer>() is LineRenderer line && go.GetComponent<ShootTest>()) return "  line to " + P(line.GetPosition(1));
        return null;
    }
}
