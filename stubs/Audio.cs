// Stand-in for Unity's audio: clips, sources and the listener. No sound is made; the play state is kept.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        private bool _playing;
        private float _position;

        /// <summary>Host's view: the last clip given to PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        // Playing until the clip's length has passed, unless it loops; held while AudioListener.pause.
        public bool isPlaying => _playing && _position >= 0f;
        public float time => Mathf.Max(0f, _position);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            _playing = true;
            _position = -delay;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => lastOneShot = oneShot;

        public void Stop() => _playing = false;

        internal static void Tick(double unscaledDelta)
        {
            if (AudioListener.pause) return;
            foreach (var source in Engine.Live<AudioSource>().Where(s => s._playing))
            {
                source._position += (float)unscaledDelta * source.pitch;
                if (!source.loop && source._position >= source.clip.length) source._playing = false;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
