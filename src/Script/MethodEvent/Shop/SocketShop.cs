/*
 * Client side of the shop. Buy and SellItem check price, currency and quantity locally before
 * sending a request, and SellConfirm asks the user before calling SellItem. The price lookups
 * return the cost at index 0 and the currency type at index 1, and a negative cost stops the
 * trade. ListenSocket applies the bag and currency the server returns.
 */
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using JSON = Script.Evtavel.JSON;
using System;
using System.Collections.Generic;

namespace Script.MethodEvent.Shop
{
    public class SocketShop
    {
        public static void SellItem(string id, int quantity = 1)
        {
            if (!Cache.My)
            {
                return;
            }
            JObject item = Cache.My.My.ruong.data.Find(x => x["id"].ToObject<string>() == id);
            List<int> itemService = Cache.GetCostSellShop(Cover.String(item["item"]));
            int cost = itemService[0];
            _ = itemService[1];
            if (cost < 0)
            {
                CallUI.Notice(Msg.Sub("item_donotsell"), true);
                return;
            }
            // Selling more than the stack holds is refused before anything is sent.
            if (Cover.Int(item["soluong"]) < quantity)
            {
                CallUI.Notice(Msg.Sub("item_sell_noquantity"), true);
                return;
            }
            CallUI.Notice(Msg.Sub("await"));
            Socket.Send("-5", new JArray
            {
                2,
                id,
                quantity
            });
        }

        public static void SellConfirm(string id, bool all = false)
        {
            if (!Cache.My)
            {
                return;
            }
            JObject item = Cache.My.My.ruong.data.Find(x => x["id"].ToObject<string>() == id);
            List<int> itemService = Cache.GetCostSellShop(Cover.String(item["item"]));
            int cost = itemService[0];
            int type = itemService[1];
            // In the confirmation step a cost of 0 is refused as well.
            if (cost <= 0)
            {
                CallUI.Notice(Msg.Sub("item_donotsell"), true);
                return;
            }
            int soluong = 1;
            if (all)
            {
                soluong = Cover.Int(item["soluong"]);
            }
            // Shows the count (1, or the whole stack when all is true) and its total price, so
            // cost 50 for a stack of 12 shows 600. Type 1 is named beri and any other type ruby,
            // and confirming calls SellItem with that count.
            CallUI.Notice(Msg.Sub("item_confirm_sell").Replace("n_soluong", soluong.ToString()).Replace("n_gia", Cover.NumberFormat(cost * soluong)).Replace("n_tien", (type == 1) ? Msg.Sub("beri") : Msg.Sub("ruby")), () =>
            {
                SellItem(id, soluong);
            }, Msg.Sub("yes"), null);
        }

        public static void Buy(string id, int quantity = 1)
        {
            if (Cache.My == null)
            {
                return;
            }

            List<int> itemService = Cache.GetCostBuyShop(id);
            int cost = itemService[0];
            int type = itemService[1];

            // Quantities outside 1 to 9999 are dropped without a message.
            if (quantity < 1 || quantity > 9999)
            {
                return;
            }
            if (cost < 0)
            {
                CallUI.Notice(Msg.Sub("item_nobuy_submit"), true);
                return;
            }
            // The total is cost times quantity, so 5 items at 300 each need 1500 beri when the
            // type is 1, or 1500 ruby when it is 2.
            if (type == 1 && Cache.My.My.tien.beri < cost * quantity)
            {
                CallUI.Notice(Msg.Sub("item_buy_noberi"), true);
                return;
            }
            if (type == 2 && Cache.My.My.tien.ruby < cost * quantity)
            {
                CallUI.Notice(Msg.Sub("item_buy_noruby"), true);
                return;
            }
            CallUI.Notice(Msg.Sub("await"));
            Socket.Send("-5", new JArray
            {
                1,
                id,
                quantity
            });
        }

        public static void ListenSocket(JArray t)
        {
            string type = t[0].ToObject<string>();
            if (type == "1" || type == "2")
            {
                JSON.UsersRuongClass temp = t[1].ToObject<JSON.UsersRuongClass>();
                Cache.My.My.ruong = temp;
                JSON.UsersTienClas tien = t[2].ToObject<JSON.UsersTienClas>();
                Cache.My.My.tien = tien;
                CallUI.NoticeBar(Msg.Sub((type == "1") ? "item_buy_success" : "item_sell_success"));
                // Closes the waiting notice that Buy or SellItem opened. Any other type is shown
                // as a message key.
                CallUI.CloseNotice();
                return;
            }
            CallUI.Notice(Msg.Sub(type), true);
        }
    }
}
