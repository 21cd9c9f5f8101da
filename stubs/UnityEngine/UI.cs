// Stand-in for Unity's uGUI package (UnityEngine.UI, UnityEngine.EventSystems): components that hold
// what the scripts set, with the events the scripts listen to. No layout and no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public bool resizeTextForBestFit;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor;
        public float fadeDuration;
    }

    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic;
        public ColorBlock colors;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.toggles.Remove(this); m_Group = value; value?.toggles.Add(this); }
        }

        /// <summary>
        /// A change fires onValueChanged. In a group that may not be all off, turning one on turns the
        /// others off, and the last one on stays on.
        /// </summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.toggles.Exists(t => t != this && t.m_IsOn)) return;
                m_IsOn = value;
                if (value && m_Group != null)
                    foreach (var other in m_Group.toggles.ToArray())
                        if (other != this) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// This stub only writes the field and skips the group, so other toggles stay as they are;
        /// in Unity this still applies the group rules, just without callbacks.
        /// </summary>
        public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] private float m_Value;
        public float minValue = 0f, maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";
        /// <summary>
        /// Setting text in this stub raises no event. Unity's InputField fires onValueChanged when
        /// its text changes.
        /// </summary>
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] private int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                // This stub stores any int and never touches captionText. Unity's Dropdown clamps
                // the value to the option range and refreshes the shown caption.
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }

    public class Shadow : Behaviour
    {
        public Color effectColor;
        public Vector2 effectDistance;
    }

    public class ContentSizeFitter : Behaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : Behaviour
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public Vector2 cellSize, spacing;
        public Corner startCorner;
        public TextAnchor childAlignment;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
