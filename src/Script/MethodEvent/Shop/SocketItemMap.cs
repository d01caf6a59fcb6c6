/*
 * Handles picking up drops on the map, where each drop is looked up as a player object by id.
 * XuLyNhatDo checks a drop before asking the server to pick it up, and ListenSocketVoidItem
 * applies the server's reply. A per-id timestamp table stops the same drop being requested more
 * than once a second.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Script.Evtavel;
using JSON = Script.Evtavel.JSON;
using Script.Main.Screen;

namespace Script.MethodEvent.Shop
{
    public class SocketItemMap
    {
        /// <summary>
        /// Maps a drop id to the time in ms before which another pick request for it is ignored.
        /// </summary>
        private static Dictionary<string, long> _timeNhat = new Dictionary<string, long>();

        public static void ListenSocketVoidItem(JArray t)
        {
            if (!Cache.My)
            {
                return;
            }

            byte f = Cover.Byte(t[0]); // type
            // f picks a single branch: 1 sets the currency and shows the amount picked, 2 replaces
            // the bag and names the item, and 3 removes the object whose id is at index 1.
            if (f == 1) // king tien
            {
                JSON.UsersTienClas tien = t[1].ToObject<JSON.UsersTienClas>();
                JToken e = t[2];
                Cache.My.My.tien = tien;
                CallUI.NoticeBar(Msg.Sub("pick_beri_success").Replace("%", Cover.NumberFormat(e.ToObject<int>())));
            }
            if (f == 2) // king item
            {
                JSON.UsersRuongClass ruong = t[1].ToObject<JSON.UsersRuongClass>();
                Cache.My.My.ruong = ruong;
                string name = Cover.String(t[2]);
                int num = Cover.Int(t[3]);
                MyAction.NoticeBarUpdateItem(name, num);
            }
            if (f == 3)
            {
                CallUI.DelPlayer(Cover.String(t[1]));
            }
        }

        public static void XuLyNhatDo(string id)
        {
            if (_timeNhat.ContainsKey(id) && _timeNhat[id] > Function.DateNow())
            {
                return;
            }
            List<string> y = new List<string>();
            // Expired keys are collected first, because removing from a Dictionary while
            // enumerating it throws.
            foreach (KeyValuePair<string, long> p in _timeNhat)
            {
                if (p.Value < Function.DateNow())
                {
                    y.Add(p.Key);
                }
            }
            foreach (string i in y)
            {
                _timeNhat.Remove(i);
            }
            Main.Player.PlayerBase player = CallUI.GetMy(id);
            if (player == null)
            {
                return;
            }
            JToken data = player.My.scripts["server"];
            if (data == null)
            {
                return;
            }
            string uid = Cover.String(data["uid"]);
            long time = Cover.Long(data["timeOut"]);
            // Another player's drop is refused only while its timeOut is more than a minute away,
            // so timeOut now + 90000 ms is refused and now + 30000 ms is allowed.
            if (uid != Cache.Id && time > Function.DateNow() + 60000)
            {
                CallUI.NoticeBar(Msg.Sub("submit_pick_dont_uid"));
                return;
            }
            JToken item = data["data"];
            if (item == null)
            {
                return;
            }
            string itemKey = Cover.String(item["item"]);
            int quantity = 1;
            if (Cover.Int(item["soluong"]) > 0)
            {
                quantity = Cover.Int(item["soluong"]);
            }
            // Currency ("beri") needs no bag room. For items, statuses -1 and 0 each stop with
            // their own message, and any other status goes on.
            if (itemKey != "beri")
            {
                int status = MyAction.CheckBoxBag(itemKey, quantity);
                if (status == -1)
                {
                    CallUI.NoticeBar(Msg.Sub("pick_max_item"));
                    return;
                }
                if (status == 0)
                {
                    CallUI.NoticeBar(Msg.Sub("pick_max_box"));
                    return;
                }
            }
            Socket.Send("-5", new JArray
            {
                3,
                id
            });
            // The one-second block is set only after a request is sent, so a drop that failed a
            // check can be retried at once.
            _timeNhat[id] = Function.DateNow() + 1000;
        }
    }
}
