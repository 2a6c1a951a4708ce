using UnityEngine;

/// <summary>
/// Groups three AudioManager channels so callers pick one by role.
/// </summary>
public class AudioSelector : MonoBehaviour
{
    public AudioManager AudioManagerChannel1; // If, and only if, it needs to interrupt the sound you are playing and play another, it is recommend to use Channel 1.
    public AudioManager AudioManagerChannel2; // Recommend to Handle de VFX AudioSources.
    public AudioManager AudioManagerChannel3; // One Shot Channel.
}
