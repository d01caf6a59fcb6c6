/*
 * Drives the account registration panel. Open clears the five input fields, shows the panel and
 * asks the server for a captcha with Socket.Send("-1", [6]). The server's captcha reply reaches
 * the static XuLyCaptChaFromServer, which finds the object named "RegUI" and passes the base64
 * image to its RenderCaptcha. Submit checks the form locally and sends [7, username, password,
 * email, captcha]. The server's result code comes back through XuLyMsgDangKy, which on success
 * clears and closes the panel, while Update adds keyboard navigation through the fields and the
 * two buttons, tracked in _index.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Script.Main.Guest
{
    public class DangKyTaiKhoan : MonoBehaviour
    {
        [SerializeField]
        private GameObject btnReg;
        [SerializeField]
        private GameObject btnOut;
        [SerializeField]
        TMP_InputField username;
        [SerializeField]
        TMP_InputField password;
        [SerializeField] private TMP_InputField rePassword;
        [SerializeField] private TMP_InputField email;
        [SerializeField] private TMP_InputField captcha;
        [SerializeField] private Image captchaImage;
        /// <summary>
        /// Language code last applied to this panel's texts; it stays empty until SetLanguage first
        /// runs.
        /// </summary>
        private string _language = "";

        /// <summary>
        /// Re-applies Msg.SubAll to the texts under this object only when Cache.Language differs
        /// from the one last applied, so repeated calls without a language change do no work.
        /// </summary>
        void SetLanguage()
        {
            if (this._language == "" || this._language != Cache.Language)
            {
                this._language = Cache.Language;
                Msg.SubAll(this.gameObject);
            }
        }

        private void Start()
        {
            this.SetLanguage();
        }

        public void GetCaptcha()
        {
            Sound.PlayUI("c_button1", "scene");
            // Opcode 6 on channel "-1" requests a captcha image; the reply is not handled here but
            // arrives through XuLyCaptChaFromServer.
            Socket.Send("-1", new JArray {6});
        }

        public void RenderCaptcha(string data)
        {
            Debug.Log(data);
            // Only the second comma-separated segment is decoded, as in a data URL of the form
            // "data:image/png;base64,payload". Input without a comma makes index [1] throw
            // IndexOutOfRangeException, and a payload that is not base64 makes FromBase64String
            // throw FormatException.
            byte[] imageBytes = System.Convert.FromBase64String(data.Split(',')[1]);
            // The starting 1x1 size does not matter because LoadImage replaces it with the decoded
            // image's width and height; the sprite below then covers the whole texture with a
            // centred pivot.
            Texture2D texture = new Texture2D(1, 1);
            ImageConversion.LoadImage(texture, imageBytes);
            texture.Apply();
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            this.captchaImage.sprite = sprite;
        }

        /// <summary>
        /// Static entry for the server's captcha reply, where data[0] holds the base64 string. If
        /// no "RegUI" object is found or it lacks this component, the image is dropped without any
        /// notice.
        /// </summary>
        public static void XuLyCaptChaFromServer(JArray data)
        {
            GameObject reg = CallUI.FindObjectByName("RegUI");
            string base64 = data[0].ToObject<string>();
            if (reg)
            {
                DangKyTaiKhoan dangKyTaiKhoan = reg.GetComponent<DangKyTaiKhoan>();
                if (dangKyTaiKhoan)
                {
                    dangKyTaiKhoan.RenderCaptcha(base64);
                }
            }
        }
        
        /// <summary>
        /// Handles the registration result. data[0] is a one-letter code whose Msg.Sub text is
        /// shown first; codes "a" to "d" then show a specific error text and "e" a success text,
        /// while any other code only gets the first notice.
        /// </summary>
        public static void XuLyMsgDangKy(JArray data)
        {
            string key = data[0].ToObject<string>();
            CallUI.Notice(Msg.Sub(key), true);
            if (key == "a")
            {
                Notice(Msg.Sub("reg_error_code"));
            }

            if (key == "b")
            {
                Notice(Msg.Sub("reg_format_username"));
            }

            if (key == "c")
            {
                Notice(Msg.Sub("reg_username_exitst"));
            }

            if (key == "d")
            {
                Notice(Msg.Sub("reg_password_format"));
            }

            if (key == "e")
            {
                // On success the form is emptied through Call1 and the panel is hidden with Close,
                // which also plays the close sound.
                Notice(Msg.Sub("reg_reg_success"));
                GameObject reg = CallUI.FindObjectByName("RegUI");
                if (reg)
                {
                    DangKyTaiKhoan dangKyTaiKhoan = reg.GetComponent<DangKyTaiKhoan>();
                    if (dangKyTaiKhoan)
                    {
                        dangKyTaiKhoan.Call1();
                        dangKyTaiKhoan.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clears all five inputs; it is called by Open before the panel is shown and by Call1
        /// after a successful registration.
        /// </summary>
        private void ResetData()
        {
            username.text = "";
            password.text = "";
            this.rePassword.text = "";
            this.email.text = "";
            this.captcha.text = "";
        }

        /// <summary>
        /// Keyboard focus position: 0 to 4 are username, password, repeat password, email and
        /// captcha, 5 is the register button and 6 is the exit button. It starts at -1, so nothing
        /// is focused until the first navigation key.
        /// </summary>
        private sbyte _index = -1;

        /// <summary>
        /// Shows or hides the child named "click" of the button at index n (5 is btnReg, 6 is
        /// btnOut) as the focus highlight. Any other index, or a button without that child, does
        /// nothing.
        /// </summary>
        private void ActiveObject(sbyte n, bool b = true)
        {
            GameObject btn = null;
            if (n == 5)
            {
                btn = this.btnReg;
            }

            if (n == 6)
            {
                btn = this.btnOut;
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
        /// Reacts only on frames where a navigation key or Enter goes down, and ignores them while
        /// the menu or a notice is open, so those windows keep the keyboard.
        /// </summary>
        private void Update()
            {
                if (Key.Down("up") || Key.Down("down") || Key.Down("left") || Key.Down("right") ||
                    Input.GetKeyDown(KeyCode.Tab) || Key.Down("enter"))
                {
                    if (CallUI.IsActive("menuUI"))
                    {
                        return;
                    }

                    if (CallUI.IsActive("noticeUI"))
                    {
                        return;
                    }

                    if (Key.Down("enter"))
                    {
                        // Enter acts only when a button is focused: 5 submits and 6 closes, while
                        // on a field it does nothing here.
                        if (_index == 5)
                        {
                            this.Submit();
                        }

                        if (_index == 6)
                        {
                            this.Close();
                        }
                    }

                    if (Key.Down("up") || Key.Down("down") || Key.Down("tab"))
                    {
                        // The old highlight is removed before _index changes, because ActiveObject
                        // needs the old index to find the button.
                        this.ActiveObject(_index, false);
                        if (Key.Down("up"))
                        {
                            _index--;
                        }

                        if (Key.Down("down") || Key.Down("tab"))
                        {
                            _index++;
                        }

                        // Vertical movement wraps over all seven stops. Up from 0 gives -1, which
                        // becomes 6; down or Tab from 6 gives 7, which becomes 0; up from the
                        // starting -1 gives -2 and also lands on 6.
                        if (_index > 6)
                        {
                            _index = 0;
                        }

                        if (_index < 0)
                        {
                            _index = 6;
                        }

                        if (_index == 0)
                        {
                            this.username.Select();
                        }

                        if (this._index == 1)
                        {
                            this.password.Select();
                        }

                        if (_index == 2)
                        {
                            this.rePassword.Select();
                        }

                        if (_index == 3)
                        {
                            this.email.Select();
                        }

                        // Index 4 returns right after selecting the captcha field. The other
                        // indexes go on to the deactivation and highlight below, where
                        // ActiveObject only shows something for 5 and 6.
                        if (_index == 4)
                        {
                            this.captcha.Select();
                            return;
                        }

                        this.username.DeactivateInputField();
                        this.password.DeactivateInputField();
                        this.rePassword.DeactivateInputField();
                        this.email.DeactivateInputField();
                        this.captcha.DeactivateInputField();
                        this.ActiveObject(_index);

                        return;
                    }

                    if (Key.Down("left") || Key.Down("right"))
                    {
                        // Left and right only move between the two buttons, so they are ignored
                        // while a field is focused or nothing is.
                        if (_index < 5)
                        {
                            return;
                        }

                        this.ActiveObject(_index, false);
                        if (Key.Down("left"))
                        {
                            _index--;
                        }

                        if (Key.Down("right"))
                        {
                            _index++;
                        }

                        // Two-stop wrap: left from 5 gives 4, which becomes 6, and right from 6
                        // gives 7, which becomes 5.
                        if (_index < 5)
                        {
                            _index = 6;
                        }

                        if (_index > 6)
                        {
                            _index = 5;
                        }

                        this.ActiveObject(_index);
                    }
                }
            }

        public static void Notice(string msg)
        {
            CallUI.Notice(msg, true);
        }

        /// <summary>
        /// Validates in a fixed order and stops at the first failure with its own notice: any empty
        /// field, then password and repeat differing, then username length and password length. The
        /// request is sent only when all of these pass.
        /// </summary>
        public void Submit()
        {
            Sound.PlayUI("c_button1", "scene");
            string _username = username.text;
            string _password = password.text;
            string _rePassword = this.rePassword.text;
            string _email = this.email.text;
            string _captcha = this.captcha.text;

            if (_username == "" || _password == "" || _rePassword == "" || _email == "" || _captcha == "")
            {
                Notice(Msg.Sub("reg_null_form"));
                return;
            }

            if (_password != _rePassword)
            {
                Notice(Msg.Sub("reg_form_repass"));
                return;
            }

            // Length is counted in UTF-16 chars and must be 5 to 20 inclusive, so "abcd" (4) fails
            // and "abcde" (5) passes.
            if (_username.Length < 5 || _username.Length > 20)
            {
                Notice(Msg.Sub("reg_user_alpha"));
                return;
            }

            if (_password.Length < 5 || _password.Length > 20)
            {
                Notice(Msg.Sub("reg_pass_apla"));
                return;
            }

            // Opcode 7 carries username, password, email and captcha in that order, and the
            // repeated password stays local. The waiting notice uses false as its second argument,
            // where the error notices use true.
            Socket.Send("-1", new JArray {7, _username, _password, _email, _captcha});
            CallUI.Notice(Msg.Sub("reg_send_await"), false);
        }

        /// <summary>
        /// Public so that XuLyMsgDangKy can empty the form after a successful registration.
        /// </summary>
        public void Call1()
        {
            ResetData();
        }

        /// <summary>
        /// Fields are cleared before the panel becomes active, and a fresh captcha is requested on
        /// each opening, so the old image is replaced once the server answers.
        /// </summary>
        public void Open()
        {
            ResetData();
            this.gameObject.SetActive(true);
            this.GetCaptcha();
        }

        /// <summary>
        /// Only hides the panel; the field values remain until the next Open or Call1.
        /// </summary>
        public void Close()
        {
            Sound.PlayClose();
            this.gameObject.SetActive(false);
        }
    }
}
