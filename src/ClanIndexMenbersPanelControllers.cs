/*
 * Shows clan members from Clan.GetData().member, one row per member cloned from a hidden template.
 * The socket handlers keep the member list and bang.have in step. A join adds a member without a
 * row. A leave drops the entry, lowers have and destroys its row. UpdateMember refreshes a single
 * row, or rebuilds all rows when that member has none.
 */
using System.Collections.Generic;
using Script.Main.BoxUI;
using UnityEngine.UI;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ClanIndexMenbersPanelControllers : BoxBase
{
    private readonly List<ClanIndexMenberChild> list = new();

    [SerializeField] private ScrollRect content;

    [SerializeField] private ClanIndexMenberChild demo;

    public static ClanIndexMenbersPanelControllers Instance;

    public override void Open()
    {
        // Equal counts are taken as current. For example, 5 rows for 5 members skip the rebuild,
        // while a join making 6 members triggers one.
        if (list.Count != Clan.GetData().member.Count)
            Create();
    }

    public List<ClanIndexMenberChild> GetList()
    {
        return list;
    }
    private void Awake()
    {
        demo.gameObject.SetActive(false);
    }
    #region Update Member
    public void UpdateNewMemberFromSocket(JArray t)
    {
        ClanDataMember member = t[0].ToObject<ClanDataMember>();
        Clan.GetData().member.Add(member);
        Clan.GetData().bang.have++; 
    }

    /// <summary>
    /// have is lowered with the data entry; a row, where the member has one, is removed too.
    /// </summary>
    public void DeleteMemberFromSocket(JArray t)
    {
        string member = t[0].ToString();
        ClanDataMember findt = Clan.GetData().member.Find(e => e.id == member);
        if (findt != null)
        {
            Clan.GetData().member.Remove(findt);
            Clan.GetData().bang.have--;
        }
        
        ClanIndexMenberChild isExitinList = list.Find(e => e.GetID() == member);

        if(isExitinList != null)
        {
            Destroy(isExitinList.gameObject);
            list.Remove(isExitinList);
        }
    }
    
    public void UpdateMember(ClanDataMember t)
    {
        ClanIndexMenberChild isExitinList = list.Find(e => e.GetID() == t.id);
        if (isExitinList != null)
        {
            isExitinList.UpdateProfile(t);
            return;
        }
          
        // A member with no row yet, such as one who just joined, causes a full rebuild so the row
        // appears.
        Create();
    }

    #endregion
    #region create
    private void Create()
    {
        // Old rows are destroyed first so no member appears twice.
        DeleteList();
        
        foreach (var item in Clan.GetData().member)
        {
            var itemBase = Instantiate(demo, content.content);
            itemBase.gameObject.SetActive(true);

            list.Add(itemBase);

            itemBase.UpdateProfile(item);
        }
    }

    public void DeleteList()
    {
        foreach (var item in list)
        {
            Destroy(item.gameObject);
        }

        list.Clear();
    }
    #endregion
}
