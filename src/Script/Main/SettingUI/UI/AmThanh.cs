/*
 * Audio tab that loads two slider values from Setting on Open and writes back whichever slider
 * changed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Script.Main.SettingUI.UI
{
    public class AmThanh : SettingBase
    {
        [SerializeField] private Slider MusicBackground;
        [SerializeField] private Slider Music;

        public override void Open()
        {
            base.Open();
            UpdateTitle("setting_music_title");
            MusicBackground.value = Setting.Float("MusicBackground");
            Music.value = Setting.Float("Music");
        }

        public void Change()
        {
            // The changed slider is found through the EventSystem selection, and its GameObject
            // name is used as the Setting key, so the sliders must be named MusicBackground and
            // Music.
            GameObject s = EventSystem.current.currentSelectedGameObject;
            Slider slder = s.GetComponent<Slider>();
            if (slder)
            {
                string tag = s.name;
                float value = slder.value;
                // Setting background music to zero or below also clears the cached music.
                if (tag == "MusicBackground" && value <= 0)
                {
                    Sound.DeleteCacheMusic();
                }

                Setting.Float(tag, value);
                Setting.UpdateWhenToGame();
                Sound.UpdateValueSound();
            }
        }
    }
}
