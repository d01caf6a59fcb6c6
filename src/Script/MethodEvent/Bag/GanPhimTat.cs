/*
 * Binds a bag item to one of twelve hotkey slots. The menu builder first checks that the item is
 * in the bag and its definition has type "item", then offers one entry per slot. Choosing an entry
 * sends the binding to the server and writes it into the local slot table.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Script.MethodEvent.Bag
{
    public static class GanPhimTat
    {
        public static void GanPhimChoVatPham(string id, byte num, string type = "item")
        {
            Socket.Send("-4", new JArray
            {
                1,
                new JArray
                {
                    id,
                    num,
                    type
                }
            });
            // The local slot is updated immediately rather than on a server reply, so slot num now
            // holds [id, type].
            Cache.My.My.oskill[num] = new JArray
            {
                id,
                type
            };
        }

        public static void GanPhimTatChoVatPham(string id)
        {
            if (Cache.My == null)
            {
                return;
            }
            JObject b = Cache.My.My.ruong.data.Find(x => x["id"].ToString() == id);
            if (b == null)
            {
                return;
            }
            JObject itemDatz = Cache.GetItem(Cover.String(b["item"]));
            if (itemDatz == null)
            {
                return;
            }
            if (Cover.String(itemDatz["type"]) != "item")
            {
                CallUI.Notice(Msg.Sub("item_dont_key"), true);
                return;
            }
            List<ArrayList> lstData = new List<ArrayList>();
            for (byte i = 0; i < 12; i++)
            {
                string title = Msg.Sub("item_set_key");
                // The for-loop variable is shared by every iteration, so each callback captures
                // its own copy; for example, the third entry calls GanPhimChoVatPham(id, 2).
                byte num = i;
                title = title.Replace("%a", (i + 1).ToString());
                // Entries 10 to 12 also show the keypad keys /, * and -.
                if (i + 1 == 10)
                {
                    title += " (/)";
                }
                if (i + 1 == 11)
                {
                    title += " (*)";
                }
                if (i + 1 == 12)
                {
                    title += " (-)";
                }
                ArrayList m = new ArrayList();
                m.Add(title);
                m.Add(new System.Action(() =>
                {
                    GanPhimChoVatPham(id, num);
                }));
                lstData.Add(m);
            }
            CallUI.OpenMenu(Msg.Sub("skill_set_key"), lstData);
        }
    }
}
