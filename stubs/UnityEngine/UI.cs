// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Text, Image, Selectable, Button, Slider, InputField.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        private string mText = "";
        public string text { get => mText; set => mText = value ?? ""; }
    }

    public class Image : Graphic
    {
        private float mFill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => mFill; set => mFill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        private float mValue;
        /// <summary>
        /// Changing minValue or maxValue leaves value as it was in this stub, unlike Unity, which
        /// clamps the current value into the new range.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public SliderEvent onValueChanged { get; set; } = new();

        public float value
        {
            get => mValue;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == mValue) return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    // Setting text also sets the shown Text: the child named "Text", else the first Text below.
    public class InputField : Selectable
    {
        private string mText = "";
        private Text mTextComponent;

        public Text textComponent
        {
            get => mTextComponent ? mTextComponent
                : transform.Find("Text")?.GetComponent<Text>() ?? GetComponentsInChildren<Text>(true).FirstOrDefault();
            set => mTextComponent = value;
        }

        public string text
        {
            get => mText;
            set
            {
                mText = value ?? "";
                var shown = textComponent;
                if (shown) shown.text = mText;
            }
        }
    }
}
