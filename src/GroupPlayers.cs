using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Party panel: keeps one row per member uid, built from server messages on channel "-9", and sends
/// leave, hand-over, kick, invite and accept requests on the same channel.
/// </summary>
public class GroupPlayers : MonoBehaviour
{
    public static GroupPlayers Instance;

    /// <summary>
    /// pref
    /// </summary>
    [SerializeField]
    private GroupInfoPlayers demo;

    /// <summary>
    /// phần tử
    /// </summary>
    Dictionary<string, GroupInfoPlayers> _members = new Dictionary<string, GroupInfoPlayers>();

    /// <summary>
    /// lấy người chơi
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    PlayerBase GetPlayer(string uid)
    {
        // Returns the player object for this uid if one is present; callers test it with Unity's
        // implicit bool, so a missing or destroyed player counts as false.
        return CallUI.GetMy(uid);
    }

 

    /// <summary>
    /// ẩn hiện khi có người mới tham gia
    /// </summary>
    public void HideWhenNewJoin()
    {
        // Walks every member row and shows the health bar only for members whose player object is
        // currently found.
        foreach(var a in _members)
        {
            string uid = a.Key;
            if (CallUI.GetMy(uid))
            {
                UpdateShowBar(uid,true);
            }
            else
            {
                UpdateShowBar(uid, false);
            }
        }
    }

    /// <summary>
    /// cập nhật hiện bar
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="t"></param>
    public void UpdateShowBar(string uid, bool t)
    {
        // Unknown uids are ignored, so updates for non-members are harmless.
        if (_members.ContainsKey(uid))
        {
            _members[uid].ShowBar(t);
        }
    }
    /// <summary>
    /// cập nhật hp
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    public void UpdateHp(string uid, long min, long max)
    {
        if (_members.ContainsKey(uid))
        {
            // Ratio of current to max HP, e.g. 250 of 1000 gives 0.25. The float cast keeps the
            // division from truncating to 0; a max of 0 gives Infinity or NaN.
            _members[uid].UpdateBar((float) min / max);
        }
    }
    /// <summary>
    /// call rời nhóm
    /// </summary>
    public void Call4()
    {
        ActionRoiNhom();
    }

    /// <summary>
    /// có ở trong nhóm
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public bool HaveInGroup(string uid)
    {
        return _members.ContainsKey(uid);
    }
    
    /// <summary>
    /// Rời nhóm
    /// </summary>
    private void ActionRoiNhom()
    {
        // Sub-command 4 on "-9" asks to leave; the list is only cleared when the server answers.
        Socket.Send("-9", new JArray { 4 });
    }

    /// <summary>
    /// call nhường chủ nhóm
    /// </summary>
    /// <param name="uid"></param>
    public void Call5(string uid)
    {
        ActionNhuongChu(uid);
    }

    /// <summary>
    /// nhường chủ nhóm
    /// </summary>
    /// <param name="uid"></param>
    private void ActionNhuongChu(string uid)
    {
        // Checked locally first so non-leaders get a notice instead of a request; the server still
        // decides.
        if (IsPc())
        {
            Socket.Send("-9", new JArray { 5, uid });
        }
        else
        {
            CallUI.Notice(Msg.Sub("btn_no_right"), true);
        }
    }

    /// <summary>
    /// call kick người
    /// </summary>
    /// <param name="uid"></param>
    public void Call6(string uid)
    {
        KickPlayer(uid);
    }

    private void KickPlayer(string uid)
    {
        if (IsPc())
        {
            Socket.Send("-9", new JArray { 6, uid });
        }
        else
        {
            CallUI.Notice(Msg.Sub("btn_no_right"), true);
        }
    }

    /// <summary>
    /// có phải chủ
    /// </summary>
    public bool IsPc()
    {
        // The local player is leader only if present in the list and their row reports the right;
        // with no group this is always false.
        return _members.ContainsKey(Cache.Id) && _members[Cache.Id].GetRight();
    }

    /// <summary>
    /// lấy data
    /// </summary>
    private void GetData()
    {
        Socket.Send("-9", new JArray { 1 });
    }

    /// <summary>
    /// nhận server gửi
    /// </summary>
    /// <param name="t"></param>
    public void Server(JArray t)
    {
        // The first element selects the message kind; the remaining layout depends on that kind.
        byte type = Cover.Byte(t[0]);
        switch (type)
        {
            // ko có nhóm
            case 0:
                KhongCoNhom();
                break;
            // nhóm
            case 1:
                HaveGroup(t);
                break;
            // cập nhật nhóm
            case 2:
                // The server only signals a change here; the full list is fetched again with
                // sub-command 1.
                GetData();
                break;
            // update rời nhóm
            case 3:
                UsersRoiGroup(t);
                break;
            // gửi lời mời
            case 4:
                LoiMoiVao(t);
                break;
            // chấp nhận
            case 5:
                CallUI.CloseNotice();
                break;
            // có thành viên mới
            case 6:
                NewMem(t);
                break;
            // giải tán nhóm
            case 7:
                GiaiTanNhom();
                break;
            // update trưởng nhóm
            case 8:
                UpdateTruongNhom(t);
                break;
            // bị đuổi khỏi nhóm
            case 9:
                BiDuoi();
                break;
        }
    }

    /// <summary>
    /// bị đuổi
    /// </summary>
    private void BiDuoi()
    {
        CallUI.NoticeBar(Msg.Sub("btn_out_kick"));
    }

    /// <summary>
    /// update trưởng nhóm
    /// </summary>
    void UpdateTruongNhom(JArray t)
    {
        // Index 1 is the previous leader and index 2 the new one. Granting first and revoking
        // second means a repeated uid ends up without the right.
        string before = t[1].ToString();
        string now = t[2].ToString();
        if (_members.ContainsKey(now))
        {
            _members[now].UpdateRight(1);
        }
        if (_members.ContainsKey(before))
        {
            _members[before].UpdateRight(0);
        }
    }

    /// <summary>
    /// giải tán nhóm
    /// </summary>
    private void GiaiTanNhom()
    {
        // The list is cleared at once and a fresh fetch is also requested, which answers with
        // either "no group" or the current list.
        GetData();
        KhongCoNhom();
        CallUI.Notice(Msg.Sub("gr_outtt"),true);
    }

    /// <summary>
    /// thêm thành viên mới
    /// </summary>
    /// <param name="t"></param>
    private void NewMem(JArray t)
    {
        var uid = t[1].ToString();
        var name = t[2].ToString();
        // New members always join with role 0; leadership only changes through message 8.
        byte role =  0;
        GroupPlayersMembersClass a = new GroupPlayersMembersClass()
        {
            name = name,
            uid = uid,
            role = role
        };
        AddMemberToDictonary(a);
    }

    /// <summary>
    /// có lời mời vào nhóm
    /// </summary>
    /// <param name="t"></param>
    private void LoiMoiVao(JArray t)
    {
        // The key code from the invite is sent back unchanged when the player accepts.
        var keyCode = t[1].ToString();
        var name = t[2].ToString();
       CallUI.Notice(Msg.Sub("gr_send_moi_show").Replace("$", name),()=>
       {
           Acp(keyCode);
       });
    }

    /// <summary>
    /// chấp nhận vào nhóm
    /// </summary>
    /// <param name="keycode"></param>
    private void Acp(string keycode)
    {
        // Shows the wait overlay, which message 5 later closes.
        Wait();
        Socket.Send("-9", new JArray { 3, keycode });
    }

    /// <summary>
    /// update rời nhóm
    /// </summary>
    /// <param name="a"></param>
    private void UsersRoiGroup(JArray a)
    {
        print("nhận data rời nhóm");
        // Index 1 is the display name and index 2 the uid, the reverse of the order used by
        // messages 6 and 8.
        var name = a[1].ToString();
        var uid = a[2].ToString();
        if (_members.ContainsKey(uid))
        {
            // Row destroyed before the key is removed so no orphaned object stays behind.
            Destroy(_members[uid].gameObject);
            _members.Remove(uid);
            CallUI.NoticeBar(Msg.Sub("gr_out").Replace("$",name));
            var playerta = GetPlayer(uid);
            if (playerta)
            {
                // Refreshes the leaving player's name tag, presumably because it reflects group
                // membership.
                playerta.CallUpdateName();
            }
        }
    }

    /// <summary>
    /// wait
    /// </summary>
    private void Wait()
    {
        CallUI.Wait();
    }

    /// <summary>
    /// mời th viên
    /// </summary>
    /// <param name="id"></param>
    public void Call3(string id)
    {
        MoiThanhVien(id);
    }

    /// <summary>
    /// mời
    /// </summary>
    /// <param name="id"></param>
    private void MoiThanhVien(string id)
    {
        Wait();
        Socket.Send("-9", new JArray { 2, id });
    }

    /// <summary>
    /// có nhóm
    /// </summary>
    /// <param name="t"></param>
    private void HaveGroup(JArray t)
    {
        // The full list replaces the current one: rows are cleared before re-adding, so a repeated
        // list cannot duplicate members.
        List<GroupPlayersMembersClass> a = t[1].ToObject<List<GroupPlayersMembersClass>>();
        KhongCoNhom();
        foreach (GroupPlayersMembersClass q in a)
        {
            AddMemberToDictonary(q);
        }
    }

    /// <summary>
    /// thêm vào biến class quản lý
    /// </summary>
    /// <param name="k"></param>
    private void AddMemberToDictonary(GroupPlayersMembersClass k)
    {
        // Duplicate uids are skipped, keeping one row per member.
        if (_members.ContainsKey(k.uid))
        {
            return;
        }

        // Cloned from the hidden template; the clone is activated only after its data is filled
        // in.
        var s = Instantiate(demo, transform);
        _members.Add(k.uid, s);
        s.UpdateInformation(k.name, k.uid, k.role);
        var player = GetPlayer(k.uid);
        if (player)
        {
            player.CallUpdateName();
        }
        s.gameObject.SetActive(true);
    }


    /// <summary>
    /// Refreshes each member's name tag and destroys their row. Clearing comes after the loop
    /// because the dictionary cannot change while it is being enumerated.
    /// </summary>
    private void KhongCoNhom()
    {
        foreach (var a in _members)
        {
            var z = a.Key;
            var player = GetPlayer(z);
            if (player)
            {
                player.CallUpdateName();
            }
            Destroy(a.Value.gameObject);
        }
        _members.Clear();
    }

    public void FirstLogin()
    {
        KhongCoNhom();
    }

    private void Awake()
    {
        // The template is hidden so only clones show; clones are activated one by one.
        demo.gameObject.SetActive(false);
    }
}

public class GroupPlayersMembersClass
{
    public byte role = 0;
    public string name = "";
    public string uid = "";
}
