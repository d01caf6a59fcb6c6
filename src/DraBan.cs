/*
 * Lets a UI panel be dragged with the pointer. Awake wires Drag and PointerDown through an
 * EventTrigger. OnPointerDown records the panel's anchored position and the pointer position in
 * the parent's local space. OnDrag then moves the panel by the pointer's offset from that recorded
 * point, so the panel keeps its grip instead of snapping to the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraBan : MonoBehaviour
{
    private RectTransform rectTransform;
    [SerializeField] private Canvas canvas;

    private Vector2 originalLocalPointerPosition;
    private Vector2 originalPanelPosition;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Replaces any Inspector-assigned canvas with the nearest parent Canvas; OnDrag does
        // nothing when none is found.
        canvas = GetComponentInParent<Canvas>();

        // Entries are added only when no EventTrigger exists, so an existing trigger must already
        // route to these methods.
        if (gameObject.GetComponent<EventTrigger>() == null)
        {
            EventTrigger eventTrigger = gameObject.AddComponent<EventTrigger>();
            var entryDrag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            entryDrag.callback.AddListener((data) => { OnDrag(data); });
            eventTrigger.triggers.Add(entryDrag);
            var entryPointerDown = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            entryPointerDown.callback.AddListener((data) => { OnPointerDown(data); });
            eventTrigger.triggers.Add(entryPointerDown);
        }
    }

    public void OnPointerDown(BaseEventData data)
    {
        PointerEventData pointerData = (PointerEventData)data;
        originalPanelPosition = rectTransform.anchoredPosition;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent as RectTransform, pointerData.position, pointerData.pressEventCamera, out originalLocalPointerPosition);
    }

    public void OnDrag(BaseEventData data)
    {
        PointerEventData pointerData = (PointerEventData)data;
        if (rectTransform == null || canvas == null)
            return;

        Vector2 localPointerPosition;

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                rectTransform.parent as RectTransform, pointerData.position, pointerData.pressEventCamera, out localPointerPosition))
        {
            // Example: pressed at (100, 50) and now at (130, 40) gives (30, -10), which is added
            // to the position saved on press.
            Vector2 offsetToOriginal = localPointerPosition - originalLocalPointerPosition;

            rectTransform.anchoredPosition = originalPanelPosition + offsetToOriginal;
        }
    }

    public void OnPointerUp(BaseEventData data)
    {
    }
}
