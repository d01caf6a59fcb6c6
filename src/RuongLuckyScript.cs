using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.TextCore;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Lucky chest window: checks what the player owns before sending "-10", then spins a highlight
/// across the reward list and lands on the server's chosen index.
/// </summary>
public class RuongLuckyScript : MonoBehaviour
{
    /// <summary>
    /// text soluonng cần
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI textNeed;
    [SerializeField]
    private TextMeshProUGUI textTitle;

    [SerializeField]
    private BoxItemShow prefab;
    
    /// <summary>
    /// content
    /// </summary>
    [SerializeField]
    private ScrollRect content;
    
    /// <summary>
    /// item gets
    /// </summary>
    List<BoxItemShow>_list = new List<BoxItemShow>();

    /// <summary>
    /// tatca số vòng item
    /// </summary>
    List<RuongLuckyClass> _data = new List<RuongLuckyClass>();

    public static RuongLuckyScript Instance;

    [SerializeField] private GameObject mo1, mo10;
    /// <summary>
    /// id box
    /// </summary>
    string _id = "";
    
    private float durationPerItem = 0.5f; // Thời gian di chuyển qua mỗi item

    [SerializeField]
    private Toggle toggle;

    bool _animation = true;

    private void Awake()
    {
        prefab.gameObject.SetActive(false);
    }

    public void Call4(string id)
    {
        OpenBox(id);
    }

    /// <summary>
    /// cài đặt tất cả danh sách hộp
    /// </summary>
    /// <param name="data"></param>
    void SetList(List<RuongLuckyClass> data)
    {
        // reset list
        _data.Clear();
        // The cleared list is replaced right away by the caller's list, which is kept by
        // reference.
        _data = data;
    }

    public void CallButton3(List<RuongLuckyClass> data)
    {
        SetList(data);
    }

    /// <summary>
    /// tắt hộp
    /// </summary>
    void CloseBox()
    {
        CallUI.UI("boxLuckyUI", false);
        gameObject.SetActive(false);
    }

    public void CallButton2()
    {
        CloseBox();
    }

    /// <summary>
    /// lấy dữ liệu
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    RuongLuckyClass GetData(string id)
    {
        if (_data == null)
        {
            return null;
        }

        return _data.Find(x => x.id == id);
    }

    /// <summary>
    /// thông báo
    /// </summary>
    /// <param name="msg"></param>
    void Notice(string msg)
    {
        CallUI.Notice(Msg.Sub(msg), true);
    }

    /// <summary>
    /// thêm bước trung gian
    /// </summary>
    /// <param name="t"></param>
    void InsertStand(List<ArrayList> t)
    {
        ResetList();
        foreach (ArrayList zt in t)
        {
            string id = zt[0].ToString();
            // For equipment, the amount doubles as the quality value.
            var soluong = Convert.ToInt32(zt[1]);
            var item = Cache.GetItem(id);
            if (item != null)
            {
                BoxItemShow box = Instantiate(prefab, content.content);
                JObject c = new JObject();
                c["item"] = id;
                c["id"] = id;
                c["soluong"] = soluong;
                if (item["type"] != null && item["type"].ToString() == "trangbi")
                {
                    c["phamchat"] = soluong;
                    c["level"] = 0;
                }

                box.View(c, "box");
                _list.Add(box);
                box.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// mở box
    /// </summary>
    /// <param name="id"></param>
    void OpenBox(string id)
    {
        RuongLuckyClass hop = GetData(id);
        if (hop == null)
        {
            Notice("opennotfound");
            return;
        }
        // The box id is stored before the list is built, since later rolls and the reward notice
        // look it up by this id.
        textTitle.text = Msg.Sub( hop.name);
        CallUI.UI("boxLuckyUI", true);
        gameObject.SetActive(true);
        _id = id;
        InsertStand(hop.get);

        if (hop.needId != "" && hop.needValue >= 1)
        {
            string text = Msg.Sub("openBoxNeed");
            var item = Cache.GetItem(hop.needId);
            if (item!=null)
            {
                text = text.Replace("{0}", Cover.String(item["name"]));
                text = text.Replace("{1}", Cover.String(hop.needValue));
                textNeed.text = text;
            }
            else
            {
                textNeed.text = "";
            }
        }
        else
        {
            textNeed.text = "";
        }
    }

    /// <summary>
    /// reset list
    /// </summary>
    void ResetList()
    {
        foreach (var z in _list)
        {
            Destroy(z.gameObject);
        }
        _list.Clear();
        
        // hiện nút nếu chưa
       ShowButton();
    }
    
    
    // bắt đầu hiệu ứng
    public void Call1(int index)
    {
        StartCoroutine(RunCycle(index));
    }
    
    // bật tắt hiệu ứng
    public void UpdateAnimation(bool t)
    {
        // Reads the toggle itself and ignores the parameter.
        _animation = toggle.isOn;
    }

    // chạy chu kì
    private System.Collections.IEnumerator RunCycle(int selectedIndex)
    {
        // reset để lóe sáng
        ResetAllSelect();
        // nếu tắt hình động thì lấy giá trị sẽ highlight item được chon ngay lập tức
        if (!_animation)
        {
            SelectItem(_list[selectedIndex]);
            yield break;
        }
        // tạo tween sequence
        Sequence seq = DOTween.Sequence();

        // lặp qua tất cả các item
        durationPerItem = Function.RandomFloat(0.2f,0.5f);
        // The random duration above is always overwritten by this fixed 0.15 s.
        durationPerItem = 0.15f;
        // Two to four full laps, then selectedIndex more steps; e.g. 8 items × 3 + 2 makes 26
        // highlights before landing on index 2.
        var clone = _list.Count * Function.RandomInt(2,5);
        for (int i = 0; i < clone + selectedIndex; i++)
        {
          
            // Copied into a loop-local variable so each callback captures its own index.
            int currentIndex = i % _list.Count;
            seq.AppendCallback(() => HighlightItem(_list[currentIndex]));
            seq.AppendInterval(durationPerItem);
        }
        

        // cái cuối là value select
        seq.AppendCallback(() => SelectItem(_list[selectedIndex]));

        seq.Play();
       
        // Đợi cho đến khi hoàn thành vòng kéo dài
        yield return new WaitForSeconds(durationPerItem * clone + durationPerItem);
        
    }

    // Hàm làm sáng item
    private void HighlightItem(BoxItemShow item)
    {
        // Làm sáng item bằng cách thay đổi kích thước của nó
        item.transform.DOScale(1.2f, durationPerItem / 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // Grows and shrinks within one step, each half taking half of durationPerItem.
            item.transform.DOScale(1f, durationPerItem / 2).SetEase(Ease.OutQuad);
        });
    }

    void SelectItem(BoxItemShow item)
    {
        item.Select(true);
        ShowButton();
        // Rewards are announced only after the animation lands. The list is cleared afterwards, so
        // they are announced only once.
        if (_oldLucky.Count >= 1)
        {
            NoticeLuckyFinish();
        }
    }

    // thông báo đc item
    void NoticeLuckyFinish()
    {
        List<ArrayList> z = GetData(_id).get;
        foreach (var i in _oldLucky)
        {
            // Entries in _oldLucky are indices into the box's reward list, in the server's order.
            ArrayList tz = z[i];
            string id = tz[0].ToString();
            var soluong = Convert.ToInt32(tz[1]);
            var item = Cache.GetItem(id);
            if (item != null)
            {
                if (Cover.String(item["type"]) == "trangbi")
                {
                    // Equipment is announced as a count of 1; the stored amount is its quality.
                    MyAction.NoticeBarUpdateItem(id, 1);
                }
                else
                {
                    MyAction.NoticeBarUpdateItem(id, soluong);
                }
            }
        }
        _oldLucky.Clear();
    }

    void ResetAllSelect()
    {
        foreach (BoxItemShow a in _list)
        {
            a.Select(false);
        }
    }
    
    

    public void CallButton1()
    {
        OpenBoxNow();
    }

    public void Call10()
    {
        OpenBoxNow10();
    }
    
    /// <summary>
    /// ẩn button
    /// </summary>
    void HideButton()
    {
        mo1.SetActive(false);
        mo10.SetActive(false);
    }

    /// <summary>
    /// hiện butotn
    /// </summary>
    void ShowButton()
    {
        mo1.SetActive(true);
        mo10.SetActive(true);
    }

    /// <summary>
    /// mở box now
    /// </summary>
    void OpenBoxNow()
    {
        Quay();
    }
    
    /// <summary>
    /// mở box now
    /// </summary>
    void OpenBoxNow10()
    {
        Quay(10);
    }

    /// <summary>
    /// danh sách item lucky
    /// </summary>
    /// <param name="t"></param>
    List<int> _oldLucky = new List<int>();
    public void CallT(JArray t)
    {
       // Layout: uid, reward indices, updated chest data, updated currency. Any player's result
       // updates their cached data.
       string uid = t[0].ToObject<string>();
        List<int> list = t[1].ToObject<List<int>>();
        var ruong = t[2].ToObject<UsersRuongClass>();
        var tien = t[3].ToObject<UsersTienClas>();
        var player = CallUI.GetMy(uid);
        if (player)
        {
           player.My.ruong = ruong;
           player.My.tien = tien;
        }
        if (uid == Cache.Id)
        {
            _oldLucky.Clear();
            _oldLucky = list;
            if (list.Count >= 1)
            {
                // Only the first reward index drives the animation; all of them are announced once
                // it lands.
                StartCoroutine(RunCycle(list[0]));
            }
        }
    }
    
    

    /// <summary>
    /// quay số
    /// </summary>
    void Quay(byte value = 1)
    {
        // kiểm tra số lượng box có
        if (MyAction.GetBoxHave() < value)
        {
            var tet = Msg.Sub("xcrr333");
            tet = tet.Replace("{0}", value.ToString());
            Notice(tet);
            return;
        }

        // Assumes a box was opened first; if none was, data is null here.
        RuongLuckyClass data = GetData(_id);
        if (MyAction.LaySoLuongVatPham(data.id) < value)
        {
            Notice("opennoitem");
            return;
        }

        if (data.needId != "" && data.needValue >= 1)
        {
            string text = Msg.Sub("openBoxNeed");
            var item = Cache.GetItem(data.needId);
            if (item != null)
            {
                text = text.Replace("{0}", Cover.String(item["name"]));
                // The required amount grows with the number of boxes, e.g. 2 per box × 10 boxes
                // needs 20.
                text = text.Replace("{1}", Cover.String(data.needValue * value));
                if (MyAction.LaySoLuongVatPham( data.needId) < data.needValue * value)
                {
                    Notice(text);
                    return;
                }
            }
        }
        Socket.Send("-10", new JArray { _id, value });
        HideButton();
    }
}
