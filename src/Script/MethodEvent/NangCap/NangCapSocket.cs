/*
 * Handles server replies for three item-upgrade flows. Each handler ignores the reply when there
 * is no local player and closes the waiting notice. On success it replaces the cached bag and
 * currency with the server's copies and tells the matching UI controller the outcome. A failure
 * code is shown as a message.
 */
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.NangCap;
using System.Collections.Generic;
using UnityEngine;
using Script.Evtavel.JSON;

namespace Script.MethodEvent.NangCap
{
    public class NangCapSocket : MonoBehaviour
    {
        public static void KhamDa(JArray t)
        {
            if (!Cache.My)
            {
                return;
            }
            CallUI.CloseNotice();
            string type = Cover.String(t[0]);
            if (type != "ok")
            {
                CallUI.Notice(Msg.Sub(type), true);
                return;
            }
            // A success reply carries the bag at index 1 and the currency at index 2.
            UsersRuongClass ruong = t[1].ToObject<UsersRuongClass>();
            UsersTienClas tien = t[2].ToObject<UsersTienClas>();
            Cache.My.My.ruong = ruong;
            Cache.My.My.tien = tien;
            if (KhamDaControllers.Instance != null)
            {
                // Failures have already returned, so the controller is always told true here.
                KhamDaControllers.Instance.CallStatus(true);
            }
        }

        public static void DucLo(JArray t)
        {
            if (!Cache.My)
            {
                return;
            }
            CallUI.CloseNotice();
            string type = Cover.String(t[0]);
            if (type != "ok")
            {
                CallUI.Notice(Msg.Sub(type), true);
                return;
            }
            UsersTienClas tien = t[1].ToObject<UsersTienClas>();
            // Index 2 is the outcome and index 3 says whether a new bag follows at index 4;
            // otherwise the cached bag is kept.
            bool status = t[2].ToObject<bool>();
            bool updateBag = t[3].ToObject<bool>();
            if (updateBag)
            {
                Cache.My.My.ruong = t[4].ToObject<UsersRuongClass>();
            }
            Cache.My.My.tien = tien;
            if (DucLoControllers.Instance != null)
            {
                DucLoControllers.Instance.CallStatus(status);
            }
        }

        public static void Listen(JArray t)
        {
            if (!Cache.My)
            {
                return;
            }
            CallUI.CloseNotice();
            string type = t[0].ToObject<string>();
            if (type == "11")
            {
                // For type "11" the currency is at index 1 and the bag at index 2, the reverse of
                // type "1".
                UsersRuongClass ruong = t[2].ToObject<UsersRuongClass>();
                UsersTienClas tien = t[1].ToObject<UsersTienClas>();
                Cache.My.My.ruong = ruong;
                Cache.My.My.tien = tien;
                List<bool> status_cache = t[3].ToObject<List<bool>>();
                bool status = status_cache[0];
                CacheGameObject.GhepVatPham.CallStatus(status);
                // With several results a summary is shown, so [true, false, true] reports 2
                // succeeded out of 3. Only the first result drives the controller.
                if (status_cache.Count > 1)
                {
                    int success = status_cache.FindAll(x => x).Count;
                    CallUI.Notice(Msg.Sub("ghep_success").Replace("n_value2", success.ToString()).Replace("n_value1", status_cache.Count.ToString()), true);
                }
            }
            else if (type == "1")
            {
                UsersRuongClass ruong = t[1].ToObject<UsersRuongClass>();
                UsersTienClas tien = t[2].ToObject<UsersTienClas>();
                bool pass = t[3].ToObject<bool>();
                Cache.My.My.ruong = ruong;
                Cache.My.My.tien = tien;
                CacheGameObject.NangCapControllers.CallStatus(pass);
            }
            else
            {
                // Any other type is treated as an error code appended to the generic message.
                CallUI.Notice(Msg.Sub("nangcap_err") + " " + type, true);
            }
        }
    }
}
