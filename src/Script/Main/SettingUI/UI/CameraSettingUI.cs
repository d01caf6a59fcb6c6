/*
 * Camera and display tab. UpdateSizeFrom copies the saved cameraSize, graphicsLow, showping and
 * showfps values into the controls on Start and on every Open, and each Change method writes one
 * control back to Setting. The ping and FPS toggles are stored as 1 or 0 and followed by
 * Setting.UpdateEvent.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Script.Main.SettingUI.UI
{
    public class CameraSettingUI : SettingBase
    {
        [SerializeField] private Slider bar;
        [SerializeField] private CameraGame cameraGame;
        [SerializeField] private Toggle togCauhinhThap;
        [SerializeField] private Toggle toPing;
        [SerializeField] private Toggle toFPS;

        void Start()
        {
            UpdateSizeFrom();
        }

        public void ChangeFPS()
        {
            if (toFPS.isOn)
            {
                Setting.Int("showfps", 1);
            }
            else
            {
                Setting.Int("showfps", 0);
            }
            Setting.UpdateEvent();
        }

        public void ChangePing()
        {
            if (toPing.isOn)
            {
                Setting.Int("showping", 1);
            }
            else
            {
                Setting.Int("showping", 0);
            }

            Setting.UpdateEvent();
        }


        public void ChangeCauHinh()
        {
            if (togCauhinhThap.isOn)
            {
                Setting.Bool("graphicsLow", true);
                return;
            }

            Setting.Bool("graphicsLow", false);
        }

        void UpdateSizeFrom()
        {
            float getSavedCameraSize = Setting.Float("cameraSize");
            bar.value = getSavedCameraSize;
            togCauhinhThap.isOn = Setting.Bool("graphicsLow");
            // Any stored value other than 1 shows the toggle as off.
            toPing.isOn = Setting.Int("showping")==1;
            toFPS.isOn = Setting.Int("showfps")==1;
        }

        public override void Open()
        {
            base.Open();
            UpdateTitle("setting_camera");
            UpdateSizeFrom();
        }

        /// <summary>
        /// Saves the slider value as cameraSize and applies it to the camera, then has CullingMap
        /// recompute its size before it renders again.
        /// </summary>
        public void UpdateDateSize()
        {
            float sizeSet = bar.value;

            Setting.Float("cameraSize", sizeSet);
            cameraGame.UpdateSizeCamera(sizeSet);
            MapGame.CullingMap.Instance.UpdateSize();
            MapGame.CullingMap.Instance.UpdateRender();
        }
    }
}
