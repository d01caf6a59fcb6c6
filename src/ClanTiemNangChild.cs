/*
 * One row for a single clan tiem nang entry, keyed by _name into Clan.TiemNang; UpdateID must run
 * before UpdateData or ClickUse. UpdateData redraws the level, description and add button.
 * ClickUse offers only the increments that fit the remaining points and the entry's max, and Up
 * checks role, points and max again before sending request 14.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
public class ClanTiemNangChild : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private TextMeshProUGUI textLevel;
    [SerializeField] private TextMeshProUGUI textDesc;
    [SerializeField] private GameObject buttonCong;
    public void ClickUse(){
        List<System.Collections.ArrayList> list = new List<System.Collections.ArrayList>();
        byte[] upValue = new byte[]{1,2,5,10,15,20,50,100};
        byte daUp = Clan.GetTiemNangDaCong(_name);
        short conDuoc = Clan.GetTiemNangCon();
        // An amount is listed only if conDuoc >= i and daUp + i <= max. For example, with conDuoc
        // 12, daUp 40 and max 50, the amounts 1, 2, 5 and 10 are listed (10 reaches exactly 50),
        // and 15 fails both checks.
        foreach(byte i in upValue){
            if(conDuoc >= i && daUp + i <= Clan.TiemNang[_name].max){
                list.Add(new System.Collections.ArrayList{
                    "+" + i.ToString(),
                    new System.Action(()=>Up(i))
                });
            }
        }
        CallUI.OpenMenu(Msg.Sub("clantiemnang"),list);
    }
    private void Notice(string t){
        CallUI.Notice(Msg.Sub(t));
    }
    private void Up(byte value){
        // Accepts 1 to 100, the same range as the upValue amounts.
        if(value <= 0 || value > 100) return;
        // A role of at least 2 is required; UpdateData hides the button at the same threshold.
        if(Clan.GetRole() <= 1){
            Notice("clan_tn_role");
            return;
        }
        if(Clan.GetTiemNangCon() < value){
            Notice("clan_tn_not");
            return;
        }
        if(Clan.GetTiemNangDaCong(_name) + value > Clan.TiemNang[_name].max){
            Notice("clan_tn_max");
            return;
        }
        CallUI.Wait();
        // The payload order is request 14, entry key, amount, then an AesEncode of two random
        // strings.
        Socket.Send("-7",new Newtonsoft.Json.Linq.JArray{14,_name,value,Encode.AesEncode(Cover.RandomAz(10),Cover.RandomAz(30))});
    }
    private string _name = "";
    public void UpdateID(string id){_name = id;}
    public void UpdateData(){
        ClanDataTiemNang use = Clan.TiemNang[_name];
        var attribs = Cache.GetThuocTinh(_name);
        textName.text = Cover.String(attribs["name"]);
        string s = Msg.Sub("clan_value_up");
        // "$" in the message becomes the entry's value and "%" becomes its displayed name.
        s = s.Replace("$",use.value.ToString());
        s = s.Replace("%",textName.text);
        textDesc.text = s;
        textLevel.text = Clan.GetTiemNangDaCong(_name).ToString();
        // The add button is hidden when no points remain, the entry is at max, or the role is 1 or
        // lower.
        if(Clan.GetTiemNangCon() <= 0 || Clan.GetTiemNangDaCong(_name) >= use.max || Clan.GetRole() <= 1){
            buttonCong.SetActive(false);
        }else{
            buttonCong.SetActive(true);
        }
    }
}
