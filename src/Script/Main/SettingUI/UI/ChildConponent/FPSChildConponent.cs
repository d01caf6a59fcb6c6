/*
 * One preset button in the FPS tab: Create stores the frame rate and shows it as the label, and a
 * click hands that value to the parent FPS through UpdateNumber.
 */
using Script.Main;
using TMPro;
using UnityEngine;
namespace Script.Main.SettingUI.UI.ChildConponent
{
    public class FPSChildConponent : MonoBehaviour
    {
        [SerializeField] private GameObject active;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private FPS _fpsParent;
        /// <summary>
        /// Stays -1 until Create runs.
        /// </summary>
        private short _fps = -1;
        public void Active(bool b = true)
        {
            active.SetActive(b);
        }

        public short GetFPS()
        {
            return _fps;
        }

        public void Create(short t)
        {
            _fps = t;
            text.text = t.ToString();
        }

        public void ButtonClick()
        {
            _fpsParent.UpdateNumber(_fps);
        }
    }
}
