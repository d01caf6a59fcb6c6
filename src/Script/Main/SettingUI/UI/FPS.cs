/*
 * Frame-rate tab kept in sync through UpdateNumber. That method saves Fps, calls
 * Setting.UpdateWhenToGame, highlights the matching preset and copies the value into the label,
 * slider and input field. The preset buttons are clones of the template child, built once on the
 * first Open, and the slider, the input field and each preset all lead into UpdateNumber.
 */
using System;
using System.Collections.Generic;
using Script.Main.SettingUI.UI.ChildConponent;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.SettingUI.UI
{
    public class FPS : SettingBase
    {
        [SerializeField] private TextMeshProUGUI fpsNow;
        [SerializeField] private FPSChildConponent fpsChildConponent;
        [SerializeField] private Slider slider;
        [SerializeField] private TMP_InputField inputField;
        private List<FPSChildConponent> _list = new List<FPSChildConponent>();
        /// <summary>
        /// Guards InsertData so the presets are built only on the first Open.
        /// </summary>
        private bool _isInit = false;


        void ActiveOff()
        {
            foreach (FPSChildConponent i in _list)
            {
                i.Active(false);
            }
        }

        /// <summary>
        /// Lights the first preset equal to f; a value with no preset, such as 50, lights none.
        /// </summary>
        void Active(int f)
        {
            foreach (FPSChildConponent i in _list)
            {
                if (i.GetFPS() == f)
                {
                    i.Active();
                    break;
                }
            }
        }

        void InsertData()
        {
            //delete
            foreach (FPSChildConponent va in _list)
            {
                Destroy(va.gameObject);
            }

            _list.Clear();


            short[] list = new short[] { 30, 45, 60, 75, 120, 150, 240 };

            foreach (short va in list)
            {
                FPSChildConponent _child =
                    Instantiate(fpsChildConponent, fpsChildConponent.transform.parent);
                _child.Create(va);
                _list.Add(_child);
                _child.gameObject.SetActive(true);
            }
        }

        public override void Open()
        {
            if (!_isInit)
            {
                _isInit = true;
                InsertData();
            }

            base.Open();
            UpdateThemeFPS();
        }

        public void ChangeElementSlier()
        {
            // The cast truncates, so 59.7 becomes 59.
            int v = (int)slider.value;
            inputField.text = v.ToString();
            UpdateNumber(v);
            UpdateThemeFPS();
        }

        public void ChangeElementInput()
        {
            // Empty or non-numeric text makes Convert.ToInt32 throw FormatException.
            int v = Convert.ToInt32(inputField.text);

            slider.value = v;
            UpdateNumber(v);
            UpdateThemeFPS();
        }


        void UpdateThemeFPS()
        {
            UpdateTitle("setting_fps_title");
            fpsNow.text = Setting.Int("Fps").ToString();
        }

        public void UpdateNumber(int fpsValue)
        {
            // All highlights are cleared first so the previous preset does not stay lit.
            ActiveOff();
            Setting.Int("Fps", fpsValue);
            Setting.UpdateWhenToGame();
            Active(fpsValue);
            UpdateThemeFPS();
            slider.value = fpsValue;
            inputField.text = fpsValue.ToString();
        }
    }
}
