/*
 * Sends the typed text as a world chat message paid in beri or ruby. Before sending, it checks the
 * local player's balance against a minimum, and the input is closed once an attempt is made.
 */
using TMPro;
using UnityEngine;

namespace Script.Main.InputUI
{
    public class ChatInputWorldControllers : InputUIBase
    {
        [SerializeField] private TMP_InputField input;

        public override void Open()
        {
            ResetText();
        }

        public void ResetText()
        {
            input.text = "";
 
            
        }

        void SendToServer(bool ruby = false)
        {
            string content = input.text;
            // Only text of 1 to 200 characters is sent; empty or longer text is dropped silently,
            // but the input closes either way.
            if(content.Length >= 1 && content.Length <= 200)
            {
                // The payload is 30, then 1 for beri or 2 for ruby, then the text.
                Socket
                    .Send("-1",
                        new Newtonsoft.Json.Linq.JArray(){
                            30,!ruby ? 1 : 2,content
                        });
            }
            CallUI.CloseInput();
            
        }

        public void SubmitBeri()
        {
            var player = CallUI.GetMy(null);
            // With no local player found, nothing is sent and the input stays open.
            if (player == null) return;
            // Beri chat costs at least 500000 beri, and ruby chat at least 5 ruby.
            if (player.My.tien.beri < 500000)
            {
                CallUI.Notice(Msg.Sub("chat_w_beri2"),true);
                return;
            }
            SendToServer();
        }
        public void SubmitRuby()
        {
            var player = CallUI.GetMy(null);
            if (player == null) return;
            if (player.My.tien.ruby < 5)
            {
                CallUI.Notice(Msg.Sub("chat_w_ruby2"),true);
                return;
            }
            SendToServer(true);
        }
    }
}
