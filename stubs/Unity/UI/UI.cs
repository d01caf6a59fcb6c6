// Stand-in for UnityEngine.UI (Graphic, Image, Selectable, Button, Toggle, Slider, Scrollbar, ScrollRect, ContentSizeFitter,
// SpriteState): components holding the values the scripts set and read; nothing is drawn and no layout is computed.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        // Unset, it is the Graphic on the same object, as the editor wires it when the component is added.
        public Graphic targetGraphic
        {
            get => m_TargetGraphic != null ? m_TargetGraphic : (m_TargetGraphic = GetComponent<Graphic>());
            set => m_TargetGraphic = value;
        }

        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        // Saved with the object: Instantiate gives a copy its own event, with the persistent calls re-pointed.
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        private bool _isOn;
        public bool isOn { get => _isOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            _isOn = value;
            if (notify) onValueChanged.Invoke(value);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // The range is set in the editor, which is not here, so the value is held as set, not clamped.
        private float _value;
        public float value { get => _value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            if (_value == input) return;
            _value = input;
            if (notify) onValueChanged.Invoke(input);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [NonSerialized] private ScrollEvent _onValueChanged;
        public ScrollEvent onValueChanged { get => _onValueChanged ??= new ScrollEvent(); set => _onValueChanged = value; }

        private float _value, _size = 0.2f;
        public float size { get => _size; set => _size = Mathf.Clamp01(value); }
        public float value { get => _value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            input = Mathf.Clamp01(input);
            if (_value == input) return;
            _value = input;
            if (notify) onValueChanged.Invoke(input);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        // Held as set; a new list shows its top.
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    // Holds the grid settings; cells are not laid out here.
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public RectOffset padding { get; set; } = new RectOffset();
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        // The only preferred size known here is a text's (approximate); other content leaves the size alone.
        public void SetLayoutVertical()
        {
            var text = GetComponent<TMPro.TMP_Text>();
            if (verticalFit == FitMode.PreferredSize && text != null)
                ((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, text.preferredHeight);
        }
    }
}
