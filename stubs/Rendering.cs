// Stand-in for Unity's rendering and asset types: Sprite, Renderer, SpriteRenderer, ParticleSystem, CanvasGroup,
// AnimationClip and TextAsset. They keep their state and draw nothing.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>The sprite's area in its texture, in pixels.</summary>
        public Rect rect { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;

        /// <summary>True from Play until Stop.</summary>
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
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Seconds (set by the scene that makes the clip).</summary>
        public float length { get; set; }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text
        {
            get { return m_Text; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }
}
