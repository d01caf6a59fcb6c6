/*
 * Runs the login screen. Start fills the username and password fields from PlayerPrefs, applies
 * translated texts, starts background music and shows the client version. ClickLogin saves the
 * typed credentials to PlayerPrefs, joins username, password and Application.version with "|",
 * passes that through Encode.AesEncode and sends it with the device info as JSON on channel "-1".
 * The menu and support buttons build lists of [label, Action] pairs for CallUI.OpenMenu. Update
 * adds keyboard navigation over the two fields and three buttons, tracked in _clickInput, while no
 * registration, menu or notice window is open.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Script.Main.Guest
{
    public class MainLoginController : MonoBehaviour
    {
        [SerializeField] private TMP_InputField inputUsername;
        [SerializeField] private TMP_InputField inputPassword;
        [SerializeField] private GameObject btnLogin;
        [SerializeField] private GameObject btnMenu;
        [SerializeField] private GameObject btnMenu2;

        [SerializeField] private TextMeshProUGUI version;

        /// <summary>
        /// Keyboard focus: 0 is the username field, 1 the password field, 2 the login button, 3
        /// btnMenu and 4 btnMenu2; it starts on the username field.
        /// </summary>
        [System.NonSerialized] private sbyte _clickInput = 0;

        void Start()
        {
            this.RunUI();
            version.text = "client ver. " + Application.version;
        }

        /// <summary>
        /// Language last applied; it stays empty until UpdateLanguages first runs, which forces the
        /// first translation.
        /// </summary>
        private string _lang = "";

        /// <summary>
        /// Runs Msg.SubAll over this object only when Cache.Language differs from the language last
        /// applied.
        /// </summary>
        void UpdateLanguages()
        {
            if (_lang == "" || Cache.Language != _lang)
            {
                Msg.SubAll(this.gameObject);
                _lang = Cache.Language;
            }
        }

        void OpenURL(string url)
        {
            Application.OpenURL(url);
        }


        /// <summary>
        /// PlayerPrefs.DeleteAll wipes every key, so the saved credentials are read first and
        /// written back afterwards, and all other stored settings are lost. A missing key reads as
        /// an empty string and is written back as such.
        /// </summary>
        void DeleteDataConfigPlayers()
        {
            string username = PlayerPrefs.GetString("username");
            string password = PlayerPrefs.GetString("password");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("username", username);
            PlayerPrefs.SetString("password", password);
        }

        /// <summary>
        /// Everything runs inside the confirmation callback, so nothing is deleted unless the user
        /// confirms. The order is: preferences except credentials, then the cache folders, then the
        /// Evtavel cache, then a success notice, and finally the application quits.
        /// </summary>
        void XoaDuLieu()
        {
            CallUI.Notice(Msg.Sub("login_delete_warning"), () =>
            {
                this.DeleteDataConfigPlayers();
                Cache.DeleteAllFolder();
                Evtavel.Evtavel.DeleteCache();
                CallUI.Notice(Msg.Sub("delete_success"), true);
                Application.Quit();
            });
        }

        public void ButtonOutGame()
        {
            // The application quits only from the confirmation callback.
            CallUI.Notice(Msg.Sub("out_game_corm"), () => { Application.Quit(); });
        }

        public void CallXoaDuLieu()
        {
            this.XoaDuLieu();
        }

        public void ButtonReg()
        {
            CallUI.DangKyTaiKhoan();
        }

        /// <summary>
        /// Each menu row is an ArrayList of a translated label and an Action that runs when the row
        /// is chosen. Rows appear in insertion order: register, sound, FPS, delete data, languages.
        /// </summary>
        public void ButtonMenu()
        {
            Sound.PlayUI("c_002", "scene");
            List<ArrayList> arr = new List<ArrayList>();
            arr.Add(new ArrayList {
                Msg.Sub("login_reg"), new System.Action(() => { CallUI.DangKyTaiKhoan(); })
            });
            arr.Add(new ArrayList
            {
                Msg.Sub("menu_music"), new System.Action(() => { CallUI.Setting("amthanh"); })
            });
            arr.Add(new ArrayList {
                Msg.Sub("setting_fps_title"), new System.Action(() => { CallUI.Setting("FPS"); })
            });
            arr.Add(new ArrayList {
                Msg.Sub("login_delete_all"), new System.Action(() => { this.XoaDuLieu(); })
            });
            arr.Add(new ArrayList
            {
                Msg.Sub("Languages"), new System.Action(() =>
                {
                    // Shows the language picker by activating its singleton's object.
                    LanguagesControllers.Instance.gameObject.SetActive(true);
                })
            });
            CallUI.OpenMenu(Msg.Sub("login_menu"), arr);
        }

        public void ButtonSupport()
        {
            Sound.PlayUI("c_002", "scene");
            List<ArrayList> arr = new List<ArrayList>();
            // One row per entry of Cache.Url: the key is translated as the label and the value's
            // string form is the link.
            foreach (var o in Cache.Url)
            {
                string key = o.Key;
                // url is a local declared inside the loop, so each closure keeps its own link
                // rather than sharing one.
                string url = o.Value.ToString();
                arr.Add(new ArrayList {
                    Msg.Sub(key), new System.Action(() => { OpenURL(url); })
                });
            }

            CallUI.OpenMenu(Msg.Sub("login_support"), arr);
        }

        /// <summary>
        /// PlayerPrefs.GetString returns an empty string for a missing key, and in that case the
        /// Length &gt;= 1 checks leave the fields as they were set in the scene.
        /// </summary>
        public void RunUI()
        {
            UpdateLanguages();
            var username = PlayerPrefs.GetString("username");
            var password = PlayerPrefs.GetString("password");
            if (username.Length >= 1)
            {
                inputUsername.text = username;
            }

            if (password.Length >= 1)
            {
                inputPassword.text = password;
            }

            Sound.PlayMusic("sbg32", true, "soundbackground");
        }

        /// <summary>
        /// An empty username or password stops with a notice before anything is stored or sent.
        /// </summary>
        public void ClickLogin()
        {
            Sound.PlayUI("c_002", "scene");
            string username = inputUsername.text;
            string password = inputPassword.text;
            if (username.Length <= 0 || password.Length <= 0)
            {
                CallUI.Notice(Msg.Sub("login_empty"), true);
                return;
            }

            // The credentials are stored before the server answers, so RunUI refills them on the
            // next start even if this login fails.
            PlayerPrefs.SetString("username", username);
            PlayerPrefs.SetString("password", password);
            CallUI.Notice(Msg.Sub("login_submit_await"), false);
            // The plain text is username|password|client version. For example, user "abc" and
            // password "xyz" give "abc|xyz|" followed by Application.version, and the whole string
            // is then AES-encoded.
            string params1 = username;
            params1 += "|";
            params1 += password;
            string clientVer = Application.version;
            params1 += "|";
            params1 += clientVer;
            params1 = Encode.AesEncode(params1, "");
            // Message shape is [2, [encoded credentials], device info], serialized to JSON and
            // sent on channel "-1".
            var send = new ArrayList { 2, new ArrayList { params1 }, Cache.GetInfoDevice() };
            var json = JsonConvert.SerializeObject(send);
            CallUI.Send("-1", json);
        }


        /// <summary>
        /// Toggles the child named "click" of the button at index n (2 login, 3 btnMenu, 4
        /// btnMenu2) as its focus highlight. Indexes 0 and 1, or a button without that child, do
        /// nothing.
        /// </summary>
        private void ActiveObject(sbyte n, bool b = true)
        {
            GameObject btn = null;
            if (n == 2)
            {
                btn = this.btnLogin;
            }

            if (n == 3)
            {
                btn = this.btnMenu;
            }
            if (n == 4)
            {
                btn = this.btnMenu2;
            }

            if (!btn)
            {
                return;
            }

            GameObject click = Find.ByName(btn, "click");
            if (!click)
            {
                return;
            }

            click.SetActive(b);
        }

        /// <summary>
        /// Acts only on frames where a navigation key, Tab or Enter goes down. It yields to the
        /// registration panel, the menu and notices, so keys pressed there do not move focus here.
        /// </summary>
        private void Update()
        {
            if (Key.Down("up") || Key.Down("down") || Key.Down("left") || Key.Down("right") ||
                Input.GetKeyDown(KeyCode.Tab) || Key.Down("enter"))
            {
                if (CallUI.IsActive("RegUI"))
                {
                    return;
                }

                if (CallUI.IsActive("menuUI"))
                {
                    return;
                }

                if (CallUI.IsActive("noticeUI"))
                {
                    return;
                }

                // Enter triggers the focused button: 2 logs in, 3 opens registration and 4 opens
                // the support menu, while on a field it does nothing here.
                if (Key.Down("enter"))
                {
                    if (_clickInput == 2)
                    {
                        this.ClickLogin();
                    }

                    if (_clickInput == 3)
                    {
                        this.ButtonReg();
                    }

                    if (_clickInput == 4)
                    {
                        this.ButtonSupport();
                    }
                }

                // Up, down and Tab read the keyboard keys directly. The old highlight is cleared
                // first, because ActiveObject needs the old index.
                if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow) ||
                    Input.GetKeyDown(KeyCode.Tab))
                {
                    this.ActiveObject(_clickInput, false);
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        _clickInput++;
                    }

                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        _clickInput--;
                    }

                    if (Input.GetKeyDown(KeyCode.Tab))
                    {
                        _clickInput++;
                    }

                    // Up stops at 0 instead of wrapping, while going past 3 wraps to 0. From 3,
                    // down or Tab gives 4, which becomes 0, so this path cycles 0 to 3 only.
                    if (_clickInput < 0)
                    {
                        _clickInput = 0;
                    }

                    if (_clickInput > 3)
                    {
                        _clickInput = 0;
                    }

                    // Indexes 0 and 1 focus an input field; 2 and above take focus off both fields
                    // and highlight the matching button.
                    if (_clickInput == 0)
                    {
                        this.inputUsername.Select();
                    }
                    else if (_clickInput == 1)
                    {
                        this.inputPassword.Select();
                    }
                    else
                    {
                        this.inputUsername.DeactivateInputField();
                        this.inputPassword.DeactivateInputField();
                        if (_clickInput == 2)
                        {
                            ActiveObject(_clickInput);
                        } else if (_clickInput == 3)
                        {
                            ActiveObject(_clickInput);
                        }
                        else if (_clickInput == 4)
                        {
                            ActiveObject(_clickInput);
                        }
                    }
                }

                // Left and right move only among the buttons 2 to 4 and are ignored while a field
                // is focused.
                if (Key.Down("left") || Key.Down("right"))
                {
                    if (_clickInput < 2)
                    {
                        return;
                    }

                    this.ActiveObject(_clickInput, false);
                    if (Key.Down("left"))
                    {
                        _clickInput--;
                    }

                    if (Key.Down("right"))
                    {
                        _clickInput++;
                    }

                    // Wraps within 2 to 4: left from 2 gives 1, which becomes 4, and right from 4
                    // gives 5, which becomes 2.
                    if (_clickInput < 2)
                    {
                        _clickInput = 4;
                    }

                    if (_clickInput > 4)
                    {
                        _clickInput = 2;
                    }

                    this.ActiveObject(_clickInput);
                }
            }
        }
    }
}
