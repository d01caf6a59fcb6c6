/*
 * Handles inventory items on the client. UsedItem and RemoveItem check the cached item definition,
 * then send a JSON array on socket channel "-3" that starts with 1 for use or 2 for remove. The
 * Update methods apply the server's replies to the matching player and close or show notices.
 * Items with a "move" field go through the UseItemOfMap, MoveWorld and MoveInLands menus before
 * MoveMapByItem sends the use request with the chosen map id. Most paths read Cache.My and
 * Cache.GetItem and return early on null, and send paths call CallUI.Wait unless UsedItem is given
 * wait false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using UnityEngine;

public static class SocketItem
{
    /// <summary>
    /// Opens a two-entry menu: choose a map in the current group, or choose a group first. Both
    /// entries carry the item id through to MoveMapByItem.
    /// </summary>
    private static void UseItemOfMap(string id)
    {
        CallUI.CloseBox();
        List<ArrayList> items = new List<ArrayList>
        {
            new ArrayList
            {
                Msg.Sub("move_lands"),
                new Action(() => MoveInLands(id)),
            },
            new ArrayList
            {
                Msg.Sub("move_words"),
                new Action(() => MoveWorld(id)),
            },
        };
        CallUI.OpenMenu(Msg.Sub("xck432a"), items);
    }

    /// <summary>
    /// A groupId of 0 means use the group of the map at the player's current position. If that
    /// map's own groupId is 0, the move_err notice is shown instead. A nonzero groupId, as passed
    /// from MoveWorld, skips that lookup.
    /// </summary>
    private static void MoveInLands(string id = "", byte groupId = 0)
    {
        if(Cache.My == null)
            return;
        if (groupId == 0)
        {
            // Get map current
            var mapCurrent = Cache.Map.Find(e => e.id == Cache.My.My.pos.map);
            if(mapCurrent == null)
                return;
            if (mapCurrent.groupId == 0)
            {
                CallUI.Notice(Msg.Sub("move_err"), true);
                return;
            }
            groupId = mapCurrent.groupId;
        }
        // An empty group also shows move_err rather than an empty menu.
        var listMaps = Cache.Map.FindAll(e => e.groupId == groupId);
        if (listMaps.Count == 0)
        {
            CallUI.Notice(Msg.Sub("move_err"), true);
            return;
        }
        List<ArrayList> items = new List<ArrayList>();
        // Each menu entry binds its own map id together with the item id.
        foreach (var mapClass in listMaps)
        {
            items.Add(new ArrayList  
            {
                Msg.Sub(mapClass.name),
                new Action(() => MoveMapByItem(mapClass.id, id)),
            });
        }
        CallUI.OpenMenu(Msg.Sub("move_lands"), items);
    }

    /// <summary>
    /// Builds one entry per Cache.GroupMap element. Choosing an entry reopens MoveInLands with that
    /// group's id, so the map filtering happens there.
    /// </summary>
    private static void MoveWorld(string id)
    {
        List<ArrayList> items = new List<ArrayList>();
        foreach (var groupMap in Cache.GroupMap)
        {
            items.Add(new ArrayList  
            {
                Msg.Sub(groupMap.name),
                new Action(() => MoveInLands(id, groupMap.groupId)),
            });
        }
        CallUI.OpenMenu(Msg.Sub("move_words"), items);
    }

    private static void MoveMapByItem(string idMap, string id)
    {
        // The payload is [1, itemId, mapId], the same use request as UsedItem's [1, id] with a
        // destination added.
        Socket.Send("-3", JsonConvert.SerializeObject(new JArray{1, id, idMap}));
        CallUI.Wait();
    }

    /// <summary>
    /// After the user accepts the notice, discards equipment from the hanhtrang section. phamchat 1
    /// or 2 removes items whose phamchat matches and whose type2 is one of six slot values.
    /// phamchat 3 instead removes any trangbi item with a nonzero hsd. Entries with camvut or with
    /// no definition are skipped. For example, with phamchat 2, an "ao" of phamchat 2 is removed
    /// and counted, but a "toc" of phamchat 2 is not.
    /// </summary>
    public static void VutItemData(byte phamchat)
    {
        if(Cache.My == null)
            return;
        var msg = "";
        if (phamchat == 1)
            msg = Msg.Sub("vut_dotrang_msg");
        else if (phamchat == 2)
            msg = Msg.Sub("vut_doxanh_msg");
        else if (phamchat == 3)
            msg = Msg.Sub("vut_skin_msg");
        CallUI.Notice(msg, () =>
        {
            // Duyệt qua hành trang
            var hanhtrang = Cache.My.My.ruong.data.FindAll(e => Cover.String(e["active"]) == "hanhtrang");
            var count = 0;
            foreach (var jo in hanhtrang)
            {
                var id = Cover.String(jo["id"]);
                var item = Cache.GetItem(Cover.String(jo["item"]));
                if(item == null)
                    continue;
                if(item["camvut"] != null)
                    continue;
                if(Cover.String(item["type"]) != "trangbi")
                    continue;
                var type2 = Cover.String(item["type2"]);
                var phamchatitem = Cover.Byte(jo["phamchat"]);
                if (phamchat == 3)
                {
                    // RemoveItem(id, false) skips both its confirmation dialog and the pick-list
                    // entry.
                    if (Cover.Long(jo["hsd"]) != 0)
                    {
                        count++;
                        RemoveItem(id, false);
                    }
                }
                else
                {
                    if (phamchatitem == phamchat)
                    {
                        if(type2 == "vukhi" || type2 == "daychuyen" || type2 == "nhan" || type2 == "non" || type2 == "ao" || type2 == "quan")
                        {
                            count++;
                            RemoveItem(id);
                        }
                    }
                }
            }
            // count is the number of items passed to RemoveItem and replaces {0} in the message.
            CallUI.Notice(Msg.Sub("vut_all_success").Replace("{0}", count.ToString()), true);
        });
    }

    /// <summary>
    /// Looks the entry up only in hanhtrang and refuses camvut items with a notice. When comfirm is
    /// true, trangbi items of type2 toc, skin or face, and any item with matluon, first show a
    /// dialog filled with quantity {0} and name {1}. All other items are sent at once as [2, id].
    /// </summary>
    public static void RemoveItem(string id, bool comfirm = true)
    {
        if(Cache.My == null)
            return;
        var jo = Cache.My.GetItem(id, "hanhtrang");
        if(jo == null)
            return;
        var item = Cache.GetItem(Cover.String(jo["item"]));
        if(item == null)
            return;
        if(item["camvut"] != null)
        {
            CallUI.Notice(Msg.Sub("item_cam_vut"), true);
            return;
        }
        var type = Cover.String(item["type"]);
        var type2 = Cover.String(item["type2"]);
        if ((type == "trangbi" && (type2 == "toc" || type2 == "skin" || type2 == "face")) || item["matluon"] != null)
        {
            var soluong = Cover.Int(jo["soluong"]);
            var questions = Msg.Sub("item_delete");
            questions = questions.Replace("{0}", soluong.ToString());
            questions = questions.Replace("{1}", Msg.Sub(Cover.String(item["name"])));
            if(comfirm)
                CallUI.Notice(questions, () =>
                {
                    CallUI.Wait();
                    Socket.Send("-3", JsonConvert.SerializeObject(new JArray{2, id}));
                });
            else
            {
                CallUI.Wait();
                Socket.Send("-3", JsonConvert.SerializeObject(new JArray{2, id}));
            }
        }
        else
        {
            CallUI.Wait();
            Socket.Send("-3", JsonConvert.SerializeObject(new JArray{2, id}));
        }

        // With comfirm true, the id is stored in Setting's pick list with DateNow() plus 70000.
        // This also happens for items sent without a dialog.
        if (comfirm)
        {
            Setting.GetListPickItem().Add(id, Function.DateNow() + 70000);
        }
    }

    /// <summary>
    /// Searches every section ("all"), unlike RemoveItem. The checks run in order: move items open
    /// the map menu and lucky items go to RuongLuckyScript; neither sends anything from here.
    /// </summary>
    public static void UsedItem(string id, bool wait = true)
    {
        if(Cache.My == null)
            return;
        var jo = Cache.My.GetItem(id, "all");
        if(jo == null)
            return;
        var item = Cache.GetItem(Cover.String(jo["item"]));
        if(item == null)
            return;
        if (item["move"] != null)
        {
            UseItemOfMap(id);
            return;
        }
        if (Cover.String(item["type2"]) == "lucky")
        {
            RuongLuckyScript.Instance.Call4(Cover.String(item["id"]));
            return;
        }
        
        if (Cover.String(item["type2"]) == "luckywheel")
        {
            CallUI.CloseBox();
            LuckyWheelScriptControllers.Static.OpenBox(Cover.String(item["id"]));
        }

        // Food whose thuoctinh has hp is ignored while Cache.TimeHp is at or after DateNow(), and
        // the same holds for mp with Cache.TimeMp. Both cases return silently, with no notice.
        if (Cover.String(item["type2"]) == "thucan" && item["thuoctinh"] != null)
        {
            var jo2 = item["thuoctinh"].ToObject<JObject>();
            if (jo2["hp"] != null && Cache.TimeHp >= Function.DateNow())
                return;
            if (jo2["mp"] != null && Cache.TimeMp >= Function.DateNow())
                return;
        }

        if (Cover.String(item["type"]) == "item")
        {
            var type2 = Cover.String(item["type2"]);
            // TAQ items always ask for confirmation and always show Wait, regardless of the wait
            // flag.
            if (type2 != "" && type2.Length >= 1 && type2 == "TAQ")
            {
                CallUI.Notice(Msg.Sub("taq_use"), () =>
                {
                    CallUI.Wait();
                    Socket.Send("-3", JsonConvert.SerializeObject(new JArray{1, id}));
                });
                return;
            }
        }
        // With wait false, the request is sent without the waiting overlay.
        if(wait)
            CallUI.Wait();
        Socket.Send("-3", JsonConvert.SerializeObject(new JArray{1, id}));
    }

    /// <summary>
    /// The data layout is [playerId, "1" for hp or else mp, value for Skill.SetSkill, new stat
    /// value, remaining quantity, inventory entry id]. For example, ["p1","1",v,500,"3","i9"] sets
    /// p1's hp to the converted 500 and i9's soluong to "3".
    /// </summary>
    public static void UpdataThucAn(JArray data)
    {
        var idsk = data[0].ToString();
        var typedong = data[1].ToString(); 
        var idDong = data[2].ToString();
        var countDong = Cover.CoverGiaTriChiSo(data[3]);
        var countitem = data[4].ToString();
        var idItem = data[5].ToString();
        var player = CallUI.GetMy(idsk);
        if (player)
        {
            player.My.info.chiso[typedong == "1" ? "hp" : "mp"] = countDong;
            // Only hp changes are mirrored to the group panel, using hpmax from the already
            // updated chiso.
            if (typedong == "1" && GroupPlayers.Instance.HaveInGroup(idsk))
            {
                GroupPlayers.Instance.UpdateHp(idsk, player.My.info.chiso["hp"], player.My.info.chiso["hpmax"]);
            }

            var item = player.My.ruong.data.Find(x => x["id"].ToString() == idItem);
            if (item != null)
            {
                item["soluong"] = countitem;
            }
            var jo = new JObject();
            jo.Add("from", idsk);
            jo.Add("who", typedong);
            jo.Add("type", "conghp");
            jo.Add("value", idDong);
            Skill.SetSkill(jo);
        }

        // This runs even when GetMy found no player, so the local notice still closes.
        if (idsk == Cache.Id)
        {
            CallUI.CloseNotice();
        }
    }

    /// <summary>
    /// Replaces the player's trangbi, info, skin and ruong wholesale with the server copies in
    /// data[1..4].
    /// </summary>
    public static void UpdateItem(JArray data)
    {
        var id = data[0].ToString();
        var trangbi = data[1].ToObject<Dictionary<string, string>>();
        var info = data[2].ToObject<UsersInfoClass>();
        var skin = data[3].ToObject<Dictionary<string, string>>();
        var ruong = data[4].ToObject<UsersRuongClass>();
        var player = CallUI.GetMy(id);
        if (player)
        {
            player.My.trangbi = trangbi;
            player.My.info = info;
            player.My.skin = skin;
            player.My.ruong = ruong;
        }

        if (id == Cache.Id)
        {
            CallUI.CloseNotice();
        }
    }
    
    /// <summary>
    /// Only data[1], the error code, is read. Codes 2, 6 and 8 just close the notice. An unknown
    /// code such as "9" replaces %s in item_err_code.
    /// </summary>
    public static void UpdateNoticeItem(ArrayList data)
    {
        CallUI.CloseNotice();
        var err = data[1].ToString();
        var msg = "";
        if (err == "1") msg = Msg.Sub("item_dont_use_hp");
        else if (err == "2") return;
        else if (err == "3") msg = Msg.Sub("item_dont_err3");
        else if (err == "4") msg = Msg.Sub("item_dont_level");
        else if (err == "5") msg = Msg.Sub("item_dont_charID");
        else if (err == "6") return;
        else if (err == "7") msg = Msg.Sub("item_err_underfind");
        else if (err == "8") return;
        else
        {
            msg = Msg.Sub("item_err_code");
            msg = msg.Replace("%s", err);
        }

        // The notice is skipped when the resolved text is empty.
        if (msg.Length >= 1)
            CallUI.Notice(msg, true);
    }
    
    /// <summary>
    /// The layout is [id, info, skill list, ruong]. Only the local player sees the success notice.
    /// </summary>
    public static void UpdateUseFruit(JArray t)
    {
        var id = t[0].ToObject<string>();
        var info = t[1].ToObject<UsersInfoClass>();
        var skill = t[2].ToObject<List<JArray>>();
        var ruong = t[3].ToObject<UsersRuongClass>();
        var player = CallUI.GetMy(id);
        if (player)
        {
            player.My.info = info;
            player.My.ruong = ruong;
            player.My.skill = skill;
        }

        if (id == Cache.Id)
        {
            CallUI.Notice(Msg.Sub("taq_use_success"), true);
        }
    }
    
    /// <summary>
    /// Being async void, this cannot be awaited by callers. The local notice closes before any
    /// parsing, and My.skin is assigned only after LoadAsset(skin) completes.
    /// </summary>
    public static async void UpdateSkinPlayer(JArray t)
    {
        var id = t[0].ToObject<string>();
        if (id == Cache.Id)
        {
            CallUI.CloseNotice();
        }
        var trangbi = t[1].ToObject<Dictionary<string, string>>();
        var info = t[2].ToObject<UsersInfoClass>();
        var skin = t[3].ToObject<Dictionary<string, string>>();
        var ruong = t[4].ToObject<UsersRuongClass>();
        var player = CallUI.GetMy(id);
        if (player)
        {
            player.My.trangbi = trangbi;
            player.My.ruong = ruong;
            player.My.info = info;
            await player.LoadAsset(skin);
            player.My.skin = skin;
            player.LoadAsset();
            player.UpdateAction(player.My.action.action);
            // When CheckChamDatz holds, y is reset to GetYDat before the name, collider and speed
            // refresh.
            if (player.CheckChamDatz())
            {
                var y = player.GetYDat();
                player.SetY(y);
            }
            player.CallUpdateName();
            player.UpdateSizeCollider();
            player.UpdateSpeed();
        }
    }
}
