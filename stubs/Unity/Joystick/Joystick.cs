// Small working replacement of the outside Joystick base class that FixedJoystick, DynamicJoystick and FloatingJoystick
// in src/ extend: a pointer dragged from the background's centre gives Horizontal/Vertical in -1..1, with a dead zone.
// Written from what those subclasses and InputGameEventKey call; the canvas is taken as screen space (1 unit = 1 pixel).
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] private float handleRange = 1;
    [SerializeField] private float deadZone = 0;
    [SerializeField] protected RectTransform background = null;
    [SerializeField] private RectTransform handle = null;

    private RectTransform baseRect;
    private Vector2 input = Vector2.zero;

    public float Horizontal => input.x;
    public float Vertical => input.y;
    public Vector2 Direction => new Vector2(Horizontal, Vertical);

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>() ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
        if (handle != null) handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 centre = background.position;
        Vector2 radius = background.sizeDelta / 2;
        input = (eventData.position - centre) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        if (handle != null) handle.anchoredPosition = input * radius * handleRange;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > deadZone)
        {
            if (magnitude > 1) input = normalised;
        }
        else
            input = Vector2.zero;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        if (handle != null) handle.anchoredPosition = Vector2.zero;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition - (Vector2)baseRect.position;
    }
}
