/*
 * Collects an old and a new password and checks them locally. It then asks for confirmation with a
 * notice that shows both values, and only after the user confirms does it call CallUI.Wait and
 * send the change to the server.
 */
using TMPro;
using UnityEngine;

namespace Script.Main.InputUI
{
    public class ChangePassword : InputUIBase
    {
        [SerializeField] private TMP_InputField passOld;
        [SerializeField] private TMP_InputField passNew;

        public override void Open()
        {
            ClearPassNew();
            ClearPassOld();
        }

        public void ClearPassOld()
        {
            passOld.text = "";
        }

        public void ClearPassNew()
        {
            passNew.text = "";
        }

        /// <summary>
        /// Shows the localized text for key k as a notice.
        /// </summary>
        void T(string k)
        {
            CallUI.Notice(Msg.Sub(k), true);
        }

        public void SubmitChanger()
        {
            if (passOld.text == "")
            {
                T("pass_non_old");
                return;
            }

            // The new password needs at least four characters, while the old one only has to be
            // non-empty.
            if (passNew.text.Length <= 3)
            {
                T("pass_non_new");
                return;
            }

            // Both passwords are put in red into the {0} and {1} placeholders; the request is sent
            // only from the confirm callback.
            CallUI.Notice(
                Msg.Sub(
                        "passchangesubmit")
                    .Replace("{0}", "<color=\"red\">" + passOld.text + "</color>")
                    .Replace("{1}", "<color=\"red\">" + passNew.text + "</color>"),
                () =>
                {
                    CallUI.Wait();
                    // The request carries a single string: a fixed prefix, then the old and new
                    // passwords, separated by '|'.
                    Socket.Send("-30",
                        new Newtonsoft.Json.Linq.JArray()
                        {
                            "_0x5e|" + passOld.text + "|" + passNew.text,
                        }
                    
                    );
                },null,null);
        }
    }
}
