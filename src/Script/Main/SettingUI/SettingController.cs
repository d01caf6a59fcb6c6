/*
 * Shows the settings panel and one named tab inside it. Both Open overloads refresh the save
 * button label, hide every child of settingList, register the panel with CallUI under "settingUI"
 * and activate it. They then find the child whose name matches nameUI and call its SettingBase
 * Open, and the second overload passes the JArray on. A name with no matching child, or a child
 * without SettingBase, leaves the panel open with every tab hidden.
 */
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Script.Main.SettingUI
{
    public class SettingController : MonoBehaviour
    {
        [SerializeField] private GameObject settingList;
        [SerializeField] private TextMeshProUGUI buttonSave;
       
        string _language = "";
        void UpdateLanguage()
        {
            if (_language == "" || _language != Cache.Language)
            {
                buttonSave.text = Msg.Sub("setting_save");
            }
        }

        /// <summary>
        /// Hides every tab, so only the one Open looks up afterwards is shown.
        /// </summary>
        void CloseAll()
        {
            foreach (Transform va in settingList.transform)
            {
                va.gameObject.SetActive(false);
            }
        }

        public void Open(string nameUI)
        {
            UpdateLanguage();
            CloseAll();
            CallUI.UI("settingUI", true);
            gameObject.SetActive(true);
            Transform t = settingList.transform.Find(nameUI);
            if (t)
            {
                SettingBase ctab = t.gameObject.GetComponent<SettingBase>();
                if (ctab)
                {
                    ctab.Open();
                }
            }
        }

        public void Open(string nameUI, JArray info)
        {
            UpdateLanguage();
            CloseAll();
            CallUI.UI("settingUI", true);
            gameObject.SetActive(true);
            Transform t = settingList.transform.Find(nameUI);
            if (t)
            {
                SettingBase  ctab = t.gameObject.GetComponent<SettingBase>();
                if (ctab)
                {
                    ctab.Open(info);
                }
            }
        }

        public void Close()
        {
            CallUI.UI("settingUI", false);
            gameObject.SetActive(false);
        }
    }
}
