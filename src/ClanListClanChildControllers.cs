using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One clan found by the clan search: emblem, name, level, members and captain. A click offers to
/// ask to join it.
/// </summary>
public class ClanListClanChildControllers : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private TextMeshProUGUI textLevel;
    [SerializeField] private TextMeshProUGUI textMember;
    [SerializeField] private TextMeshProUGUI textThuyenTruong;

    private int _id = -1;
    private string _name = "";

    public void UpName(string t)
    {
        _name = t;
        textName.text = t;
    }

    public void UpLevel(string t)
    {
        textLevel.text = t;
    }

    public void UpMember(string t)
    {
        textMember.text = t;
    }

    public void UpThuyenTruong(string t)
    {
        textThuyenTruong.text = t;
    }

    public void UpdateID(int id)
    {
        _id = id;
    }

    /// <summary>
    /// The emblem index points into Clan.IconCost, as on creation; an index outside it shows no
    /// emblem.
    /// </summary>
    public void UpdateIcon(short i)
    {
        icon.gameObject.SetActive(false);
        if (i < 0 || i >= Clan.IconCost.Count)
        {
            return;
        }

        ClassIconCost data = Clan.IconCost[i];
        UpdateAvatar(data.icon, data.sheet);
    }

    async void UpdateAvatar(string src, int num)
    {
        // Same drawing as the emblem picker: one frame is a still picture, more are an animation
        // cut along Y.
        if (num <= 1)
        {
            icon.sprite = await Script.Evtavel.Evtavel.GetSprite(src);
        }
        else
        {
            if (icon.GetComponent<AnimationScript>() == null)
            {
                icon.gameObject.AddComponent<AnimationScript>();
            }

            AnimationScript play = icon.GetComponent<AnimationScript>();
            play.UI(true);
            string nameClip = src + "_clanUI";
            if (DrawUI.CheckClip(nameClip))
            {
                play.AddClip(nameClip);
                play.Play(nameClip);
            }
            else
            {
                List<Sprite> sprites = DrawUI.CreateListSpriteY(await Script.Evtavel.Evtavel.GetTexture(src), num);
                play.CreateClip(nameClip, sprites, 0.1f);
                play.Play(nameClip);
            }
        }

        // The search may have been rebuilt while the picture loaded.
        if (!this)
        {
            return;
        }

        icon.gameObject.SetActive(true);
    }

    public void Click()
    {
        if (Clan.HaveClan())
        {
            CallUI.Notice(Msg.Sub("clan_have"));
            return;
        }

        int id = _id;
        List<ArrayList> list = new List<ArrayList>
        {
            new ArrayList
            {
                Msg.Sub("clan_xin"), new System.Action(() => { Clan.XinVaoClan(id); })
            }
        };
        CallUI.OpenMenu(_name, list);
    }
}
