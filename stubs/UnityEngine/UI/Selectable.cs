// Stand-in for Unity UI's Selectable, ColorBlock, Button, Toggle, Slider and InputField (Unity engine is not on this machine).
// The controls store their values; nothing is drawn and no input reaches them except through the host or a test.
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            ColorTint
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Disabled
        }

        public bool interactable { get; set; } = true;

        public Transition transition { get; set; } = Transition.ColorTint;

        public Graphic targetGraphic { get; set; }

        // Unity's default colour block.
        public ColorBlock colors { get; set; } = new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
            disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };

        // Tints the graphics in Unity; nothing here calls it, as nothing is drawn.
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Listeners added at run time belong to this button only: they are kept outside its fields,
        // so a copy made by Instantiate starts with none, as in Unity.
        private static readonly ConditionalWeakTable<Button, ButtonClickedEvent> s_OnClick =
            new ConditionalWeakTable<Button, ButtonClickedEvent>();

        public ButtonClickedEvent onClick
        {
            get { return s_OnClick.GetValue(this, b => new ButtonClickedEvent()); }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
