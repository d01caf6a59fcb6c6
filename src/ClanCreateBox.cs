/*
 * Clan creation dialog. Open builds one selectable icon per Clan.IconCost entry, and ClickIcon
 * records the choice in _index. SubmitCreate checks the name length, the selection and the ruby
 * price locally before sending the index and name.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class ClanCreateBox : BoxBase
{
    public static ClanCreateBox Instance;
    [SerializeField] private ScrollRect content;
    
    [SerializeField] private TMP_InputField inputName;

    [SerializeField] private ClanIconChildControllers demo;

    private int _index = -1;

    private List<ClanIconChildControllers> _listIcon = new();
    
    public override void Open()
    {
        // Icons are rebuilt only when their count differs from the cost table, so reopening keeps
        // the existing icons and _index.
        if (_listIcon.Count != Clan.IconCost.Count)
            CreateIcon();
    }

    private void Notice(string t)
    {
        CallUI.Notice(Msg.Sub(t));
    }
    public void SubmitCreate()
    {
        if (Cache.My == null)
            return;
            
        //Check chuoi
        if (inputName.text.Length <= 3 || inputName.text.Length >= 30)
        {
            Notice("create_t_name");
            return;
        }

        //Icon
        if (_index < 0 || _index >= Clan.IconCost.Count)
        {
            Notice("create_t_flag");
            return;
        }
        
        //Tien
        if (Clan.IconCost[_index].ruby > Cache.My.My.tien.ruby)
        {
            Notice("create_t_cost");
            return;
        }

        CallUI.Wait();
        Socket.Send("-7", new JArray { 1,_index,inputName.text});

    }
    
    public void ClickIcon(int t)
    {
        // -1 means nothing is selected yet, so there is no previous icon to switch off.
        if(_index != -1)
            _listIcon[_index].Active(false);
        _index = t;
        _listIcon[t].Active(true);
    }


    #region data

    private void CreateIcon()
    {
        ResetIcon();
        for(int i = 0; i < Clan.IconCost.Count; i++)
        {
            var obj = Instantiate(demo,content.content);
            obj.gameObject.SetActive(true);
            obj.UpdateIndex(i);
            _listIcon.Add(obj);
            
            // Every icon starts unselected; only ClickIcon marks one.
            obj.Active(false);
        }
    }

    private void ResetIcon()
    {
        foreach (var item in _listIcon)
        {
            Destroy(item.gameObject);
        }
        _listIcon.Clear();
    }

    private void Awake()
    {
        demo.gameObject.SetActive(false);
    }
    #endregion
}
