// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (the current one and its selected object),
// event data, EventTrigger and the pointer handler interfaces. No input is read and no raycasts are made:
// the host and the tests call the handlers themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();
        [NonSerialized] private GameObject _selected;

        // As in Unity, the first enabled EventSystem is the current one.
        public static EventSystem current
        {
            get { Systems.RemoveAll(s => s == null); return Systems.FirstOrDefault(); }
            set { if (Systems.Remove(value)) Systems.Insert(0, value); }
        }

        public bool sendNavigationEvents { get; set; } = true;
        public GameObject currentSelectedGameObject => _selected;
        public void SetSelectedGameObject(GameObject selected) => _selected = selected;

        private void OnEnable() { if (!Systems.Contains(this)) Systems.Add(this); }
        private void OnDisable() => Systems.Remove(this);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        // No raycaster here, so there is no camera: screen points are used as in a Screen Space - Overlay canvas.
        public Camera pressEventCamera => null;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
        Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        // Saved with the object: Instantiate copies the entries, with their persistent calls re-pointed at the copy.
        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        private void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(data);
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
    }
}
