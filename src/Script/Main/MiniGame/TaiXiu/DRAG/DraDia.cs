/*
 * Runs a draggable cover panel with a countdown. Update lowers _time once per accumulated second,
 * and when it reaches 5 or less it closes the panel and calls Insert on
 * TaiXiuGameControllers.Static. The countdown starts from the value given to UpdateTimeDia;
 * OpenDia resets the position and the second timer but not _time. Dragging the panel past ±120 in
 * x or ±100 in y also closes it and calls Insert.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Script.Main.MiniGame.TaiXiu.DRAG
{
    public class DraDia : MonoBehaviour
    {
        private int _time = 30;
        [SerializeField]private GameObject parent;
        [SerializeField]private TextMeshProUGUI _timeText;
        [SerializeField]private RectTransform _rectTransform;
        private Vector2 originalLocalPointerPosition;
        private Vector2 originalPanelPosition;
        private float _timeUpdate = 0;
        
        
        
        void Update()
        {
            if (_time <= 5)
            {
                // CloseDia deactivates this object, which stops Update, so Insert runs only once
                // from here.
                CloseDia();
                TaiXiuGameControllers.Static.Insert();
            }
            _timeUpdate += Time.deltaTime;
            if (_timeUpdate >= 1)
            {
                _timeUpdate = 0;
                _time--;
                _timeText.text = _time.ToString();
            }
        }

        public void OpenDia(int ti = 0)
        {
            TaiXiuGameControllers.Static.HideAllKetQua();
            _rectTransform.anchoredPosition = new Vector2(0, -3);
            gameObject.SetActive(true);
            _timeUpdate = 0;
            
            TaiXiuGameControllers.Static.SetDice();
        }

        public void UpdateTimeDia(int t)
        {
            _time = t;
            _timeText.text = _time.ToString();
        }
        
        public void CloseDia()
        {
            gameObject.SetActive(false);
            TaiXiuGameControllers.Static.ShowKetQua();
        }


        private void Awake()
        {
            // Awake replaces both inspector values with this object's own RectTransform and its
            // parent.
            _rectTransform = GetComponent<RectTransform>();
            parent = gameObject.transform.parent.gameObject;
        }

        public void OnPointerDown(BaseEventData data)
        {
            PointerEventData eventData=(PointerEventData)data;
            originalPanelPosition = _rectTransform.anchoredPosition;
            // Records the press point in the parent's local space, so OnDrag moves the panel by
            // the pointer's offset instead of snapping its pivot to the pointer.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out originalLocalPointerPosition);
        }

        public void OnDrag(BaseEventData data)
        {
            PointerEventData eventData=(PointerEventData)data;

            if (_rectTransform == null || parent == null) return;

            Vector2 localPointerPosition;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform.parent as RectTransform,
                    eventData.position, eventData.pressEventCamera, out localPointerPosition))
            {
                bool active = true;
                // The limit test uses the position from before this event's move. The panel can
                // pass the limit by one step, and the next drag event then closes it.
                if (_rectTransform.anchoredPosition.x > 120)
                {
                    active = false;
                }
                if (_rectTransform.anchoredPosition.x < -120)
                {
                    active = false;
                }
                if (_rectTransform.anchoredPosition.y > 100)
                {
                    active = false;
                }
                if (_rectTransform.anchoredPosition.y < -100)
                {
                    active = false;
                }

                if (active)
                {
                    Vector2 offsetToOriginal = localPointerPosition - originalLocalPointerPosition;

                    _rectTransform.anchoredPosition = originalPanelPosition + offsetToOriginal;
                }
                else
                {
                    CloseDia();
                    TaiXiuGameControllers.Static.Insert();
                }
                
            }
            
        }

        public void OnPointerUp(BaseEventData data)
        {
        }
        
        
        
        
    }
}
