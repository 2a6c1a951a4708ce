using System;
using UnityEngine;

/// <summary>
/// Wraps a single AudioSource; every Play variant reuses it, so only one clip sounds at a time
/// except through PlayOneShot.
/// </summary>
public class AudioManager: MonoBehaviour
{
    // General public request for this AudioSource, if we need to stop the clip until its end
    public AudioSource audioSource;
    /// <summary>
    /// Time.time of the last start made by PlayOneEveryTime; starts at 0, so the first call needs
    /// Time.time above playDelay.
    /// </summary>
    private float _playTime;
    // Will play the sound, interrupting whatever this source is currently playing
    public void Play(GeneralAudioManager.AudioEffects clipEnum ,float delay = 0f, bool isLoop = false , float volume = 1f, float pitch = 1f)
    {    
        audioSource.clip = GeneralAudioManager.Instance.SelectAudio(clipEnum);
        audioSource.loop = isLoop; // Attribute used to set wether the audio should loop or not.
        audioSource.volume = volume; // Attribute used to set the audio source volume.
        audioSource.pitch = pitch; // Attribute used to set the audio pitch.
        // A delay of zero or less plays at once.
        if(delay > 0f) // If there is a delay, only plays the sound after the delayed time passes.
        {
            audioSource.PlayDelayed(delay);
            return;
        }
        audioSource.Play();
    }
    // Will play once if any other sound isn't played at the moment
    // When the sound ends, any other could play again
    public void PlayOneAtATime(GeneralAudioManager.AudioEffects clipEnum ,float delay = 0f, bool isLoop = false , float volume = 1f, float pitch = 1f)
    {    
        // Calls while the source is busy are dropped; a looping clip blocks this forever until
        // Stop is called.
        if(audioSource.isPlaying == false)
        {
            audioSource.clip = GeneralAudioManager.Instance.SelectAudio(clipEnum);
            audioSource.loop = isLoop;
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            if(delay > 0f)
            {
                audioSource.PlayDelayed(delay);
                return;
            }
            audioSource.Play();
        }
    }
    //checks whether the last time it plays is more than playDelay before playing it again
    public void PlayOneEveryTime(GeneralAudioManager.AudioEffects clipEnum ,float delay = 0f, bool isLoop = false , float volume = 1f, float pitch = 1f, float playDelay = 0f)
    {    
        // Both the source must be idle and playDelay seconds must have passed, e.g. playDelay 2
        // and last play at 5 allow a new play only after 7.
        if(audioSource.isPlaying == false && Time.time - _playTime > playDelay)
        {
            _playTime = Time.time;
            audioSource.clip = GeneralAudioManager.Instance.SelectAudio(clipEnum);
            audioSource.loop = isLoop;
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            if(delay > 0f)
            {
                audioSource.PlayDelayed(delay);
                return;
            }
            audioSource.Play();
        }
    }
    // Will just play the sound without disrespect
    public void PlayOneShot(GeneralAudioManager.AudioEffects clipEnum, float volume = 1f, float pitch = 1f)
    {  
        // Volume and pitch are set on the shared source, so they also change any clip already
        // playing on it.
        audioSource.volume = volume;
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(GeneralAudioManager.Instance.SelectAudio(clipEnum));
    }
    // To stop the sound.
    public void Stop()
    {
        audioSource.Stop();
    }
}
