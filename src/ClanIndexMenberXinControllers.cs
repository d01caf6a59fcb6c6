/*
 * Lists the pending join requests in Clan.GetData().join as rows cloned from a hidden template.
 * Open destroys every row and rebuilds from the cached list. The socket handlers edit that list. A
 * delete removes both the matching row and the entry. An add only appends data, so a new request
 * shows at the next Open.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using UnityEngine;
using UnityEngine.UI;

public class ClanIndexMenberXinControllers : BoxBase
{
    [SerializeField] private ClanIndexMenberXinChild demo;
    [SerializeField] private ScrollRect content;
    
    
    public static ClanIndexMenberXinControllers Instance;
    private readonly List<ClanIndexMenberXinChild> _list = new();
    private void Awake()
    {
       demo.gameObject.SetActive(false);
    }

    #region reset
    private void DeleteAll()
    {
        foreach (var child in _list)
        {
            Destroy(child.gameObject);
        }
        _list.Clear();
    }
    #endregion

    #region update
    /// <summary>
    /// t[0] is the request id. The row and the data entry are looked up separately, so either one
    /// may be absent.
    /// </summary>
    public void DeleteMemberFromSocket(JArray t)
    {
        int id = Cover.Int(t[0]);
        ClanIndexMenberXinChild isExitinList = _list.Find(e => e.GetID() == id);
        if (isExitinList != null)
        {
            Destroy(isExitinList.gameObject);
            _list.Remove(isExitinList);
        }

        //ca nhan trong bang
        ClanDataXinVao findt = Clan.GetData().join.Find(e => e.id == id);
        if (findt != null)
            Clan.GetData().join.Remove(findt);
    }
    
    public void AddMemberFromSocket(JArray t)
    {
        AddXinVao(t[0].ToObject<ClanDataXinVao>());
    }
    
    private void AddXinVao(ClanDataXinVao t)
    {
        Clan.GetData().join.Add(t);
    }

    private void Add(ClanDataXinVao t)
    {
        // The template is switched off in Awake, so each clone must be activated.
        var data = Instantiate(demo, content.content);
        data.gameObject.SetActive(true);
        data.UpdateData(t);
        
        _list.Add(data);
        
    }
    #endregion
    private void Create()
    {
        foreach (var child in Clan.GetData().join)
        {
            Add(child);
        }
    }

    public override void Open()
    {
        DeleteAll();
        Create();
    }
}
