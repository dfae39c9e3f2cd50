// Stand-in for Unity's audio: AudioClip, AudioSource and AudioListener. They keep their state and play nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private bool m_Mute;
        [SerializeField]
        private float m_Volume = 1f;

        bool playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        /// <summary>True from Play until Stop (clips have no length here).</summary>
        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>Plays the clip over whatever plays (nothing to hear here).</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public static class AudioListener
    {
        /// <summary>Master volume (1 after Engine.Reset).</summary>
        public static float volume { get; set; } = 1f;
    }
}
