using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main.BoxUI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
public class ClanIndexPanelControllers : BoxBase
{
    public static ClanIndexPanelControllers Instance;
    [SerializeField] private TextMeshProUGUI nameCLan;
    [SerializeField] private TextMeshProUGUI nameUsers;
    [SerializeField] private TextMeshProUGUI menberClan;
    [SerializeField] private TextMeshProUGUI levelClan;
    [SerializeField] private TextMeshProUGUI noticeClan;
    [SerializeField] private GameObject formEditNotice;
    [SerializeField] private TextMeshProUGUI ruby;
    [SerializeField] private TextMeshProUGUI beri;
    public override void Open()
    {
        // The order of the || matters: GetData() is tested for null before bang.id is read, and an
        // id of -1 is treated as having no clan.
        if(Clan.GetData() == null || Clan.GetData().bang.id == -1){
            CallUI.CloseBox();
            CallUI.Notice(Msg.Sub("clan_nojoin"));
            return;
        }
        // Only reached with valid clan data, which UpdateInfomationClan reads without further null
        // checks.
        UpdateInfomationClan();
    }
    public void ButtonClickChangeNotice(){
        // A role of zero or below cannot open the editor; EditClanNoticeControllers checks the
        // role again before it sends.
        if(Clan.GetRole() <= 0) return;
        formEditNotice.SetActive(true);
    }
    private void Notice(string t){
        CallUI.Notice(Msg.Sub(t));
    }
    private void SendNhanNhiemVu(byte t){
        CallUI.Wait();
        Socket.Send("-7",new JArray{16,t});
    }
    public void NangCapClan(){
        if(!Clan.HaveClan()) return;
        CallUI.Wait();
        Socket.Send("-7",new JArray(20));
    }
    /// <summary>
    /// Expects t as [beri, ruby, level, exp, tiemnangcon] in that order; it only updates the stored
    /// data and does not redraw the text fields.
    /// </summary>
    public void CallUpdatedLevel(JArray t){
        if(!Clan.HaveClan()) return;
        Clan.GetData().bang.beri = t[0].ToObject<long>();//beri
        Clan.GetData().bang.ruby = t[1].ToObject<long>();//ruby
        Clan.GetData().bang.level = t[2].ToObject<int>();//lv
        Clan.GetData().bang.exp = t[3].ToObject<long>();//exp
        Clan.GetData().bang.tiemnangcon = t[4].ToObject<short>();
    }
    /// <summary>
    /// Expects t as [memberId, clanBeri, clanRuby, memberBeri, memberRuby]; the clan totals are
    /// replaced by the sent values, not added to.
    /// </summary>
    public void CallQuyenGopData(JArray t){
        if(!Clan.HaveClan()) return;
        string id = t[0].ToObject<string>();
        long beri = t[1].ToObject<long>();
        long ruby = t[2].ToObject<long>();

        Clan.GetData().bang.ruby = ruby;
        Clan.GetData().bang.beri = beri;

        // Members are matched by string id; if no member matches, only the clan totals change.
        ClanDataMember data = Clan.GetData().member.Find(e=>e.id == id);
        if(data != null){
            data.beri = t[3].ToObject<long>();
            data.ruby = t[4].ToObject<long>();

            // The row lookup can fail when the member list has not been built, so the Unity object
            // is null-checked before UpdateProfile.
            ClanIndexMenberChild childMenber = ClanIndexMenbersPanelControllers.Instance.GetList().Find(e=>e.GetID() == id);
            if(childMenber){
                childMenber.UpdateProfile(data);
            }
        }
    }
    /// <summary>
    /// Type 1 is checked against the player's beri and type 2 against ruby; any other type is sent
    /// without a balance check. A value of zero or below, or a missing Cache.My, returns without
    /// any notice.
    /// </summary>
    private void SendQuyenGop(int value,byte type){
        if(value <= 0) return;
        if(Cache.My == null) return;
        if(type == 1){
            // For example, a value of 1000000 with 500000 beri shows the clan_quyen_money notice
            // and sends nothing.
            if(value > Cache.My.My.tien.beri){
                CallUI.Notice(Msg.Sub("clan_quyen_money"));
                return;
            }
        }
        if(type == 2){
            if(value > Cache.My.My.tien.ruby){
                CallUI.Notice(Msg.Sub("clan_quyen_money"));
                return;
            }
        }
        CallUI.Wait();
        Socket.Send("-7",new JArray{19,value,type});
    }
    public void CallQuyenGop(){
        if(!Cache.My) return;
        // The player's own clan id is checked here, not Clan.GetData(); -1 means no clan.
        if(Cache.My.My.info.clan.id == -1) { CallUI.Notice(Msg.Sub("no_clan_Qgp")); return;}
        // Four ruby amounts (1, 10, 100, 1000, type 2) and four beri amounts (100000 up to
        // 100000000, type 1); the balance check in SendQuyenGop runs when an entry is clicked, not
        // when the menu opens.
        List<ArrayList> list = new List<ArrayList>{
            new ArrayList{
                Msg.Sub("clan_qp_rb_1"),
                new System.Action(()=>
                {
                    SendQuyenGop(1,2);
                })
            },
            new ArrayList{
                Msg.Sub("clan_qp_rb_2"),
                new System.Action(()=>
                {
                    SendQuyenGop(10,2);
                })
            },
            new ArrayList{
                Msg.Sub("clan_qp_rb_3"),
                new System.Action(()=>
                {
                    SendQuyenGop(100,2);
                })
            },
            new ArrayList{
                Msg.Sub("clan_qp_rb_4"),
                new System.Action(()=>
                {
                    SendQuyenGop(1000,2);
                })
            },

            new ArrayList{
                Msg.Sub("clan_qp_br_1"),
                new System.Action(()=>
                {
                    SendQuyenGop(100000,1);
                })
            },
            new ArrayList{
                Msg.Sub("clan_qp_br_2"),
                new System.Action(()=>
                {
                    SendQuyenGop(1000000,1);
                })
            },
            new ArrayList{
                Msg.Sub("clan_qp_br_3"),
                new System.Action(()=>
                {
                    SendQuyenGop(10000000,1);
                })
            },
            new ArrayList{
                Msg.Sub("clan_qp_br_4"),
                new System.Action(()=>
                {
                    SendQuyenGop(100000000,1);
                })
            }
        };
        CallUI.OpenMenu(Msg.Sub("clan_quyengop"),list);
    }
    private void NhanNhiemVu(){
        UsersClass My = Cache.My.My;
        // A non-empty nhiemVuClan.id stops here without a menu; the quest_finish notice appears
        // only while have is below need.
        if(My.info.nhiemVuClan.id != ""){
            if(My.info.nhiemVuClan.have < My.info.nhiemVuClan.need){
                Notice("quest_finish");
            }
            return;
        }
        // Each of the four entries sends SendNhanNhiemVu with its own byte, 1 to 4.
        List<ArrayList> list = new List<ArrayList>{
            new ArrayList{
                Msg.Sub("quest_clan_1"),
                new System.Action(()=>
                {
                    SendNhanNhiemVu(1);
                })
            },
            new ArrayList{
                Msg.Sub("quest_clan_2"),
                new System.Action(()=>
                {
                    SendNhanNhiemVu(2);
                })
            },
            new ArrayList{
                Msg.Sub("quest_clan_3"),
                new System.Action(()=>
                {
                    SendNhanNhiemVu(3);
                })
            },
            new ArrayList{
                Msg.Sub("quest_clan_4"),
                new System.Action(()=>
                {
                    SendNhanNhiemVu(4);
                })
            }
        };
        CallUI.OpenMenu(Msg.Sub("questclan"),list);
    }
    private void HoanThanhNhiemVu(){
        CallUI.Wait();
        Socket.Send("-7",new JArray(18));
    }
    private void HuyNhiemVu(){
        // Request 17 is sent only from the confirmation callback, and without CallUI.Wait.
        CallUI.Notice(Msg.Sub("quest_huy_notice"),()=>{
            Socket.Send("-7",new JArray(17));
        });
    }
    /// <summary>
    /// Exactly one entry is offered: an empty id leads to NhanNhiemVu, have &gt;= need to
    /// HoanThanhNhiemVu, and anything else to HuyNhiemVu. For example, with have 3 and need 5 only
    /// the HuyNhiemVu entry is shown.
    /// </summary>
    public void CallQuestClan(){
        if(!Cache.My) return;
        UsersClass My = Cache.My.My;
        if(My.info.clan.id == -1){
            CallUI.Notice(Msg.Sub("quest_noclan"));
            return;
        }
        List<ArrayList> list = new List<ArrayList>();
        UsersInfoNhiemVuClanClass d = My.info.nhiemVuClan;
        if(d.id == ""){
            list.Add(new ArrayList{
                Msg.Sub("quest_nh"),
                new System.Action(()=>
                {
                    NhanNhiemVu();
                })
            });
        }else if(d.have >= d.need){
             list.Add(new ArrayList{
                Msg.Sub("quest_hoanthanh_clan"),
                new System.Action(()=>
                {
                    HoanThanhNhiemVu();
                })
            });
        }else{
             list.Add(new ArrayList{
                Msg.Sub("quest_hoanthanh_huy"),
                new System.Action(()=>
                {
                    HuyNhiemVu();
                })
            });
        }
        CallUI.OpenMenu(Msg.Sub("questclan"),list);
    }
    private void SetNotice(string msg){
        // An empty notice is replaced by the localized placeholder; msg must not be null, because
        // Length is read first.
        if(msg.Length <= 0) msg = Msg.Sub("clan_notice_empty");
        noticeClan.text = msg;
    }
    public void UpdateNoticeFromServer(JArray t){
        SetNotice(t[0].ToString());
    }
    public override void OpenClick(){
        CallUI.OpenBox("clanpanel","clanindex");
    }
    /// <summary>
    /// Expects t as [clanExp, memberId]; the clan exp is replaced, while the member's quest count
    /// is increased locally by one instead of being set from the server.
    /// </summary>
    public void UpdateQuestForClan(JArray t){
        if(!Clan.HaveClan()) return;
        long exp = t[0].ToObject<long>();
        string id = t[1].ToObject<string>();

        Clan.GetData().bang.exp = exp;
        ClanDataMember use = Clan.GetData().member.Find(e=>e.id == id);
        if(use != null){
            use.quest += 1;
            ClanIndexMenberChild child = ClanIndexMenbersPanelControllers.Instance.GetList().Find(e=>e.GetID() == id);
            if(child){
                child.UpdateProfile(use);
            }
        }
    }
    private void UpdateInfomationClan(){
        nameCLan.text = Clan.GetData().bang.name;
        SetNotice(Clan.GetData().bang.thongbao);
        // Current member count over capacity; for example, 12 members with bang.member 30 shows
        // "12/30".
        menberClan.text = Clan.GetData().member.Count.ToString() + "/" + Clan.GetData().bang.member.ToString();
        // Level followed by GetPercent to two decimals, for example "5 -  42.37%".
        levelClan.text = Clan.GetData().bang.level.ToString() + " -  " + Clan.GetPercent().ToString("0.00") + "%";
        nameUsers.text = Clan.GetOwn();
        ruby.text = Cover.NumberFormat(Clan.GetData().bang.ruby) + " " + Msg.Sub("ruby");
        beri.text = Cover.NumberFormat(Clan.GetData().bang.beri) + " " + Msg.Sub("beri");
        // The notice editor is hidden each time the info is redrawn, so opening the box always
        // starts with it closed.
        formEditNotice.SetActive(false);
    }
    public void OpenChatBoxClan(){
        CallUI.OpenBox("sms","viewsms","-276");
    }
    public void OpenListXinVao(){
        CallUI.OpenBox("clanpanel","clanmen_xin");
    }
    private void SubmitOut(){
        // Role 3 may not leave; the notice is shown and nothing is sent.
        if(Clan.GetRole() == 3){
            CallUI.Notice(Msg.Sub("clan_out_tt"));
            return;
        }
        CallUI.CloseBox();
        // The box is closed before sending; the payload is request 9 plus AesEncode of two random
        // strings of lengths 10 and 30.
        Socket.Send("-7",new JArray{9,Encode.AesEncode(Cover.RandomAz(10),Cover.RandomAz(30))});
    }
    public void RoiBang(){
        // SubmitOut runs only after the player confirms the warning.
        CallUI.Notice(Msg.Sub("clan_out_warn"),()=>{SubmitOut();});
    }
}
