/*
 * Static helpers for the local player: reading fields of the cached player record, refreshing the
 * on-screen quest line, building the death menu, sending requests through Socket, deciding whether
 * PK attacks are allowed, and checking bag capacity over the cached item list.
 * ReloadQuestInScreen, GetBoxHave, LaySoLuongVatPham and CheckBoxBag check that Cache.My exists
 * first. The other helpers that read Cache.My use it without a check, so they need a loaded
 * player. Item capacity is counted over entries whose "active" field equals "hanhtrang".
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

public class MyAction
{

    private static void UpdateTextQuest(string t)
    {
        CacheGameObject.Question.text = t;
    }

    public static void ReloadQuestInScreen()
    {
        // When there is no player, the quest text is blanked instead of being read.
        if (!Cache.My || Cache.My == null)
        {
            UpdateTextQuest("");
            return;
        }

        // index selects the quest in Cache.NhiemVu, index2 selects the step inside that quest's
        // "data" list, and have is the progress count shown against "need".
        var quest = Cache.My.My.info.nhiemvu;

        var index = quest.index;
        var index2 = quest.index2;
        var have = quest.have;

        if (index > Cache.NhiemVu.Count - 1)
        {
            UpdateTextQuest("");
            return;
        }
        var info = Cache.NhiemVu[index];
        if (info["data"] == null)
        {
            UpdateTextQuest("");
            return;
        }

        List<JObject> a = info["data"].ToObject<List<JObject>>();
        // Unlike the other guards, an out-of-range step returns without clearing the text, so the
        // previous quest line stays on screen.
        if (index2 > a.Count - 1)
        {
            return;
        }

        var q = a[index2];
        var title = Msg.Sub(Cover.String(q["title"]));

        string num = "";
        // Example: with have = 3, need "10" and a type other than "talk", the line reads "-
        // <title> (3/10)". A "talk" step shows only "- <title> ".
        if (Cover.String(q["type"]) != "talk")
        {
            num = "(" + have + "/" + Cover.String(q["need"]) + ")";
        }

        var T = "- " + title + " " + num;
        UpdateTextQuest(T);
    }

    public static bool HaveSkill(string id)
    {
        // Each skill entry is an indexed list, and its first element is compared to id as a
        // string.
        var index = Cache.My.My.skill.FindIndex(e => e[0].ToString() == id);
        if (index >= 0)
        {
            return true;
        }
        return false;
    }

    public static void SendPosToServer()
    {
        var id = "-2";
        // The position is sent as "x|y" using the default float ToString, so the decimal separator
        // follows the current culture.
        var p = Cache.My.transform.position.x.ToString() + "|" + Cache.My.transform.position.y.ToString();
        Socket.SendString(id, p);
    }

    public static void MenuDie()
    {
        List<ArrayList> menu = new List<ArrayList>();
        // Each entry pairs a text key with an Action. The first entry's Action is empty, so
        // choosing it sends no request.
        menu.Add(new ArrayList { "dungnhin", new Action(() => { }) });
        menu.Add(new ArrayList { "hoisinh", new Action(HoiSinh) });
        menu.Add(new ArrayList { "velang", new Action(VeLang) });

        CallUI.OpenMenu("kietsuc", menu);
    }

    private static void VeLang()
    {
        CallUI.Wait();
        Socket.Send("-1", new JArray { 35, 2 });
    }

    private static void HoiSinh()
    {
        // The request is only sent when tien.beri is at least 1000; below that a notice is shown
        // and nothing goes to the server.
        if (MyAction.My().tien.beri < 1000)
        {
            CallUI.Notice(Msg.Sub("hoisinh_need"), true);
            return;
        }

        CallUI.Wait();
        Socket.Send("-1", new JArray { 35, 1 });
    }

    public static UsersClass My()
    {
        return Cache.My.My;
    }

    public static void SendChangeZone()
    {
        // A zone change is refused with a notice while hp is zero or below.
        var hp = MyAction.HP();
        if (hp <= 0)
        {
            CallUI.Notice(Msg.Sub("doikhu_hp_bar"), true);
            return;
        }
        Socket.Send("-2", new JArray { 6 });
    }

    public static Dictionary<string, int> GetChiSo(string id = null)
    {
        return CallUI.GetMy(id).My.info.chiso;
    }

    public static int HP()
    {
        return Cache.My.My.info.chiso["hp"];
    }

    public static void KietSuc(string id)
    {
        SkillCollider.Add(id, "chet", "eff", "die_" + id, null);
    }
    public static void Pk(byte id)
    {
        CallUI.CloseSetting();
        Socket.Send("-1", new JArray { 34, id });
    }

    public static bool AllowAttack(byte fromPk, byte toPk)
    {
        // A value of 9 on either side allows the attack. Otherwise both values must be nonzero,
        // and then an 8 on either side or two different values allow it. Examples: (3,5) is true,
        // (3,3) is false, (0,5) is false, and (8,8) is true.
        if (fromPk == 9 || toPk == 9)
        {
            return true;
        }
        else
        {
            if (fromPk > 0 && toPk > 0)
            {
                if (fromPk == 8 || toPk == 8) // 1 trong 2 không tham gia
                {
                    return true;
                }

                if (fromPk != toPk)
                {
                    return true;
                }
            }

        }
        return false;
    }

    public static void ResetWhenLogin()
    {
        CacheGameObject.Players.Clear();
        FriendsControllers.Instance.DelTelGame();
        SmsListControllers.Instance.ResetDataSMS();
    }

    public static long DiemRenLuyen()
    {
        return Cache.My.My.info.coban.renluyen;
    }

    public static long DiemRenLuyenAll()
    {
        return Cache.My.My.info.coban.renLuyenAll;
    }

    public static void NoticeBarUpdateItem(string idItem, int quantity = 1)
    {
        // If the id is unknown, no notice is shown.
        JObject item = Cache.GetItem(idItem);
        if (item == null)
        {
            return;
        }

        string nameItem = Cover.String(item["name"]);
        nameItem = Msg.Sub(nameItem);
        string type = Cover.String(item["type"]);
        string a = "";
        // Equipment messages fill only the x_v1 name placeholder. Other item types also put the
        // quantity into x_v2.
        if (type == "trangbi")
        {
            a = Msg.Sub("pick_item_alone_success");
            a = a.Replace("x_v1", nameItem);
        }
        else
        {
            a = Msg.Sub("pick_item_all_success");
            a = a.Replace("x_v1", nameItem);
            a = a.Replace("x_v2", quantity.ToString());
        }

        CallUI.NoticeBar(a);
    }

    /// <summary>
    /// Lấy số vật phẩm còn lại trong hành trang
    /// </summary>
    /// <returns></returns>
    public static int GetBoxHave()
    {
        if (Cache.My == null)
        {
            return 0;
        }
        // Free slots are the bag maximum minus the number of "hanhtrang" entries. Example: a
        // maximum of 40 with 33 entries gives 7.
        return Cache.My.My.ruong.max - Cache.My.My.ruong.data.FindAll(p => Cover.String(p["active"]) == "hanhtrang").Count;
    }

    /// <summary>
    /// Lấy số lượng item còn lại
    /// </summary>
    /// <param name="idItem"></param>
    /// <returns></returns>
    public static int LaySoLuongVatPham(string idItem)
    {
        if (Cache.My == null)
        {
            return 0;
        }
        // Only the first matching stack is read, so other stacks of the same id are not added in.
        var itemFind = Cache.My.My.ruong.data.Find(q => Cover.String(q["item"]) == idItem && Cover.String(q["active"]) == "hanhtrang");
        if (itemFind == null)
        {
            return 0;
        }

        int soluong = Cover.Int(itemFind["soluong"]);
        return soluong;
    }

    /// <summary>
    /// == -1: đủ diều kiện nhưng nếu thêm full ô
    /// 0: ko đủ điều kiện
    /// else: thêm đc bao nhiêu item
    /// </summary>
    /// <param name="idItem"></param>
    /// <param name="soluong"></param>
    /// <returns></returns>
    public static int CheckBoxBag(string idItem, int soluong = 1)
    {
        if (Cache.My == null)
        {
            return 0;
        }

        var itemHanhTrang = Cache.GetItem(idItem);
        if (itemHanhTrang == null)
        {
            return 0;
        }

        var boxHanhTrang = Cache.My.My.ruong.data.FindAll(p => Cover.String(p["active"]) == "hanhtrang").Count;
        var boxHanhTrangMax = Cache.My.My.ruong.max;
        // An item whose "max" is below 1 is treated as stacking up to 9999 per slot.
        var maxInBox = 9999;
        if (Cover.Int(itemHanhTrang["max"]) >= 1)
        {
            maxInBox = Cover.Int(itemHanhTrang["max"]);
        }

        if (Cover.String(itemHanhTrang["type"]) == "trangbi")
        {
            // Equipment uses one slot each and is refused when the bag would pass capacity.
            if (boxHanhTrang + soluong > boxHanhTrangMax)
            {
                return 0;
            }
        }
        else
        {
            // A new stack needs at least one free slot. An existing stack must stay within
            // maxInBox: with max 99, 95 already held and 5 more, 100 is over 99, so the result is
            // -1.
            var itemFind = Cache.My.My.ruong.data.Find(q => Cover.String(q["item"]) == idItem && Cover.String(q["active"]) == "hanhtrang");
            if (itemFind == null)
            {
                if (boxHanhTrang >= boxHanhTrangMax)
                {
                    return 0;
                }
            }
            else
            {
                int soluongInBox = Cover.Int(itemFind["soluong"]);

                if (soluongInBox + soluong > maxInBox)
                {
                    return -1;
                }
            }
        }

        // The result is the bag's free slot count, not an item count. Example: a maximum of 40
        // with 38 used returns 2 for any accepted soluong.
        return boxHanhTrangMax - boxHanhTrang;
    }
}
