using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// One clan member row: look, name, level, rank, online state, quests done and donations. A click
/// opens a menu; ranks above the member's own also get kick and, for the captain, rank changes.
/// </summary>
public class ClanIndexMenberChild : MonoBehaviour
{
    [SerializeField] private ShowSpriteUI sprite;
    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private TextMeshProUGUI textLevel;
    [SerializeField] private TextMeshProUGUI textRole;
    [SerializeField] private TextMeshProUGUI textOnline;
    [SerializeField] private TextMeshProUGUI textQuest;
    [SerializeField] private TextMeshProUGUI textQuyenGop;

    private ClanDataMember _data;

    public string GetID()
    {
        return _data != null ? _data.id : "";
    }

    public void UpdateProfile(ClanDataMember t)
    {
        _data = t;
        sprite.UpdateSkin(t.skin);
        sprite.UpdateAction("dungyen");
        textName.text = t.name;
        textLevel.text = t.level.ToString();
        textRole.text = Msg.Sub("clan_role_" + t.role);
        textOnline.text = t.online ? Msg.Sub("fri_on") : Msg.Sub("fri_off");
        textQuest.text = t.quest.ToString();
        textQuyenGop.text = Cover.NumberFormat(t.beri) + " " + Msg.Sub("beri") + " - " + Cover.NumberFormat(t.ruby) + " " + Msg.Sub("ruby");
    }

    private static JArray Payload(params object[] t)
    {
        // The clan requests end with a throwaway encrypted string, like the others in Clan.
        JArray data = new JArray(t);
        data.Add(Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)));
        return data;
    }

    /// <summary>
    /// Payload [8, member id]; the server answers "clan_del_mem".
    /// </summary>
    private void Kick()
    {
        string id = _data.id;
        CallUI.Notice(Msg.Sub("btn_kick_p") + " " + _data.name + "?", () =>
        {
            CallUI.Wait();
            Socket.Send("-7", Payload(8, id));
        });
    }

    /// <summary>
    /// Payload [12, member id, rank]; the server answers "clan_upRole".
    /// </summary>
    private void SetRole(byte role)
    {
        CallUI.Wait();
        Socket.Send("-7", Payload(12, _data.id, role));
    }

    public void Click()
    {
        if (_data == null)
        {
            return;
        }

        string id = _data.id;
        List<ArrayList> list = new List<ArrayList>
        {
            new ArrayList
            {
                Msg.Sub("player_viewinfo_d"), new System.Action(() =>
                {
                    FriendsControllers.Instance.ViewInfomationPlayers(id);
                })
            }
        };

        if (id != Cache.Id)
        {
            list.Add(new ArrayList
            {
                Msg.Sub("viewsms"), new System.Action(() =>
                {
                    CallUI.OpenBox("sms", "viewsms", id);
                })
            });

            byte myRole = Clan.GetRole();
            // Only a higher rank, and at least deputy, may act on a member.
            if (myRole >= 2 && myRole > _data.role)
            {
                list.Add(new ArrayList
                {
                    Msg.Sub("btn_kick_p"), new System.Action(Kick)
                });
            }

            // The captain sets the two ranks below the captain.
            if (myRole == 3)
            {
                for (byte role = 1; role <= 2; role++)
                {
                    if (role == _data.role) continue;
                    byte set = role;
                    list.Add(new ArrayList
                    {
                        Msg.Sub("clan_role_" + set), new System.Action(() => { SetRole(set); })
                    });
                }
            }
        }

        CallUI.OpenMenu(_data.name, list);
    }
}
