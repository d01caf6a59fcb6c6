/*
 * Base for setting panels; every Open overload only activates the GameObject and ignores its
 * argument.
 */
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Script.Main.SettingUI
{
    public abstract class SettingBase : MonoBehaviour
    {
        [SerializeField] protected TextMeshProUGUI Title;

        public virtual void Open() => gameObject.SetActive(true);

        public virtual void Open(string title) => gameObject.SetActive(true);

        public virtual void Open(JArray t) => gameObject.SetActive(true);

        /// <summary>
        /// Title must be assigned in the inspector; the text shown is Msg.Sub's result, not the raw
        /// argument.
        /// </summary>
        protected void UpdateTitle(string title) => Title.text = Msg.Sub(title);
    }
}
