/*
 * Shows clan search results. Open requests a list only when no rows exist. Submit sends the search
 * text as request 2 on "-7" after CallUI.Wait. The reply reaches UpdateList, which destroys the
 * old rows and creates one copy of the hidden prefab per returned clan, keeping each copy in
 * _list.
 */
using System.Collections.Generic;
using Script.Main.BoxUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;
public class ClanListClanControllers : BoxBase
{
    public static ClanListClanControllers Instance;
    [SerializeField] private ClanListClanChildControllers prefab;
    [SerializeField] private ScrollRect content;
    [SerializeField] private TMP_InputField inputSearch;
    private void Awake() {
        // The template stays hidden so that only its clones appear in the list.
        prefab.gameObject.SetActive(false);
    }
    public override void Open()
    {
        // Reopening keeps the earlier results; a new search happens only through Submit.
        if(_list.Count <= 0){
            Submit();
        }
    }
    public void UpdateList(JArray t){
        DeleteList();
        CallUI.CloseNotice();
        // t[0] must be an array of objects whose fields match ClanListChanControllersClass.
        List<ClanListChanControllersClass> json = t[0].ToObject<List<ClanListChanControllersClass>>();
        foreach(ClanListChanControllersClass item in json){
            ClanListClanChildControllers child = Instantiate(prefab,content.content);
            child.gameObject.SetActive(true);

            child.UpName(item.name);
            child.UpLevel(item.level);
            // Members over capacity; for example, have 8 and member 20 shows "8/20".
            child.UpMember(item.have.ToString() + "/" + item.member.ToString());
            child.UpThuyenTruong(item.thuyenTruong);
            child.UpdateIcon(item.icon);
            child.UpdateID(item.id);

            _list.Add(child);
        }
    }
    List<ClanListClanChildControllers> _list = new List<ClanListClanChildControllers>();
    private void DeleteList(){
        foreach(ClanListClanChildControllers item in _list){
            Destroy(item.gameObject);
        }
        _list.Clear();
    }
    public void Submit(){
        CallUI.Wait();
        Socket.Send("-7",new JArray{2,inputSearch.text});
    }
}
/// <summary>
/// One clan entry as deserialized from the search reply; member and have are sbyte, so they hold
/// -128 to 127.
/// </summary>
public class ClanListChanControllersClass {
    public string name;
    public string level;
    public sbyte member;
    public sbyte have;
    public short icon;
    public string thuyenTruong;
    public int id;
}
