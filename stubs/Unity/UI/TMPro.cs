// Stand-in for TextMesh Pro (TMPro): text components, an input field and a dropdown holding what the scripts set; nothing is drawn.
// Preferred sizes are estimated from the character count and font size, not measured from a font.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4 }

    public enum TextAlignmentOptions { TopLeft = 257, Midline = 4098 }

    public class TMP_FontAsset : UnityEngine.Object { }

    public abstract class TMP_Text : MaskableGraphic
    {
        private string _text = "";
        public virtual string text { get => _text; set => _text = value ?? ""; }
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        public float preferredWidth => GetPreferredValues(_text).x;
        public float preferredHeight => Measure(_text, rectTransform != null ? rectTransform.rect.width : 0f).y;

        public Vector2 GetPreferredValues() => GetPreferredValues(_text);
        public Vector2 GetPreferredValues(string value) => Measure(value, 0f);

        private static readonly Regex Tags = new Regex("<[^>]*>");

        // About half the font size per character and 1.2 font sizes per line; lines wrap at wrapWidth when it is positive.
        private Vector2 Measure(string value, float wrapWidth)
        {
            float charWidth = fontSize * 0.5f, width = 0f;
            int lines = 0;
            foreach (var line in Tags.Replace((value ?? "").Replace("<br>", "\n"), "").Split('\n'))
            {
                float w = line.Length * charWidth;
                width = Mathf.Max(width, w);
                lines += wrapWidth > 0f && w > wrapWidth ? Mathf.CeilToInt(w / wrapWidth) : 1;
            }
            return new Vector2(wrapWidth > 0f ? Mathf.Min(width, wrapWidth) : width, lines * fontSize * 1.2f);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        // Each copy gets its own event (Instantiate would otherwise share the object).
        [NonSerialized] private OnChangeEvent _onValueChanged;
        public OnChangeEvent onValueChanged { get => _onValueChanged ??= new OnChangeEvent(); set => _onValueChanged = value; }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [NonSerialized] private SubmitEvent _onEndEdit;
        public SubmitEvent onEndEdit { get => _onEndEdit ??= new SubmitEvent(); set => _onEndEdit = value; }

        private string _text = "";
        public string text { get => _text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);

        private void SetText(string input, bool notify)
        {
            input ??= "";
            if (_text == input) return;
            _text = input;
            if (notify) onValueChanged.Invoke(input);
        }

        [NonSerialized] private bool _focused;
        public bool isFocused => _focused;
        public override void Select() { base.Select(); ActivateInputField(); }
        public void ActivateInputField() => _focused = true;
        public void DeactivateInputField(bool clearSelection = false) => _focused = false;
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // The options are set in the editor, which is not here, so the index is held as set.
        private int _value;
        public int value { get => _value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);

        private void Set(int input, bool notify)
        {
            if (_value == input) return;
            _value = input;
            if (notify) onValueChanged.Invoke(input);
        }
    }
}
