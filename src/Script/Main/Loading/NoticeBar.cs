/*
 * Runs a one-line ticker. Run shows a message or appends it to the visible one. After a 2-second
 * hold, ChayChu slides the text left at 80 units per second until its end fits the bar, then hides
 * the bar 1000 Function.GetTimeLocal units later. All of this pauses while CallUI.UI("LoadingUI")
 * returns true.
 */
using DG.Tweening;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UIElements;

namespace Script.Main.Loading {
    public class NoticeBar : MonoBehaviour {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private RectTransform _rectTransform;
        private float _width;
        private float _time = 0;
        /// <summary>
        /// 0 while the text is still scrolling; otherwise the GetTimeLocal value after which the
        /// bar is cleared and hidden.
        /// </summary>
        private long _timeXoa;

        private void Awake()
        {
            Vector2 ok = gameObject.GetComponent<RectTransform>().sizeDelta;
            this._width = ok.x;
        }

        public void ClickHere()
        {
            text.text = "";
            gameObject.SetActive(false);
        }

        public void HoldHere()
        {
        }

        private float GetSize()
        {
            return this.text.preferredWidth;
        }

        public void Run(string msg)
        {
            // A message arriving while the bar is visible is appended after a comma unless it
            // equals the whole current text. Position and hold time stay as they are, and _timeXoa
            // is reset so scrolling resumes.
            if (gameObject.activeSelf)
            {
                if (!(text.text == msg))
                {
                    text.text += ", " + msg;
                }
                
                _timeXoa = 0;
                return;
            }

            _time = 2f;
            this.text.text = msg;
            this.gameObject.SetActive(true);
            Vector2 position = _rectTransform.anchoredPosition;
            position.x = 0f;
            _rectTransform.anchoredPosition = position;
            _timeXoa = 0;
        }

        void ChayChu()
        {
            if (this.GetSize() < this._width)
            {
                gameObject.SetActive(false);
            }

            Vector2 position = _rectTransform.anchoredPosition;
            float moveX = position.x - 80 * Time.deltaTime;
            // Scrolling ends once the text's right edge plus 2 lies inside the bar: with width 500
            // and text 800 wide, that happens when x reaches -302.
            if ((this.GetSize() + moveX + 2f) <= this._width && _timeXoa == 0)
            {
                _timeXoa = Function.GetTimeLocal() + 1000;
                return;
            }

            if (_timeXoa != 0 && _timeXoa < Function.GetTimeLocal())
            {
                text.text = "";
                gameObject.SetActive(false);
                return;
            }

            if (_timeXoa == 0)
            {
                position.x = moveX;
                _rectTransform.anchoredPosition = position;
                // Appended messages make the text grow; at 1000 characters it is dropped and the
                // bar hidden.
                if (text.text.Length >= 1000)
                {
                    text.text = "";
                    gameObject.SetActive(false);
                }
            }
        }

        void Update()
        {
            if (CallUI.UI("LoadingUI"))
            {
                return;
            }
            if (_time > 0f)
            {
                _time -= Time.deltaTime;
                return;
            }

            ChayChu();
        }
    }
}
