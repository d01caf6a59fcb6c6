/*
 * Runs the loading screen. Each time the object is enabled it shows a random sprite from
 * listBackground. Update animates a trailing ellipsis from accumulated Time.deltaTime. Callers
 * push the status line through UpdateText and progress through UpdateBar, which also writes a
 * whole-number percentage.
 */
using System;
using System.Collections.Generic;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.Loading {
    public class LoadingUI : MonoBehaviour {
        
        /// <summary>
        /// Must hold at least one sprite, since OnEnable indexes it with a random value drawn up to
        /// Count.
        /// </summary>
        [SerializeField] private List<Sprite> listBackground;
        [SerializeField] private Image background;
        [SerializeField] private TextMeshProUGUI _textLoading, _textTips, _textAwait;
        [SerializeField] private Scrollbar BarLoad;
        [NonSerialized] private string[] _tipsString = new[] {
            "Bạn không nên chơi game quá 180 phút một ngày.",
            "Trò chơi dành cho người trên 18 tuổi."
        };
        [NonSerialized] private float _time = 0f;
        [NonSerialized] private byte _index = 0;
        [NonSerialized] private float _timeTips = 0f;
        [SerializeField] private TextMeshProUGUI textBar;

        public void OnEnable() {
            Debug.Log("Bật lên");
            background.sprite = listBackground[Function.RandomInt(0, listBackground.Count)];
        }

        void Update()
        {
            _timeTips += Time.deltaTime;
            _time += Time.deltaTime;
            // Every half second the next of ".", "..", "..." is shown and _index wraps from 2 back
            // to 0, so the full cycle takes 1.5 seconds.
            if (_time >= 0.5)
            {
                _time = 0f;
                if (_index == 0)
                {
                    _textAwait.text = ".";
                }
                if (_index == 1)
                {
                    _textAwait.text = "..";
                }
                if (_index == 2)
                {
                    _textAwait.text = "...";
                }

                _index++;
                if (_index > 2)
                {
                    _index = 0;
                }
            }

            if (_timeTips >= 2f)
            {
                _timeTips = 0f;
            }
        }

        private void _UpdateTextTips()
        {
            if (this._tipsString.Length == 0)
            {
                return;
            }

            int index = Function.RandomInt(0, this._tipsString.Length);
            string value = this._tipsString[index];
            this._textTips.text = value;
        }

        public void UpdateText(string text)
        {
            this._textLoading.text = text;
        }

        /// <summary>
        /// Takes progress as a fraction; the label truncates rather than rounds, so 0.456 shows
        /// "45%" and 0.999 shows "99%".
        /// </summary>
        public void UpdateBar(float value)
        {
            BarLoad.size = value;
            textBar.text = ((int)(value * 100)).ToString()+ "%";
        }
    }
}
