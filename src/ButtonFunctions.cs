/*
 * Button handlers that pass menu actions on to the UI, level and audio managers.
 */
using UnityEngine.UI;
using UnityEngine;

public class ButtonFunctions : MonoBehaviour
{
    private void ResetTimeScale()
    {
        // Only a fully paused game is resumed, so a scene loaded from a paused menu does not start
        // frozen.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }
    public void DoChangeSettingsState() //SETTINGS FUNCTION
    {
        UIManager.instance.OnNotify("SETTINGS");
    }

    public void DoReloadLevel() //RELOAD FUNCTION
    {
        ResetTimeScale();
        UIManager.instance.OnNotify("CLOSEALL");
        // Reloads the currently loaded scene by its build index.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void DoQuit() //QUIT FUNCTION 
    {
        ResetTimeScale();
        UIManager.instance.OnNotify("CLOSEALL");
        LoadingScreenManager.instance.BeginLoading(0);
        // Starts the menu music on the audio manager's first channel, passing this volume.
        float musicVolume = 0.15f;
        GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.menuMusic, 0f, true, musicVolume, 1f);
    }

    public void DoNextLevel() //NEXT LEVEL LOADING FUNCTION
    {
        GameManager.instance.NextLevel();
    }

    public void DoBackThresholdMenu()
    {
        UIManager.instance.OnNotify("THRESHOLD");
    }
}
