/*
 * Keeps the local player's clan state in static fields and keeps it in step with the server.
 * Request methods send messages on the "-7" socket channel, each led by a different number.
 * Handler methods take JArray pushes, then replace or patch the cached ClanData and refresh the
 * member panel or in-map players. Most reads check HaveClan first and fall back to 0, false or
 * "None". NonClan drops the cache when the local player leaves.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main;
using UnityEngine;


public class Clan
{
    #region Var

    //Du lieu
    private static ClanData _data;
    
    //Icon cost
    public static List<ClassIconCost> IconCost = new ();
    
    //Exp Clan
    public static List<int> ExpClan = new ();

    public static Dictionary<string, ClanDataTiemNang> TiemNang = new();
    #endregion

    #region Get Tiem Nang Part
    /// <summary>
    /// Reads the points put into the named stat from the cached tiemnang map; a missing key or no
    /// clan gives 0 instead of throwing.
    /// </summary>
    public static byte GetTiemNangDaCong(string nameValue)
    {
        if (!HaveClan()) return 0;

        if (_data.bang.tiemnang.ContainsKey(nameValue))
            return _data.bang.tiemnang[nameValue];
        else return 0;
    }

    public static short GetTiemNangCon()
    {
        if (!HaveClan()) return 0;

        return _data.bang.tiemnangcon;
    }
    #endregion

    public static string GetOwn()
    {
        if (!HaveClan()) return "None";

        ClanDataMember member = GetData().member.Find(e => e.role == 3);
        if (member != null) return member.name;
        else return "None";

    }

    /// <summary>
    /// An empty id means the local player (Cache.Id). A null Cache.Id, no clan, or an id not in the
    /// member list all give role 0.
    /// </summary>
    public static byte GetRole(string id = "")
    {
        if (id == "") id = Cache.Id;
        if (id == null) return 0;

        if (!HaveClan()) return 0;

        ClanDataMember member = GetData().member.Find(e => e.id == id);

        if (member != null) return member.role;
        return 0;
    }




    #region code
    #region value
    private static bool _haveBag = false;
    #endregion
    public static bool IsOwn()
    {
        if (!HaveClan()) return false;
        return false;
    }

    public void UpdateHaveBag(bool t)
    {
        _haveBag = t;
    }


    public static void NonClan()
    {
        _haveBag = false;
        _data = null;
    }

    public static ClanData GetData()
    {
        return _data;
    }


    public static bool HaveClan()
    {
        if (GetData() == null || GetData().bang.id == -1)
            return false;
        return true;
    }


    public static void LoadRole()
    {
        Socket.Send("-7", new JArray { 13, Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)) });
    }

    /// <summary>
    /// t[0] is the new role and t[1] the member id. The cached member is patched first, and that
    /// member's row is refreshed only if the panel has already built one.
    /// </summary>
    public static void UpdateRightInListData(JArray t)
    {
        string id = Cover.String(t[1]);
        byte type = Cover.Byte(t[0]);

        //Ca nhan trong bang
        ClanDataMember member = GetData().member.Find(e => e.id == id);

        if (member != null)
        {
            member.role = type;
            ClanIndexMenberChild menberBase = ClanIndexMenbersPanelControllers.Instance.GetList().Find(e => e.GetID() == id);

            if (menberBase)
            {
                menberBase.UpdateProfile(member);
            }
        }

        
    }

    public static void UpdateRolePlayerInMap(JArray t)
    {
        byte type = Cover.Byte(t[0]);

        //Ca nhan trong map
        var playerMap = CallUI.GetMy(Cover.String(t[1]));
        if (playerMap)
        {
            playerMap.My.info.clan.role = type;
            playerMap.CallUpdateName();
        }

    }

    /// <summary>
    /// Clears the clan fields of the in-map player with id t[0], so the name tag redraws without a
    /// clan. If that id is the local player, the cached clan data is dropped too.
    /// </summary>
    public static void KhongCoClan(JArray t)
    {

        string id = t[0].ToObject<string>();
        //Ca nhan trong map
        var playerMap = CallUI.GetMy(id);
        if (playerMap)
        {
            playerMap.My.info.clan.icon = -1;
            playerMap.My.info.clan.name = "";
            playerMap.My.info.clan.role = 0;
            playerMap.My.info.clan.id = -1;
            playerMap.CallUpdateName();
        }

        if (id == Cache.Id)
            Clan.NonClan();
        
    }

    public static void GetProfileClan()
    {
        Socket.Send("-7", new JArray { 4, Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)) });
    }

    public static float GetPercent()
    {
        if (!HaveClan()) return 0;

        // A level at or past the end of ExpClan gives a fixed 99.99 without indexing the table.
        // Otherwise, level 2 with ExpClan[2] = 500 and exp 250 gives 250 / 500 * 100 = 50.
        if (GetData().bang.level >= ExpClan.Count)
            return 99.99f;

        long exp = GetData().bang.exp;
        int level = GetData().bang.level;

        int maxExp = ExpClan[level];

        // Both operands are cast to float so the fraction survives; integer division would give 0
        // for any exp below maxExp.
        return (float)exp / (float)maxExp * 100;
    }

    
    
    public static void HandleDataClanFromSocket(JArray t)
    {
        HandleDataClanCreateFromJObject(t[0].ToObject<JObject>());
    }
    
    public static void HandleDataClanCreateFromJObject(JObject t)
    {
        var list = ClanIndexMenbersPanelControllers.Instance;
        // Rows are destroyed before the data is replaced. On the next Open the row count, now 0,
        // differs from any non-empty member list, so the panel rebuilds.
        list.DeleteList();
        _data = t.ToObject<ClanData>();
    }

    public static void ClanCreateSuccessNotice(JArray t)
    {
        long ruby = t[0].ToObject<long>();
        Cache.My.My.tien.ruby = ruby;

        CallUI.CloseBox();
        CallUI.Notice(Msg.Sub("clan_create_success"));
        
    }

    /// <summary>
    /// t holds the stat name, its new points, the id of the player who changed it, and the points
    /// left. The cache is patched only while a clan is loaded, and the panel reopens only for the
    /// changer. BuffClan is sent in every case.
    /// </summary>
    public static void UpdateTiemNang(JArray t)
    {
        string name = Cover.String(t[0]);
        byte number = Cover.Byte(t[1]);
        string idChange = Cover.String(t[2]);
        short tiemNangCon = t[3].ToObject<short>();

        if (HaveClan())
        {
            _data.bang.tiemnangcon = tiemNangCon;
            _data.bang.tiemnang[name] = number;
        }


        if (idChange == Cache.Id)
        {
            CallUI.OpenBox("clanpanel", "clantiemnang","");
            CallUI.CloseNotice();
        }

        BuffClan();
    }

    public static void UpdateChiSoClan(JArray t)
    {
        Dictionary<string, int> chiso = Cover.CoverChiSo(t[0]);
        string id = Cover.String(t[1]);

        var pl = CallUI.GetMy(id);
        if (pl)
            pl.My.info.chiso = chiso;
    }

    public static void UpdateStatusOnline(JArray t)
    {
        string id = Cover.String(t[0]);
        var skin = t[1].ToObject<Dictionary<string, string>>();
        bool online = Cover.Byte(t[2]) == 1;
        

        if(!HaveClan()) return;
        ClanDataMember member = GetData().member
            .Find(e => e.id == id);

        if(member != null)
        {
            member.online = online;
            member.skin = skin;
            ClanIndexMenbersPanelControllers.Instance.UpdateMember(member);
        }
        
        
    }

    public static void BuffClan()
    {
        Socket.Send("-7", new JArray() { 15,Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30))});
    }

    public static void XinVaoClan(int id)
    {
        CallUI.Wait();
        Socket.Send("-7", new JArray { 5, id, Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)) });
    }

    
    
    private static void Notice(string msg)
    {
        CallUI.Notice(Msg.Sub(msg));
    }

    public static void MoiClan(string id)
    {
        if (!HaveClan())
        {
            Notice("clan_valid_id");
            return;
        }
            

        // Per the role codes on ClanDataMember, role 1 (ordinary) or 0 (unknown) cannot invite.
        if (GetRole() <= 1)
        {
            Notice("clan_duyet_tv");
            return;

        }

        var p = CallUI.GetMy(id);
        // The already-in-clan check runs only when the target is loaded in the map; otherwise the
        // invite is sent without it.
        if (p && p.My.info.clan.id >= 1)
        {
            Notice("clan_duyet_hasClan");
            return;
        }

        CallUI.Wait();
        Socket.Send("-7", new JArray { 10, id, Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)) });
        
        
    }


    private static void SubmitLoiMoi(string keycode, bool agree)
    {
        if (Clan.HaveClan())
        {
            Notice("clan_have");
            return;
        }

        //gui
        Socket.Send("-7", new JArray() { 11,keycode,
            (agree ? 1 : 2), // 1 la co 2 la ko
            Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)) });

    }

    public static void XuLyLoiMoiVaoBang(JArray t)
    {
        string fromName = Cover.String(t[0]);
        string fromClan = Cover.String(t[1]);
        string keyCode = Cover.String(t[2]);

        // @ is replaced by the inviter's name and # by the clan name. Both buttons answer with the
        // keycode from t[2], one to accept and one to decline.
        CallUI.Notice(Msg.Sub("clan_moi_show").Replace("@", fromName).Replace("#", fromClan), () =>
        {
            SubmitLoiMoi(keyCode, true);
        }, Msg.Sub("clan_xin_acp"), () =>
        {
            SubmitLoiMoi(keyCode, false);
        }, Msg.Sub("clan_xin_no"));
    }
    #endregion
}
