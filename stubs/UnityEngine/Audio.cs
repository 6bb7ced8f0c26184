// Stand-in for the Unity engine's audio (AudioSource, AudioClip): no sound is made. A source keeps
// its clip, volume, loop and pitch, tells the host what it played, and is playing for the clip's
// placeholder length.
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

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        private float m_endTime = -1f;

        public bool isPlaying { get { return m_endTime >= 0 && (loop || Time.unscaledTime < m_endTime); } }

        public void Play()
        {
            if (clip == null) return;
            m_endTime = Time.unscaledTime + clip.length;
            Engine.soundPlayed(this, clip);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null) return;
            Engine.soundPlayed(this, oneShot);
        }

        public void Stop() { m_endTime = -1f; }
    }
}
