/*
 * Lists every Clan.TiemNang entry as a ClanTiemNangChild row and shows the remaining point count.
 * Open rebuilds the rows only when the entry count differs from the row count, then refreshes
 * every row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Script.Main.BoxUI;
using TMPro;
using Newtonsoft.Json.Linq;
public class ClanTiemNangControllers : BoxBase {
    [SerializeField] private ClanTiemNangChild demo;
    [SerializeField] private TextMeshProUGUI tiemNangCon;
    [SerializeField] private ScrollRect content;
    private void Awake() {
        demo.gameObject.SetActive(false);
    }
    private List<ClanTiemNangChild> _list = new List<ClanTiemNangChild>();
    private void RemoveAll(){
        foreach(ClanTiemNangChild item in _list){
            Destroy(item.gameObject);
        }
        _list.Clear();
    }
    private void Create(){
        RemoveAll();
        foreach(KeyValuePair<string,ClanDataTiemNang> item in Clan.TiemNang){
            ClanTiemNangChild use = Instantiate(demo,content.content);
            use.gameObject.SetActive(true);

            // The key is set before UpdateVoid calls UpdateData, which indexes Clan.TiemNang with
            // it.
            use.UpdateID(item.Key);
            _list.Add(use);
        }
    }
    public override void Open(){
        // When the counts match, existing rows are reused and only refreshed.
        if(Clan.TiemNang.Count != _list.Count){
            Create();
        }
        UpdateVoid();
    }
    private void UpdateVoid(){
        foreach(ClanTiemNangChild item in _list){
            item.UpdateData();
        }
        tiemNangCon.text = Clan.GetTiemNangCon().ToString();
    }
}
