/*
 * On spawn, plays a clip from GeneralAudioManager's random death-sound selection through the
 * assigned AudioSource at a fixed 0.2 volume.
 */
using UnityEngine;

public class SplashKill : MonoBehaviour
{
    public AudioSource AudioSource;
    private float volume = 0.2f;

    // Plays a random death sound when spawned.
    void Start()
    {
        AudioClip clip = GeneralAudioManager.Instance.SelectRandomDeathAudioClip();
        AudioSource.clip = clip;
        AudioSource.volume = volume;
        AudioSource.Play();
    }
}
