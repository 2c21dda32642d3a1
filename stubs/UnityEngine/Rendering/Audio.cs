// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixerGroup):
// no sound; a source counts as playing until its clip's length has passed (at its pitch) or Stop.
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip { get; set; }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        // Audio runs on real time, sped up or slowed down by pitch.
        public bool isPlaying
        {
            get { return playing && clip != null && (Time.unscaledTime - startTime) * Mathf.Abs(pitch) < clip.length; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
