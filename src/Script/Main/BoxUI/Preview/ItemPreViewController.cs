/*
 * Fills an item details popup and handles keyboard selection of its action buttons. Show takes the
 * item's JSON data and a source tag, looks up the item's reference record in Cache, removes clones
 * from the previous call, then adds text rows by cloning left or center template labels. For
 * non-"item" types it also works out attribute values from base stats, random lines and inlaid
 * items. CreateButton then rebuilds the buttons, and Update reads _index and _count to move the
 * highlight, click a button or close the preview.
 */
using System; // -- add Action
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Script.Main.BoxUI.Preview {
  public class ItemPreViewController : ButtonActionList {
    [SerializeField] private TextMeshProUGUI nameItem;
    [SerializeField] private TextMeshProUGUI demoLeft;
    [SerializeField] private TextMeshProUGUI demoCenter;
    
    [SerializeField] private GameObject dataList;
    [SerializeField] private GameObject demoButton;
    
    [SerializeField] private GameObject dataListButton;
    /// <summary>
    /// Index of the highlighted button, or -1 when none is highlighted. CreateButton resets it
    /// together with _count, which counts every button made, including the final close button.
    /// </summary>
    private sbyte _index = -1;
    private sbyte _count = 0;
    /// <summary>
    /// Picks the listButton entry that supplies the buttons. "shop" adds a price row and "bag" adds
    /// a quantity row in Show.
    /// </summary>
    private string _source;  // -- add biến nguồn từ đâu tới để hiển thị giá cả (với item bán)
    
    /// <summary>
    /// Template for inlay rows. Its clones are kept in _listControllersDaKham so that ResetDaKham
    /// can destroy them on the next Show.
    /// </summary>
    [SerializeField] private IItemControllersDaKham itemControllersDaKham;
    
    
    private List<IItemControllersDaKham> _listControllersDaKham = new List<IItemControllersDaKham>();
    
    /// <summary>
    /// A child named "Button" is only hidden and kept. Every other child, such as the button_item_N
    /// clones, is destroyed.
    /// </summary>
    private void ResetButton() {
      foreach (Transform child in dataListButton.transform) {
        if (child.name == "Button") {
          child.gameObject.SetActive(false);
        }
        else {
          Destroy(child.gameObject);
        }
      }
    }

    /// <summary>
    /// Buttons are found by the name CreateButton gave them, so an index with no button, such as
    /// -1, gives null.
    /// </summary>
    private GameObject GetGameObject(sbyte index) {
      return dataListButton.transform.Find("button_item_" + index)?.gameObject;
    }

    /// <summary>
    /// With status true, View.Move is called with the highlighted button and the container two
    /// levels above dataListButton before the highlight is switched on. With false the highlight is
    /// only switched off.
    /// </summary>
    private void GoTo(sbyte index, bool status = true) {
      var parent = dataListButton.transform.parent.gameObject.transform.parent.gameObject;
      var child = GetGameObject(index);
      
      if (child) {
        if (status)
          View.Move(child, parent);
        child.GetComponent<ItemButtonClickController>().Active(status);
      }
    }

    /// <summary>
    /// The old highlight is cleared before the index changes. Going down past the last button wraps
    /// to 0 (with 3 buttons, 2 becomes 3 and then 0). Going up from 0 stays at 0.
    /// </summary>
    private void Update() {
      if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow)) {
        GoTo(_index, false);
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
          _index--;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
          _index++;
        }
        if (_index < 0) {
          _index = 0;
        }
        if (_index >= _count) {
          _index = 0;
        }
        GoTo(_index, true);
      }
      // With no highlighted button (_index -1), GetGameObject returns null and Return does
      // nothing.
      if (Input.GetKeyDown(KeyCode.Return)) {
        GameObject child = GetGameObject(_index);
        if (child) {
          child.GetComponent<ItemButtonClickController>().ClickBtn();
        }
      }
      if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow)) {
        CallUI.ClosePreView();
      }
    }

    /// <summary>
    /// Each listButton entry is an array: [0] is the label, and [1] is either the string "message"
    /// or an Action. For "message", the click sends obj[2] together with the id from _data. The
    /// first button made is highlighted at once.
    /// </summary>
    private void CreateButton() {
      _index = -1;
      _count = 0;
      ResetButton();
      // With no entry for _source, only the close button is made and _index stays -1 until an
      // arrow key is pressed.
      if (listButton.ContainsKey(_source))
      foreach (var obj in listButton[_source]) {
        GameObject g = Instantiate(demoButton, demoButton.transform.parent);
        g.SetActive(true);
        g.name = "button_item_" + _count;
        g.GetComponent<ItemButtonClickController>().SetText(obj[0].ToString());
        if (_count == 0) {
          g.GetComponent<ItemButtonClickController>().Active();
          _index = 0;
        }
        if ((obj[1] as string) == "message") {
          g.GetComponent<ItemButtonClickController>().SetAction(() => {
            var text = obj[2] as string;
            SendMessage(text, Cover.String(_data["id"]));
          });
        } else {
          g.GetComponent<ItemButtonClickController>().SetAction((Action) obj[1]);
        }
        
        _count++;
      }
      // The close button is always the last one, at index _count - 1, and no action is set on it
      // here.
      GameObject gg = Instantiate(demoButton, demoButton.transform.parent);
      gg.SetActive(true);
      gg.name = "button_item_" + _count;
      gg.GetComponent<ItemButtonClickController>().SetText(Msg.Sub("close"));
      _count++;
      View.MoveTop(dataListButton.transform.parent.gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// Both templates are hidden so only clones show. Each clone is added as the last child, so
    /// rows appear in call order. An empty color keeps the template's color.
    /// </summary>
    private void Left(string text, string color = "") {
      demoLeft.gameObject.SetActive(false);
      demoCenter.gameObject.SetActive(false);
      GameObject g = Instantiate(demoLeft.gameObject, demoLeft.transform.parent);
      g.SetActive(true);
      g.GetComponent<TextMeshProUGUI>().text = text;
      if (color != "") {
        g.GetComponent<TextMeshProUGUI>().color = Cover.Color(color);
      }
      g.name = "cloneInt";
    }
    
    /// <summary>
    /// Works the same way as Left but clones the centered template, and is used for section
    /// headers.
    /// </summary>
    private void Center(string text, string color = "") {
      demoCenter.gameObject.SetActive(false);
      demoLeft.gameObject.SetActive(false);
      GameObject g = Instantiate(demoCenter.gameObject, demoCenter.transform.parent);
      g.SetActive(true);
      g.name = "cloneInt";
      g.GetComponent<TextMeshProUGUI>().text = text;
      if (color != "") {
        g.GetComponent<TextMeshProUGUI>().color = Cover.Color(color);
      }
    }

    /// <summary>
    /// Only the two templates and the child named "kham" survive. Every "cloneInt" row is
    /// destroyed.
    /// </summary>
    private void ResetData() {
      demoLeft.gameObject.SetActive(false);
      demoCenter.gameObject.SetActive(false);
      foreach (Transform child in dataList.transform) {
        if (child.name != "demo_left" && child.name != "demo_center" && child.name != "kham") {
          Destroy(child.gameObject);
        }
      }
    }

    private void ResetDaKham() {
      foreach (var iItemControllersDaKham in _listControllersDaKham) {
        Destroy(iItemControllersDaKham.gameObject);
      }
      _listControllersDaKham.Clear();
    }

    /// <summary>
    /// ResetDaKham runs before new inlay rows are made. _data and _source are set before
    /// CreateButton, whose message actions read _data.
    /// </summary>
    public void Show(JObject data, string source = "") {
      ResetDaKham();
      _data = data;
      _source = source;
      JObject itemReference = Cache.GetItem(Cover.String(data["item"]));
      
      ResetData();

      nameItem.text = Msg.Sub(Cover.String(itemReference["name"]));

      // Ids equal to "-1" get no inlay row. "0" is not skipped here, unlike in the attribute loop
      // below.
      if (data["lo"] != null) {
        var tmp = data["lo"].ToObject<JArray>();
        foreach (var id in tmp) {
          var tt = Cover.String(id);
          if (tt != "-1") {
            IItemControllersDaKham it = Instantiate(itemControllersDaKham, itemControllersDaKham.transform.parent);
            it.UpdateItem(tt);
            _listControllersDaKham.Add(it);
            it.gameObject.SetActive(true);
          }
        }
      }
      
      // -- add nếu nguồn từ shop để trên đầu là giá bán
      if (_source == "shop") {
        // The result holds the price at [0] and the currency at [1]: 1 shows "beri" and any other
        // value "ruby". A price of 0 or less shows the not-for-sale text.
        var ttt = Cache.GetCostBuyShop(Cover.String(data["item"]));
        int giathanh = ttt[0];
        int loai = ttt[1];
        if (giathanh > 0) {
          string temp_mua = Msg.SubAndChangeText("item_buy", "gia_ban", Cover.NumberFormat(giathanh));
          temp_mua = Msg.ChangeText(temp_mua, "loai_ban", loai == 1 ? "beri" : "ruby");
          Left(temp_mua, "");
        }
        else {
          Left(Msg.Sub("item_nobuy"), "");
        }
      }
      
      // Items of type "item" show only quantity (from the bag), description and level. Every other
      // type shows the full stat block below.
      if (Cover.String(itemReference["type"]) == "item") {
        if (_source == "bag") {
          Left(Msg.SubAndChangeText("item_soluong", "%", Cover.String(data["soluong"])), "");
        }
        Left(Msg.Sub(Cover.String(itemReference["mota"])), "");
        Left(Msg.SubAndChangeText("item_level", "%", itemReference["level"] == null ? "0" : Cover.String(itemReference["level"])), "");
      }
      else {
        // A zero "hsd" shows the no-expiry text. Any other value is shown in red through
        // CoverTimeDay.
        if (data["hsd"] != null) {
          long hsd = Cover.Long(data["hsd"]);
          if (hsd != 0) {
            Left(Msg.SubAndChangeText("hsd_item", "%", Cover.CoverTimeDay(hsd)), "red");
          }
          else {
            Left(Msg.Sub("hsd_item_no"), "");
          }
        }
        Left(Msg.SubAndChangeText("item_level", "%", itemReference["level"] == null ? "0" : Cover.String(itemReference["level"])), "");
        // When class is 1 or higher, "$" in the text is replaced by the localized "char_" + class
        // name.
        if (itemReference["class"] != null && Cover.Byte(itemReference["class"]) >= 1) {
          string temp = Msg.Sub("item_user_for");
          temp = temp.Replace("$", Msg.Sub("char_" + Cover.String(itemReference["class"])));
          Left(temp, "");
        }
        
        // Once level reaches the end of ExpPet, the max-level text is shown. Otherwise exp is
        // shown as a percent of ExpPet[level]: exp 50 and ExpPet[level] 200 give 25, formatted
        // with the "percent" setting.
        if (Cover.String(itemReference["type2"]) == "pet") {
          var level = Cover.Int(data["level"], 0);
          string tmp = "";
          if (level >= Cache.ExpPet.Count) {
            tmp = Msg.Sub("item_uplevel_petMax");
            tmp = tmp.Replace("{0}", Cover.String(data["level"]));
          } else {
            var nextExp = Cover.Int(data["exp"], 0);
            var maxExp = Cache.ExpPet[level];
            tmp = Msg.Sub("item_uplevel_pet");
            tmp = tmp.Replace("{0}", Cover.String(data["level"]));
            tmp = tmp.Replace("{1}", ((float) nextExp / (float) maxExp * 100).ToString(Setting.String("percent")));
          }
          
          Left(tmp, "");
        } else {
          Left(Msg.SubAndChangeText("item_uplevel", "%", Cover.String(data["level"])), "");
        }
        
        Center(Msg.SubAndChangeText("item_desc_uplevel", "%", Cover.String(data["level"])), "");

        if (itemReference["thuoctinh"] != null) {
          foreach (var kv in itemReference["thuoctinh"].ToObject<JObject>().Properties()) {
            var tenThuocTinh = kv.Name;
            var giaTriBase = Cover.Int(kv.Value, 0);
            
            int mayman = Cover.Int(data["mayman"], 0);
            int level = Cover.Int(data["level"], 0);
            int phamchat = Cover.Int(data["phamchat"], 1);
            
            // Luck adds its percent of the base, then level × quality percent is added on top,
            // both rounded up. For example, base 10 and mayman 15 give 10 + ceil(1.5) = 12. Then
            // level 4 and phamchat 2 give ceil(12 × 0.08) = 1 more, for 13. A negative base -10
            // with mayman 15 gives -10 + ceil(-1.5) = -11.
            int tenthem = giaTriBase + (int) Math.Ceiling(giaTriBase * (mayman / 100f));
            tenthem += (int) Math.Ceiling(tenthem * ((level * phamchat) / 100f));
            
            // + thêm level và phẩm chất
            
            var tt = Cache.GetThuocTinh(tenThuocTinh);
            string temp = "";
            // Each row is the up or down word, the signed number, the attribute's unit ("value")
            // and its name.
            temp += (tenthem >= 0 ? Msg.Sub("up") : Msg.Sub("down")) + " ";
            temp += tenthem + " ";
            
            temp += tt["value"] + " ";
            temp += tt["name"];
            Left(temp);
          }
        }
        
        // thuộc tính dòng ngẫu nhiên + mày mắn
        if (data["dong"] != null && data["dong"].ToObject<JArray>().Count >= 1) {
          // The header is added only when at least one random line exists.
          Center(Msg.Sub("chiso_phamchat"));
          
          foreach (var row in data["dong"].ToObject<JArray>()) {
            var tenThuocTinh = (string) row;
            
            int mayman = Cover.Int(data["mayman"], 0);
            int level = Cover.Int(data["level"], 0);
            int phamchat = Cover.Int(data["phamchat"], 1);
            int lv = Cover.Int(itemReference["level"], 0);
            // A negative item level counts as 1. bonusLevel is the level divided by 10 and
            // truncated, at least 1: level 35 gives 3 and level 5 gives 1.
            lv = lv < 0 ? 1 : lv;
            int bonusLevel = (int) (lv / 10f);
            bonusLevel = bonusLevel < 1 ? 1 : bonusLevel;
            
            // For example, bonusLevel 2, phamchat 2 and mayman 10 give 4 + ceil(0.4) = 5. Then
            // level 3 gives ceil(5 * (6 + 5) / 100) = ceil(0.55) = 1, so 1 more is added, for a
            // total of 6.
            int tenthem = bonusLevel * phamchat + (int) Math.Ceiling(bonusLevel * phamchat * (mayman / 100f));
            tenthem += (int) Math.Ceiling(tenthem * ((level * phamchat + 5) / 100f));
            
            // + thêm level và phẩm chất
            
            var tt = Cache.GetThuocTinh(tenThuocTinh);
            string temp = "";
            temp += (tenthem >= 0 ? Msg.Sub("up") : Msg.Sub("down")) + " ";
            temp += tenthem + " ";
            
            temp += tt["value"] + " ";
            temp += tt["name"];
            Left(temp);
            
          }
        }
        
        // thuộc tính khảm
        if (data["lo"] != null) {
          // Sums attributes across all inlaid items into [name, total] pairs, in order of first
          // appearance. Ids "0", "-1" and ids unknown to Cache are skipped. Two gems that each
          // give atk 5 become one row of 10.
          var list = new List<JArray>();
          var tmp = data["lo"].ToObject<JArray>();
          foreach (var id in tmp) {
            var tt = (string) id;
            if (tt == "0" || tt == "-1") {
              continue;
            }
            var itm = Cache.GetItem(tt);
            if (itm == null)
              continue;
            if (itm["thuoctinh"] != null) {
              foreach (var kv in itm["thuoctinh"].ToObject<JObject>().Properties()) {
                var tenThuocTinh = kv.Name;
                var giaTriBase = Cover.Int(kv.Value, 0);
                // A new name adds a pair, and a repeated name adds its base value to the existing
                // total.
                if (list.Find(x => Cover.String(x[0]) == tenThuocTinh) == null) {
                  list.Add(new JArray {
                    tenThuocTinh,
                    giaTriBase
                  });
                }
                else {
                  var index = list.FindIndex(x => Cover.String(x[0]) == tenThuocTinh);
                  list[index][1] = Cover.Int(list[index][1], 0) + giaTriBase;
                }
              }
            }
          }
          // The header is shown only when at least one inlay attribute was gathered.
          if (list.Count >= 1) {
            Center(Msg.Sub("item_spc_info"));
          }
          foreach (var row in list) {
            var ten = Cover.String(row[0]);
            var binhthuong = Cover.Int(row[1], 0);
            // tên
              var tt = Cache.GetThuocTinh(ten);

              string temp = "";
              temp += (binhthuong >= 0 ? Msg.Sub("up") : Msg.Sub("down")) + " ";
              temp += (binhthuong) + " ";

              temp += tt["value"] + " ";
              temp += tt["name"];
              Left(temp);
          }
        }
      }

      // Buttons are rebuilt last so they match the new _source and _data.
      CreateButton();
    }
  }
}
