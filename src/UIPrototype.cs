using Cinemachine.Utility;
using UnityEngine;

/// <summary>
/// A menu panel whose visibility and the game's pause state toggle together through ChangeState.
/// </summary>
public class UIPrototype : MonoBehaviour
{
    //To check if the menu is active or not.
    private bool _isActive;

    //The volume of the effects to be resumed when a menu closes.
    private float _audioLevel;

    /**
     * Disables the menu on start.
     */
    private void Awake()
    {
        // _isActive starts false, so every menu begins hidden.
        gameObject.SetActive(_isActive);
    }

    /**
     * Changes the current stage of the menu.
     */
    public void ChangeState()
    {
        // Opening and closing always pause and resume, so two menus toggled in a row pause and
        // resume in that order.
        if (_isActive)
        {
            _isActive = false;
            Resume();
        }
        else
        {
            _isActive = true;
            Pause();
        }

        //Enable/disable the canvas based on the condition.
        gameObject.SetActive(_isActive);
    }

    /**
     * Sets the game to Pause mode, disabling inputs, pausing the stopwatch
     * and pausing the audio.
     */
    private void Pause()
    {
        //We pause the audio.
        GeneralAudioManager.Instance.PauseAudio();

        //We disable the inputs of the input system.
        GameManager.instance.PlayerController.Stop();

        //Stops the stopwatch of the level.
        Time.timeScale = 0;
    }

    /**
     * Sets the game to Play mode, enabling inputs, unpausing the stopwatch
     * and enabling the audio.
     */
    private void Resume()
    {
        //We enable the audio.
        GeneralAudioManager.Instance.UnpauseAudio();

        //We enable the inputs of the input system.
        GameManager.instance.PlayerController.Resume();

        //We resume the stopwatch of the level.
        Time.timeScale = 1;
    }

    /**
     * Callback for the other systems that need it.
     */
    public bool CurrentState()
    {
        return _isActive;
    }    

}
