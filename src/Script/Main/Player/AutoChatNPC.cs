/*
 * Makes an NPC speak lines from a script object on its own. SetUp loads the "chat" list, where
 * each entry is handled as either a single line or an array of lines, plus an optional "delaychat"
 * wait. Update then calls ActionChat roughly every 1.3 seconds. It picks a random entry, and when
 * that entry is an array, the next calls speak its remaining lines in order before another random
 * pick.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Script.Evtavel;

namespace Script.Main.Player
{
    public class AutoChatNPC : MonoBehaviour
    {
        private JObject _scripts;
        private List<object> _listChat =new List<object>();
        private float _time = 0;
        private short _timeDelay;
        /// <summary>
        /// _lamtho is the index of the next line inside the array entry at _lamthoID; -1 in both
        /// means no sequence is in progress.
        /// </summary>
        private short _lamtho = -1;
        private short _lamthoID = -1;
        private long _timeAwait;
        public void SetUp(JObject src)
        {
            _scripts = src;
            _listChat = _scripts["chat"].ToObject<List<object>>();
            if (_scripts["delaychat"] !=null)
            {
                _timeDelay = _scripts["delaychat"].ToObject<short>();
            }
        }

        void ActionChat()
        {
            if (_listChat.Count == 0)
            {
                Destroy(gameObject.GetComponent<AutoChatNPC>());
                return;
            }

            if (_timeAwait > Function.DateNow()) return;
            string actionChat = "";
            List<object> listChat = _listChat;
            if (_lamtho>=0)
            {
                JArray res = listChat[_lamthoID] as JArray;
                // When the sequence runs out, both indexes reset and this call says nothing; the
                // next random pick happens on the following tick.
                if (res == null || res.Count <= _lamtho)
                {
                    _lamtho = -1;
                    _lamthoID = -1;
                }
                else
                {
                    actionChat = res[_lamtho].ToString();
                    _lamtho++;
                }
            }
            else
            {
                int ran = Function.RandomInt(0, listChat.Count);
                var text = listChat[ran];
                if (text as string != null)
                {
                    actionChat = text as string;
                }
                else
                {
                    actionChat = (text as JArray)[0].ToString();
                    _lamtho = 1;
                    _lamthoID = (short)ran;
                }
            }

            if (actionChat.Length >= 1)
            {
                _timeAwait = Function.DateNow() + _timeDelay;
                gameObject.GetComponent<PlayerBase>().Chat(Msg.Sub(actionChat));
            }
        }

        private void Update()
        {
            _time += Time.deltaTime;
            if (_time > 1.3f)
            {
                _time = 0;
                ActionChat();
            }
        }
    }
}
