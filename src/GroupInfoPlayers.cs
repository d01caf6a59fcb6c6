/*
 * Shows one entry in a player group list. It stores the player's name, uid and role, colors the
 * name by role, and on click opens a context menu whose actions go to FriendsControllers, CallUI
 * or GroupPlayers.Instance. Which actions appear depends on GroupPlayers.Instance.IsPc() and on
 * whether the entry belongs to the local player (Cache.Id).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;

public class GroupInfoPlayers : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI namePlayers;
    [SerializeField] Scrollbar scrollbar;
    private string _namePlayer;
    private string _uid;
    private byte _role;
    public void UpdateBar(float t)
    {
        // Scrollbar.size is a fraction of the track, from 0 to 1.
        scrollbar.size = t;
    }
    public void ShowBar(bool t)
    {
        scrollbar.gameObject.SetActive(t);
    }
    public void UpdateInformation(string n, string u, byte r)
    {
        _namePlayer = n;
        _uid = u;
        _role = r;
        SetColorRight();
        namePlayers.text = _namePlayer;
    }
    public void UpdateRight(byte t)
    {
        _role = t;
        SetColorRight();
    }
    private void SetColorRight()
    {
        // Only role 1 gets the highlight color; role 2 still counts as a right in GetRight but
        // keeps the plain color.
        if (_role == 1)
            namePlayers.color = Cover.Color("#FF0000");
        else
            namePlayers.color = Cover.Color("#FFFFFF");
    }
    public bool GetRight()
    {
        return _role >= 1;
    }
    public void ClickData()
    {
        // Each menu item is an ArrayList holding a label and then an action. The lambdas read _uid
        // at click time, so they use whatever value is current then.
        List<System.Collections.ArrayList> listMenu = new()
        {
            new System.Collections.ArrayList { Msg.Sub("player_viewinfo_d"), new System.Action(()=>
                {
                    FriendsControllers.Instance.ViewInfomationPlayers(_uid);
                })},
                new System.Collections.ArrayList { Msg.Sub("viewsms"), new System.Action(()=>
                {
                    CallUI.OpenBox("sms","viewsms",_uid);
                })},
            new System.Collections.ArrayList { Msg.Sub("gr_chat"), new System.Action(()=>
                {
                    CallUI.OpenBox("sms","viewsms","-2760");
                })},
        };
        if (GroupPlayers.Instance.IsPc())
        {
            listMenu.Add(new System.Collections.ArrayList { Msg.Sub("btn_isroi"), new System.Action(()=>
                {
                    GroupPlayers.Instance.Call4();
                })});
            // Kick and upright entries are left out when this entry is the local player.
            if (_uid != Cache.Id)
            {
                listMenu.Add(new System.Collections.ArrayList { Msg.Sub("btn_kick_p"), new System.Action(()=>
                {
                    
                    GroupPlayers.Instance.Call6(_uid);
                })});
                listMenu.Add(new System.Collections.ArrayList { Msg.Sub("btn_upright"), new System.Action(()=>
                {
                    GroupPlayers.Instance.Call5(_uid);
                })});
            }

        }
        else
        {
            listMenu.Add(new System.Collections.ArrayList { Msg.Sub("btn_roi"), new System.Action(()=>
                {
                    GroupPlayers.Instance.Call4();
                })});
        }
        CallUI.OpenMenu(Msg.Sub("player_viewinfo"), listMenu);
    }
}
