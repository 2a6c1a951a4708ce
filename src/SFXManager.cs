/*
 * A scene audio hub. The first GeneralAudioManager to wake becomes the static Instance and caches
 * the AudioSelector on the same object; other code, such as ButtonFunctions, plays through that
 * selector's channels. Start loops the chosen background track and a quiet fire loop on two
 * channels. SelectAudio maps each AudioEffects value to its inspector clip, and
 * SelectRandomDeathAudioClip picks evenly from deathClips. The pause and volume calls act on the
 * global AudioListener, so they affect all audio in the scene.
 */
using UnityEngine;

public static class SFXManager
{
    private static float volumeMusic = 0.15f;
}

public class GeneralAudioManager : MonoBehaviour
{
    public static GeneralAudioManager Instance { get; private set; }

    /// <summary>
    /// Each value has a clip field of the same name, which SelectAudio returns.
    /// </summary>
    public enum AudioEffects
    {
        menuMusic, backgroundMusic, fire, walk, jump, land, gunshot, fallingScream, gogogo, hurryUp, reloading, heal,
        alarm, crash, gameOver, wrong, water, scream, extinguishing, kamikaze, explosion1, explosion2, grenadeThrow, loadingAmmo, machineGun
    }

    /// <summary>
    /// Chooses which clip Start loops on the first channel.
    /// </summary>
    public AudioEffects BackGroundAudio;

    public AudioSelector AudioSelector { 
        get; 
        set; 
    }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Destroys only this component, not its GameObject, so the object's other components
            // stay alive.
            Destroy(this);
            return;
        }

        Instance = this;

        // Needs an AudioSelector on the same GameObject; Start and outside callers use this
        // reference.
        AudioSelector = GetComponent<AudioSelector>();
    }
    private void Start()
    {
        float musicVolume = 0.1f;
        // Start runs after every Awake, so AudioSelector is already set here on the Instance
        // object.
        AudioSelector.AudioManagerChannel1.Play(BackGroundAudio, 0f, true, musicVolume, 1f);
        float fireVolume = 0.01f;
        AudioSelector.AudioManagerChannel2.Play(AudioEffects.fire, 0f, true, fireVolume, 1f);
    }
    
    public void PauseAudio()
    {
        // Pauses every AudioSource that listens to the global listener, not just this manager's
        // channels.
        AudioListener.pause = true;
    }
    public void UnpauseAudio()
    {
        AudioListener.pause = false;
    }
    public void SetGlobalVolume(float value)
    {
        // Sets the master volume for all audio; Unity uses values from 0 to 1.
        AudioListener.volume = value;
    }

    public AudioClip SelectAudio(AudioEffects audioClip)
    {
        AudioClip clip = null;
        
        // An unassigned clip field, or a value outside the enum, returns null.
        switch(audioClip)
        {
            case AudioEffects.menuMusic:
                clip = menuMusic;
                break;
            case AudioEffects.backgroundMusic:
                clip = backgroundMusic;
                break;
            case AudioEffects.fire:
                clip = fire;
                break;
            case AudioEffects.walk:
                clip = walk;
                break; 
            case AudioEffects.jump:
                clip = jump;
                break;
            case AudioEffects.land:
                clip = land;
                break;
            case AudioEffects.gunshot:
                clip = gunshot;
                break;
            case AudioEffects.fallingScream:
                clip = fallingScream;
                break;
            case AudioEffects.gogogo:
                clip = gogogo;
                break;
            case AudioEffects.hurryUp:
                clip = hurryUp;
                break;
            case AudioEffects.reloading:
                clip = reloading;
                break;
            case AudioEffects.heal:
                clip = heal;
                break;
            case AudioEffects.alarm:
                clip = alarm;
                break;
            case AudioEffects.crash:
                clip = crash;
                break;
            case AudioEffects.gameOver:
                clip = gameOver;
                break;
            case AudioEffects.wrong:
                clip = wrong;
                break;
            case AudioEffects.water:
                clip = water;
                break;
            case AudioEffects.scream:
                clip = scream;
                break;
            case AudioEffects.extinguishing:
                clip = extinguishing;
                break;
            case AudioEffects.kamikaze:
                clip = kamikaze;
                break;
            case AudioEffects.explosion1:
                clip = explosion1;
                break;
            case AudioEffects.explosion2:
                clip = explosion2;
                break;
            case AudioEffects.grenadeThrow:
                clip = grenadeThrow;
                break;
            case AudioEffects.loadingAmmo:
                clip = loadingAmmo;
                break;
            case AudioEffects.machineGun:
                clip = machineGun;
                break;

        }
        return clip;
    }
    public AudioClip SelectRandomDeathAudioClip()
    {
       
        int numberOfClips = deathClips.Length;
        
        // The integer Random.Range excludes its upper bound, so 3 clips give an index of 0, 1 or
        // 2. deathClips must hold at least one clip, since Range(0,0) returns 0.
        int indexSelectedClip = Random.Range(0, numberOfClips);

        return deathClips[indexSelectedClip];

    }
    
    public AudioClip menuMusic;
    public AudioClip backgroundMusic;

    public AudioClip fire;
    public AudioClip walk;
    public AudioClip jump;
    public AudioClip land;
    public AudioClip gunshot;
    public AudioClip fallingScream;
    public AudioClip gogogo;
    public AudioClip hurryUp;
    public AudioClip reloading;

    public AudioClip heal;
    public AudioClip alarm;
    public AudioClip crash;
    public AudioClip gameOver;
    public AudioClip wrong;
    public AudioClip water;
    public AudioClip scream;

    public AudioClip extinguishing;

    public AudioClip kamikaze;
    public AudioClip explosion1;
    public AudioClip explosion2;
    public AudioClip grenadeThrow;
    public AudioClip loadingAmmo;

    public AudioClip machineGun;
    public AudioClip[] deathClips;

}
