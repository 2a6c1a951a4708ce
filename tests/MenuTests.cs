/*
 * Runs the menus, saving, level progress, failure buttons, main menu and sound through scripted
 * scenes. Each test opens a scene with TestScene.Open and drives it through the returned Host with
 * actions, clicks, keys and waits. It then reads UIManager's private _currentMenu, Time.timeScale,
 * the AudioListener state and the save file. Save writes a PlayerData before the scene opens, and
 * keepSave: true keeps it, so a test starts from known stored counts. The static helpers read live
 * singletons, so they are valid only once a scene is open.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Pause and settings, success and saving, level progress, failure buttons, main menu, sound.</summary>
public class MenuTests
{
    /// <summary>
    /// "NONE" is the value when no menu is open; the pause and close-all tests compare against it.
    /// </summary>
    private static string Menu => (string)UIManager.instance.Get("_currentMenu");
    private static string Scene => SceneManager.GetActiveScene().name;
    private static float PlayerX => GameManager.instance.Player.transform.position.x;
    private static bool LoadingShown => ((GameObject)LoadingScreenManager.instance.Get("_loadingScreen")).activeSelf;
    /// <summary>
    /// Tests read, write or empty this file directly to set up the cases the save code must handle.
    /// </summary>
    private static string SavePath => Path.Combine(TestScene.SaveFolder, "save.pdtf");

    // A short level: a hostage on the way and the exit near the player.
    private static Host ShortLevel(string scene, bool hostage, bool keepSave = false) => TestScene.Open(scene, f =>
    {
        // The floor spans x = -5 to 20 with its top at y = 0. The player starts at x = 0, walks
        // right past the hostage at x = 3 and reaches the exit at x = 6 within the 60 frames of
        // walking the tests use.
        Build.Ground("Floor", -5, -1, 20, 0);
        if (hostage) f.Hostage(3);
        f.Exit(6);
    }, keepSave);

    private static void Save(params int[] hostages)
    {
        var data = new PlayerData();
        // Values fill numberOfHostagesSaved from slot 0, so Save(5, stored) puts 5 in slot 0 and
        // stored in slot 1, which is Level1's slot.
        hostages.CopyTo(data.numberOfHostagesSaved, 0);
        // Written before the scene opens, so only tests that then pass keepSave: true see these
        // counts.
        SaveSystem.SaveInfo(data);
    }

    [Fact]
    public void PauseStopsTimeAudioAndInputThenSettingsSetsTheVolumeAndPauseResumes()
    {
        var host = TestScene.Open("Level1");
        // The first 60 frames wait out the level start. The Move action sent after pausing is the
        // input that must be ignored.
        host.Run("wait 60", "act PauseGame 1", "act PauseGame 0", "act Move 1 0", "wait 30");
        // Pausing freezes time and pauses all audio together.
        Assert.Equal(("PAUSE", 0f, true), (Menu, Time.timeScale, AudioListener.pause));
        Assert.False(GameManager.instance.Player.GetComponent<PlayerInput>().inputIsActive);
        // The pause menu puts the selection on its first button, so keyboard and pad navigation
        // start there.
        Assert.Equal("PauseFirstButton", EventSystem.current.currentSelectedGameObject.name);
        // Input is off and time is stopped, so the player stays at its start, x = 0.
        Assert.Equal(0, PlayerX);
        // The settings slider writes straight into AudioListener.volume, so 0.4 on the slider
        // reads back as 0.4.
        host.Run("click ButtonFunctions.DoChangeSettingsState", "slider 0.4");
        Assert.Equal(("SETTINGS", 0.4f), (Menu, AudioListener.volume));
        // A second PauseGame press from settings closes everything rather than stepping back to
        // pause. Time, audio and input all come back, so 30 frames of walking carry the player
        // past x = 2.
        host.Run("act PauseGame 1", "act Move 1 0", "wait 30");
        Assert.Equal(("NONE", 1f, false), (Menu, Time.timeScale, AudioListener.pause));
        Assert.True(PlayerX > 2);
    }

    /// <summary>
    /// Each row opens its menus in order and then sends PAUSE. Only PAUSE and SETTINGS are closed
    /// by it. For example, "SUCCESS THRESHOLD" stays on THRESHOLD with timeScale 0.
    /// </summary>
    [Theory]
    [InlineData("PAUSE", "NONE", 1)]
    [InlineData("PAUSE SETTINGS", "NONE", 1)]
    [InlineData("PAUSE SETTINGS SETTINGS", "NONE", 1)]
    [InlineData("FAILURE", "FAILURE", 0)]
    [InlineData("SUCCESS THRESHOLD", "THRESHOLD", 0)]
    public void PauseClosesOnlyThePauseAndSettingsMenus(string opened, string after, float timeScale)
    {
        TestScene.Open("Level1");
        // Messages go straight to OnNotify, bypassing input and buttons.
        foreach (var message in opened.Split(' ')) UIManager.instance.OnNotify(message);
        UIManager.instance.OnNotify("PAUSE");
        // inMenu must be true exactly when a menu is still open after PAUSE.
        Assert.Equal((after, timeScale, after != "NONE"), (Menu, Time.timeScale, UIManager.instance.inMenu));
    }

    [Theory]
    [InlineData("FAILURE")]
    [InlineData("SUCCESS")]
    [InlineData("SUCCESS THRESHOLD")]
    [InlineData("PAUSE")]
    public void CloseAllClosesTheOpenMenusAndLetsPauseOpenAgain(string opened)
    {
        TestScene.Open("Level1");
        foreach (var message in opened.Split(' ')) UIManager.instance.OnNotify(message);
        // CLOSEALL must shut the failure, success, threshold and escape panels and bring time and
        // audio back. The last PAUSE shows the menu state went back to NONE, so pause can open
        // again.
        UIManager.instance.OnNotify("CLOSEALL");
        var ui = UIManager.instance;
        Assert.False(ui.UIFailure.CurrentState() || ui.UISuccess.CurrentState() || ui.UIThreshold.CurrentState() || ui.UIEscape.CurrentState() || ui.inMenu);
        Assert.Equal(("NONE", 1f, false), (Menu, Time.timeScale, AudioListener.pause));
        ui.OnNotify("PAUSE");
        Assert.Equal("PAUSE", Menu);
    }

    [Fact]
    public void ReachingTheExitOpensSuccessAndSavesTheLevelsHostagesAndKills()
    {
        var logs = new List<string>();
        // Catches the log line that reports the total of saved hostages.
        Application.LogCallback log = (m, _, _) => logs.Add(m);
        Application.logMessageReceived += log;
        var host = ShortLevel("Level1", true);
        // One kill is counted before the run, so the save holds one kill for this level.
        UIManager.instance.EnemyKilled();
        host.Run("wait 60", "act Move 1 0", "wait 60");
        Application.logMessageReceived -= log;
        Assert.Equal(("SUCCESS", 0f), (Menu, Time.timeScale));
        Assert.Contains("TOTAL SAVED HOSTAGES: 1", logs);
        var data = SaveSystem.LoadInfo();
        // Level1's counts sit in slot 1 of each five-slot array, and the other slots stay 0.
        Assert.Equal(new[] { 0, 1, 0, 0, 0 }, data.numberOfHostagesSaved);
        Assert.Equal(new[] { 0, 1, 0, 0, 0 }, data.numberOfEnemiesKilled);
    }

    [Theory]
    [InlineData(2, 1, 2)]
    [InlineData(1, 2, 2)]
    [InlineData(0, 1, 1)]
    [InlineData(3, 0, 3)]
    public void SavingKeepsTheHigherCountOfTheLevel(int stored, int now, int kept)
    {
        // Slot 1 starts at stored. For example, stored 1 with 2 saved now keeps 2, and stored 2
        // with 1 now also keeps 2. Slot 0's 5 must come through untouched.
        Save(5, stored);
        TestScene.Open("Level1", keepSave: true);
        // SaveHostage raises the saved count without playing the level.
        for (int i = 0; i < now; i++) UIManager.instance.SaveHostage();
        // SUCCESS is the message that writes the save.
        UIManager.instance.OnNotify("SUCCESS");
        Assert.Equal(new[] { 5, kept, 0, 0, 0 }, SaveSystem.LoadInfo().numberOfHostagesSaved);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AMissingOrEmptySaveFileIsWrittenAfresh(bool empty)
    {
        TestScene.Open("Level1");
        // A zero-length file must load as null just like a missing one, and the success save must
        // overwrite it.
        if (empty) File.WriteAllText(SavePath, "");
        Assert.Null(SaveSystem.LoadInfo());
        UIManager.instance.SaveHostage();
        UIManager.instance.OnNotify("SUCCESS");
        Assert.Equal(new[] { 0, 1, 0, 0, 0 }, SaveSystem.LoadInfo().numberOfHostagesSaved);
    }

    [Fact]
    public void NextWithTooFewHostagesOpensThresholdAndBackReturnsToSuccess()
    {
        var host = ShortLevel("Level1", true);
        // Level1 needs the summed threshold of 2. With nothing stored and one hostage saved on the
        // way, Next falls 1 short.
        host.Run("wait 60", "act Move 1 0", "wait 60", "click ButtonFunctions.DoNextLevel");
        var subtitle = (TMPro.TextMeshProUGUI)UIManager.instance.Get("_subtitle");
        // The subtitle shows the shortfall, 2 needed minus 1 saved.
        Assert.Equal(("THRESHOLD", "You still need to save 1 hostages!"), (Menu, subtitle.text));
        Assert.Equal("ThresholdFirstButton", EventSystem.current.currentSelectedGameObject.name);
        // Back leaves the threshold panel and returns to success with time still stopped.
        host.Run("click ButtonFunctions.DoBackThresholdMenu");
        Assert.Equal(("SUCCESS", 0f), (Menu, Time.timeScale));
        Assert.True(UIManager.instance.UISuccess.CurrentState() && !UIManager.instance.UIThreshold.CurrentState());
    }

    // Level1 (build 2) is gated by thresholds 0..1, Level2 (build 3, the last) by 0..2 and wraps to scene 0.
    [Theory]
    [InlineData("Level1", new[] { 1 }, "Level2")]
    [InlineData("Level2", new[] { 0, 2 }, "MainMenu")]
    [InlineData("Level2", new[] { 0, 1 }, "Level2")]
    public void NextLoadsTheFollowingSceneOnceTheSummedThresholdIsMet(string scene, int[] earlier, string next)
    {
        // Stored counts go into slots 0 and 1. For Level2 with { 0, 2 } the total is 2, which
        // meets the threshold of 2 and wraps to MainMenu. With { 0, 1 } the total is 1, so it
        // stays on THRESHOLD. Level1 with { 1 } adds its own hostage to reach 2.
        Save(earlier);
        // Only Level1 places a hostage on the way. keepSave keeps the counts stored above.
        var host = ShortLevel(scene, scene == "Level1", true);
        host.Run("wait 60", "act Move 1 0", "wait 60", "click ButtonFunctions.DoNextLevel");
        // The loading screen appears only when a scene change starts.
        Assert.Equal(next != scene, LoadingShown);
        Assert.Equal(next == scene ? "THRESHOLD" : "NONE", Menu);
        // The load needs two frames to finish before the scene name changes.
        host.Wait(2);
        Assert.Equal(next, Scene);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 2)]
    [InlineData(2, 2)]
    [InlineData(7, 2)]
    public void ThresholdsSumUpToTheLevelAndStopAtTheEnd(int index, int total)
    {
        TestScene.Open("Level1");
        // Thresholds are summed from index 0 through index, and any index past the end gives the
        // full total. The rows imply per-level values of 0, 2 and 0, so 1 gives 2 and 7 also gives
        // 2.
        Assert.Equal(total, LevelThresholds.Instance.GetTotalThreshold(index));
    }

    [Fact]
    public void FailureButtonsRetryReloadAndQuitToTheMenuThenQuitTheGame()
    {
        var host = TestScene.Open("Level1");
        host.Run("wait 60", "act Move 1 0", "wait 20");
        // 100 damage empties the health and opens FAILURE with time stopped.
        GameManager.instance.PlayerHealthSystem.TakeDamage(100);
        Assert.Equal(("FAILURE", 0f), (Menu, Time.timeScale));
        // Retry resets the player to x = 0 with full health in the same scene and closes the menu.
        host.Run("click RetryButton.DoRetry", "wait 1");
        Assert.Equal((0f, 100f, false), (PlayerX, GameManager.instance.PlayerHealthSystem.currentHealth, UIManager.instance.inMenu));
        Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
        GameManager.instance.PlayerHealthSystem.TakeDamage(100);
        // ReloadLevel loads Level1 again with time and audio running.
        host.Run("click ButtonFunctions.DoReloadLevel", "wait 1");
        Assert.Equal(("Level1", 1f, false, 100f), (Scene, Time.timeScale, AudioListener.pause, GameManager.instance.PlayerHealthSystem.currentHealth));
        GameManager.instance.PlayerHealthSystem.TakeDamage(100);
        // Quit goes to MainMenu, whose music plays on channel 1.
        host.Run("click ButtonFunctions.DoQuit", "wait 2");
        Assert.Equal(("MainMenu", 1f, false), (Scene, Time.timeScale, AudioListener.pause));
        Assert.Equal("menuMusic", GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel1.audioSource.clip.name);
        host.Run("click QuitButton.DoQuit");
        // host.Quit records that the game asked to exit.
        Assert.True(host.Quit);
    }

    [Fact]
    public void MainMenuStartsTheFirstLevelThroughTheLoadingScreenAndQuits()
    {
        var host = TestScene.Open("MainMenu");
        Assert.Equal("menuMusic", GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel1.audioSource.clip.name);
        // Build index 2 is Level1, reached through the loading screen.
        host.Run("click LoadingScreenManager.BeginLoading 2");
        Assert.True(LoadingShown);
        host.Run("wait 1");
        Assert.Equal(("Level1", 2), (Scene, SceneManager.GetActiveScene().buildIndex));
        host = TestScene.Open("MainMenu");
        host.Run("click QuitButton.DoQuit");
        Assert.True(host.Quit);
    }

    [Fact]
    public void LevelStartsWithMusicAndFireLoopsAndChannelsFollowTheirPlayRules()
    {
        var host = TestScene.Open("Level1");
        var channels = GeneralAudioManager.Instance.AudioSelector;
        // At level start, channel 1 loops the background music and channel 2 loops the fire sound.
        foreach (var (channel, clip) in new[] { (channels.AudioManagerChannel1, "backgroundMusic"), (channels.AudioManagerChannel2, "fire") })
            Assert.Equal((clip, true, true), (channel.audioSource.clip.name, channel.audioSource.loop, channel.audioSource.isPlaying));
        var ch = channels.AudioManagerChannel3;
        // PlayOneAtATime ignores the crash while the alarm is playing. PlayOneShot layers the
        // gunshot without replacing the clip.
        ch.PlayOneAtATime(GeneralAudioManager.AudioEffects.alarm);
        ch.PlayOneAtATime(GeneralAudioManager.AudioEffects.crash);
        ch.PlayOneShot(GeneralAudioManager.AudioEffects.gunshot);
        Assert.Equal(("alarm", true, "gunshot"), (ch.audioSource.clip.name, ch.audioSource.isPlaying, ch.audioSource.lastOneShot.name));
        // Play replaces the clip whatever is playing.
        ch.Play(GeneralAudioManager.AudioEffects.crash);
        Assert.Equal("crash", ch.audioSource.clip.name);
        // At the level's start this call is refused with a 2 s delay. About 1.17 s later, after 70
        // frames, a 1 s delay lets "wrong" play. The alarm call just after it is refused even
        // after Stop.
        ch.PlayOneEveryTime(GeneralAudioManager.AudioEffects.wrong, playDelay: 2f);
        Assert.Equal("crash", ch.audioSource.clip.name);
        host.Wait(70);
        ch.PlayOneEveryTime(GeneralAudioManager.AudioEffects.wrong, playDelay: 1f);
        ch.Stop();
        ch.PlayOneEveryTime(GeneralAudioManager.AudioEffects.alarm, playDelay: 1f);
        Assert.Equal("wrong", ch.audioSource.clip.name);
    }

    [Fact]
    public void KilledEnemiesPlayRandomDeathSoundsOnTheirBloodSplatters()
    {
        // Nine enemies stand 3 units apart from x = 20 and are disabled, so they take the damage
        // without acting.
        var host = TestScene.Open("Level1", f => { for (int i = 0; i < 9; i++) f.Enemy<Enemy1SM>("Target", 20 + 3 * i).enabled = false; });
        // A fixed seed makes the death-clip picks repeatable. The last assertion expects the nine
        // picks to cover every clip in deathClips.
        Random.InitState(1);
        foreach (var enemy in Object.FindObjectsOfType<Enemy1SM>()) enemy.GetComponent<HealthSystem>().TakeDamage(100);
        host.Wait(1);
        var clips = new HashSet<AudioClip>();
        foreach (var splash in Object.FindObjectsOfType<SplashKill>())
        {
            Assert.True(splash.AudioSource.isPlaying);
            clips.Add(splash.AudioSource.clip);
        }
        Assert.Equal(9, UIManager.instance.GetKilledEnemies());
        Assert.Equal(new HashSet<AudioClip>(GeneralAudioManager.Instance.deathClips), clips);
    }
}
