using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Script.Main.InputUI
{
    /// <summary>
    /// Price input for putting an item up on the consignment market ("kigui", opened by KiGuiRuongDo with
    /// the item's id). The market's other requests are "-15" 2 to 6, so putting up is 1.
    /// </summary>
    public class KiGuiInput : InputUIBase
    {
        [SerializeField] private TMP_InputField inputBeri;
        private string _id;

        public override void Open(object t)
        {
            _id = t as string;
            inputBeri.text = "";
        }

        public void Submit()
        {
            if (!long.TryParse(inputBeri.text, out long beri))
            {
                return;
            }

            Socket.Send("-15", new JArray { 1, new JArray { _id, beri } });
            Close();
        }
    }
}
