using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.Screen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script
{
    /// <summary>
    /// Language picker: one button per entry of Cache.ListLanguages. The chosen code is stored in
    /// the "lang" setting, and its texts are fetched into Msg and kept on the device by version.
    /// </summary>
    public class LanguagesControllers : MonoBehaviour
    {
        public static LanguagesControllers Instance;

        /// <summary>
        /// Set by MainController while startup waits for a first choice. The choice then hands
        /// loading back to MainController instead of loading the texts here.
        /// </summary>
        [System.NonSerialized] public bool CallLoadBundles = false;

        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private ScrollRect content;
        [SerializeField] private MenuBoxChildrenUI demo;

        private List<MenuBoxChildrenUI> _list = new List<MenuBoxChildrenUI>();
        private sbyte _index = -1;

        /// <summary>
        /// Called by MainController in its Awake, since this panel starts hidden and its own Awake
        /// would not run.
        /// </summary>
        public void CreateWhenToGame()
        {
            Instance = this;
            demo.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The saved copy of the texts is named after the language code.
        /// </summary>
        private static string NameFile(string lang)
        {
            return "lang_" + lang + ".json";
        }

        /// <summary>
        /// The stored language, or the first of the list when none is stored or the stored one is
        /// no longer offered; that fallback is written back so FontMain finds it too.
        /// </summary>
        private LanguagesClass GetLanguage()
        {
            string lang = Setting.String("lang");
            LanguagesClass val = Cache.ListLanguages.Find(e => e.lang == lang);
            if (val == null && Cache.ListLanguages.Count >= 1)
            {
                val = Cache.ListLanguages[0];
                Setting.String("lang", val.lang);
            }

            return val;
        }

        /// <summary>
        /// Only one language is kept on the device, so "langVersion" always belongs to the file that
        /// is there.
        /// </summary>
        private static void DeleteOtherFile(string lang)
        {
            foreach (LanguagesClass val in Cache.ListLanguages)
            {
                if (val.lang == lang) continue;
                string path = Path.Combine(Application.persistentDataPath, NameFile(val.lang));
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Fills Msg with the texts of the stored language. The saved copy is read while its version
        /// equals the list's; otherwise Home + "lang/{code}.json" is fetched and saved. The file is
        /// a JSON array of key-to-text objects, later keys winning. False when nothing could be
        /// read.
        /// </summary>
        public async Task<bool> LoadLanguages()
        {
            LanguagesClass val = GetLanguage();
            if (val == null)
            {
                return false;
            }

            string nameFile = NameFile(val.lang);
            string path = Path.Combine(Application.persistentDataPath, nameFile);
            string str = null;
            if (File.Exists(path) && Setting.Int("langVersion") == val.version)
            {
                str = File.ReadAllText(path);
            }

            if (str == null)
            {
                str = await Evtavel.Evtavel.GetHttpAndSave(Cache.Home + "lang/" + val.lang + ".json", nameFile);
                if (str == null)
                {
                    return false;
                }

                Setting.Int("langVersion", val.version);
                DeleteOtherFile(val.lang);
            }

            List<JObject> list;
            try
            {
                JToken data = JToken.Parse(str);
                // A single object is taken as a list of one.
                list = data is JArray arr ? arr.ToObject<List<JObject>>() : new List<JObject> { (JObject)data };
            }
            catch (JsonException)
            {
                // A damaged copy is dropped so the next try fetches it again.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                return false;
            }

            Msg.UpdateLanguges(list);
            Cache.Language = val.lang;
            return true;
        }

        /// <summary>
        /// Rebuilds the buttons from Cache.ListLanguages and marks the stored language.
        /// </summary>
        public void CallUpdateListLanguages()
        {
            foreach (var item in _list)
            {
                Destroy(item.gameObject);
            }

            _list.Clear();
            _index = -1;
            string lang = Setting.String("lang");
            foreach (LanguagesClass val in Cache.ListLanguages)
            {
                string code = val.lang;
                MenuBoxChildrenUI clone = Instantiate(demo, content.content);
                clone.gameObject.SetActive(true);
                clone.UpdateChild(val.name, () => { Choose(code); });
                clone.Active(code == lang);
                if (code == lang)
                {
                    _index = (sbyte)_list.Count;
                }

                _list.Add(clone);
            }
        }

        private void OnEnable()
        {
            // The title follows the texts loaded last.
            if (title)
            {
                title.text = Msg.Sub("Languages");
            }
        }

        /// <summary>
        /// While startup waits for a first choice the panel stays open.
        /// </summary>
        public void Close()
        {
            if (CallLoadBundles)
            {
                return;
            }

            gameObject.SetActive(false);
        }

        private async void Choose(string lang)
        {
            Setting.String("lang", lang);
            if (CallLoadBundles)
            {
                CallLoadBundles = false;
                gameObject.SetActive(false);
                // MainController loads the texts itself as its next step.
                MainController.Instance.CallLoadBundlesFromLanguages();
                return;
            }

            CallUI.Wait();
            if (!await LoadLanguages())
            {
                CallUI.Notice("dont read languages, please check your network", true);
                return;
            }

            CallUI.CloseNotice();
            gameObject.SetActive(false);
            FontMain.Instance.UpdateFontForAssets();
            // The login screen is already open when its menu offers this panel, so its texts are
            // swapped here; other panels swap theirs when opened.
            GameObject login = CallUI.FindObjectByName("loginUI");
            if (login && login.activeSelf)
            {
                Msg.SubAll(login);
            }
        }

        private void Update()
        {
            if (_list.Count <= 0)
            {
                return;
            }

            if (Key.Down("up") || Key.Down("down"))
            {
                if (_index >= 0 && _index < _list.Count)
                {
                    _list[_index].Active(false);
                }

                if (Key.Down("up"))
                {
                    _index--;
                }

                if (Key.Down("down"))
                {
                    _index++;
                }

                // Wraps at both ends.
                if (_index < 0)
                {
                    _index = (sbyte)(_list.Count - 1);
                }

                if (_index >= _list.Count)
                {
                    _index = 0;
                }

                _list[_index].Active(true);
                View.Move(_list[_index].gameObject, content);
            }

            if (Key.Down("enter") && _index >= 0 && _index < _list.Count)
            {
                _list[_index].ClickBtnChildMenu();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }
}
