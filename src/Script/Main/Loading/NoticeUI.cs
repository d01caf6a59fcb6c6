/*
 * Drives a modal notice dialog with two modes, chosen by _index. The first UpdateText overload
 * shows a message with a single close button that Enter also presses. The second shows two
 * labelled buttons whose callbacks run on click, or on non-mobile platforms after choosing one
 * with Left/Right and pressing Enter. The selection highlight is a child named "click" toggled by
 * Active, and _i holds the selected button.
 */
using Script.Evtavel;
using TMPro;
using UnityEngine;

namespace Script.Main.Loading {
    public class NoticeUI : MonoBehaviour {
        [SerializeField] private GameObject _ButtonNoticeUI;
        [SerializeField] private TextMeshProUGUI _TextNoticeUI;
        [SerializeField] private GameObject click, button1, button2;
        [SerializeField] private TextMeshProUGUI textButton1, textButton2;
        private System.Action _button1data, _button2data;

        /// <summary>
        /// Selected choice: 0 or 1, or -1 when nothing is selected, as on mobile.
        /// </summary>
        private sbyte _i = -1;

        public void Active(GameObject g, bool status = true) {
            GameObject willer = g.transform.Find("click").gameObject;
            if (willer)
            {
                willer.SetActive(status);
            }
        }

        /// <summary>
        /// Switches to single-button mode: both choice buttons are hidden and their callbacks
        /// cleared, so a later Enter cannot fire a stale action.
        /// </summary>
        public void UpdateText(string text, bool button = true)
        {
            _TextNoticeUI.text = text;
            _ButtonNoticeUI.SetActive(button);
           
            this.gameObject.SetActive(true);
            this.button1.SetActive(false);
            this.button2.SetActive(false);
            _button2data = null;
            _button1data = null;
            this._index = true;
            if (!CallUI.IsMobile())
            {
                this.click.SetActive(true);
            }
            else
            {
                this.click.SetActive(false);
            }
        }

        private bool _index = true;

        void Update()
        {
            if (this._index)
            {
                if (Key.Down("enter") && this._ButtonNoticeUI.activeSelf)
                {
                    this.ButtonClick();
                }
                return;
            }
            
            this.Call();
        }
        void Call()
        {
            if (Key.Down("right") || Key.Down("left"))
            {
                if (_i == 0)
                {
                    Active(button1, false);
                }

                if (_i == 1)
                {
                    Active(button2, false);
                }

                if (Key.Down("right"))
                {
                    _i++;
                }

                if (Key.Down("left"))
                {
                    _i--;
                }

                // Selection wraps: from 1, Right gives 0; from 0, Left gives 1; from -1, Right
                // selects 0 and Left selects 1.
                if (_i < 0)
                {
                    _i = 1;
                }

                if (_i > 1)
                {
                    _i = 0;
                }

                if (_i == 0)
                {
                    Active(button1);
                }

                if (_i == 1)
                {
                    Active(button2);
                }
            }

            if (Key.Down("enter"))
            {
                // With _i at -1, Enter does nothing here.
                if (_i == 0)
                {
                    this.ButtonClick1();
                }

                if (_i == 1)
                {
                    this.ButtonClick2();
                }
            }
        }

        public void UpdateText(string text, System.Action button1data, string namebtn1, System.Action button2data,
            string namebtn2)
        {
            this._index = false;
            this._ButtonNoticeUI.SetActive(false);
            _button1data = button1data;
            _button2data = button2data;
            if (namebtn1 == null)
            {
                namebtn1 = Msg.Sub("button_ok");
            }

            if (namebtn2 == null)
            {
                namebtn2 = Msg.Sub("button_no");
            }

            textButton1.text = namebtn1;
            textButton2.text = namebtn2;
            _TextNoticeUI.text = text;
            button1.SetActive(true);
            button2.SetActive(true);
            this.gameObject.SetActive(true);
            // Clears the highlights left from a previous selection before _i is reset.
            if (_i != -1)
            {
                Active(button1, false);
                Active(button2, false);
            }

            _i = -1;
            // Keyboard platforms start with the first button selected; on mobile nothing is
            // highlighted and the buttons are clicked directly.
            if (!CallUI.IsMobile())
            {
                _i = 0;
                Active(button1);
            }
        }

        /// <summary>
        /// Closes the dialog before invoking the callback, so a callback that opens a new notice is
        /// not hidden straight afterwards.
        /// </summary>
        public void ButtonClick1()
        {
            ButtonClick();
            _button1data?.Invoke();
        }

        public void ButtonClick2()
        {
            ButtonClick();
            _button2data?.Invoke();
        }

        /// <summary>
        /// Hides the dialog and passes "noticeUI" with false to CallUI.UI; both choice handlers go
        /// through here.
        /// </summary>
        public void ButtonClick()
        {
            this.gameObject.SetActive(false);
            CallUI.UI("noticeUI", false);
        }
    }
}
