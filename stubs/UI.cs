// Stand-in for Unity's UnityEngine.UI: Graphic, Text, Image, Selectable, Button, Slider, Dropdown and
// HorizontalLayoutGroup. They keep their state (in serialized fields) and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private int m_FontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>A click by the player: raises onClick if the button is active, enabled and interactable
        /// (an exception in a listener is logged, as Unity's event system does).</summary>
        public void Press()
        {
            if (!interactable || !IsActiveAndEnabled)
            {
                return;
            }
            try
            {
                m_OnClick.Invoke();
            }
            catch (Exception e)
            {
                Engine.LogException(e, this, "onClick");
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;

        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>0..1; setting a new value raises onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                // The range is fixed at 0..1 in this stub, with no minValue, maxValue or
                // wholeNumbers as Unity's Slider has.
                float v = Mathf.Clamp(value, 0f, 1f);
                if (v != m_Value)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private Text m_CaptionText;
        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField]
        private int m_Value;

        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Index of the chosen option (kept within the options); setting a new value shows that option
        /// in captionText and raises onValueChanged.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                // With no options this stub keeps the new value unclamped and still raises
                // onValueChanged, unlike Unity, which ignores the new value while playing when
                // there are no options.
                int v = m_Options.Count > 0 ? Mathf.Clamp(value, 0, m_Options.Count - 1) : value;
                if (v != m_Value)
                {
                    m_Value = v;
                    if (!(m_CaptionText is null) && v >= 0 && v < m_Options.Count)
                    {
                        m_CaptionText.text = m_Options[v].text;
                    }
                    m_OnValueChanged.Invoke(v);
                }
            }
        }

        /// <summary>Removes every option (value stays as it is).</summary>
        public void ClearOptions()
        {
            // Unity's ClearOptions also resets value to 0 and refreshes the caption, while this
            // stub leaves both as they are.
            m_Options.Clear();
        }
    }

    /// <summary>
    /// Children are not arranged in this stub, unlike Unity, which lays them out in a row.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }
}
