/*
 * Lists one page of entries fetched from the server and lets the player buy one. Open resets to
 * page 1, and GetList sends the page request behind a wait screen. The reply is passed to
 * CallDataSocket, which replaces all rows with clones of the hidden prefab and selects the first.
 * CallBuy asks for confirmation, and SubmitBuy checks the entry and the player's beri before
 * sending the buy request. Keyboard control works on a vertical list: _index picks a row, Left
 * moves focus to the tabs, and Enter clicks the row or sends the highlighted tab.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KiGuiKiGui : Script.Main.BoxUI.BoxBase
{
    [SerializeField] private GameObject Content;
    [SerializeField] private GameObject demo;
    [SerializeField] private TextMeshProUGUI textPage;
    /// <summary>
    /// Template row: Awake hides it, and each clone is placed beside it under the same parent.
    /// </summary>
    [SerializeField] private KiGuiItemData prefab;
    public static KiGuiKiGui Instance;
    private int _page = 1;
    /// <summary>
    /// Holds the rows of the current page in order; _count holds its size as a byte.
    /// </summary>
    private List<KiGuiItemData> _list = new();
    private byte _count;
    private int _valueBox;
    private sbyte _index = -1;
    private bool _isBag = true;
    private int _numberTab = 0;

    private void Awake()
    {
        prefab.gameObject.SetActive(false);
        Instance = this;
    }

    private void Notice(string t)
    {
        CallUI.Notice(Msg.Sub(t));
    }

    public void CallBuy(string id)
    {
        // Rejects ids that are not on the current page with sell_error before the confirm notice
        // is shown.
        if (!_list.Find(e => e.GetData()["id"].String() == id))
        {
            Notice("sell_error");
            return;
        }

        CallUI.Notice(Msg.Sub("buyData_comfrm"), () => { SubmitBuy(id); });
    }

    private void SubmitBuy(string id)
    {
        PlayerBase my = Cache.My;
        if (my == null) return;
        // Looks the entry up again, because the page may have been reloaded while the confirm
        // notice was open.
        KiGuiItemData data = _list.Find(e => e.GetData()["id"].String() == id);
        if (!data)
        {
            Notice("sell_error");
            return;
        }

        // Compares the entry's beri price with the player's money: a price of 500 with 300 in hand
        // stops here with buyy_data_money, and nothing is sent.
        long beri = data.GetData()["beri"].Long();
        if (my.My.tien.beri < beri)
        {
            Notice("buyy_data_money");
            return;
        }

        CallUI.Wait();
        Socket.Send("-15", new JArray {3, new JArray {id}});
    }


    /// <summary>
    /// Kích hoạt ô a trong hộp 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="active"></param>
    public void Active(int index, bool active = true)
    {
        // Clears the current row's highlight. If index lies within _list, it then sets that row's
        // state, makes it the current _index and scrolls to it. An out-of-range index leaves the
        // old _index in place.
        if (_index >= 0 && _index < _list.Count)
        {
            _list[_index].Active(false);
        }

        if (index < 0 || index >= _list.Count) return;
        _list[index].Active(active);
        _index = (sbyte)index;
        ScrollRect scroll = Content.transform.parent.GetComponent<ScrollRect>();
        View.Move(_list[index].gameObject, scroll);
    }

    private void Active0(sbyte index, bool status = true)
    {
        var item = GetItem(index);
        if (!item) return;
        item.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>()
            .Active(status);
        if (status)
        {
            var scroll = Content.transform.parent.GetComponent<ScrollRect>();
            View.MoveByGridLayoutGroup(item, scroll);
        }
    }

    public override void Open()
    {
        View.MoveTop(Content.transform.parent.GetComponent<ScrollRect>());
        _isBag = true;
        // This box starts on tab 1, so Enter in tab mode before any move sends tab 1.
        _numberTab = 1;
        _page = 1;
        GetList();
    }

    private void GetList()
    {
        // Shows the requested page number before the reply arrives; the wait screen stays until
        // CallDataSocket closes it.
        textPage.text = _page.ToString();
        CallUI.Wait();
        Socket.Send("-15", new JArray { 2, new JArray { _page } });
    }

    private void DeleteAllDataOld()
    {
        foreach (KiGuiItemData item in _list)
        {
            Destroy(item.gameObject);
        }

        _list.Clear();
    }

    /// <summary>
    /// Nhận dữ liệu từ Socket gửi tới
    /// </summary>
    /// <param name="t"></param>
    public void CallDataSocket(JArray t)
    {
        // _index is reset before the old rows are destroyed, so Active never touches a destroyed
        // row.
        _index = -1;
        DeleteAllDataOld();
        CallUI.CloseNotice();
        // t[0] holds the page's entries; each one becomes a row, and UpdateEvent receives the
        // entry and its position counting from 0.
        var list = t[0].ToObject<List<JObject>>();
        int value = 0;
        _count = (byte)list.Count;
        foreach (JObject o in list)
        {
            // Selecting row 0 on every pass leaves row 0 highlighted at the end; with an empty
            // list no row is made and _index stays -1.
            _index = 0;
            KiGuiItemData item = Instantiate(prefab, prefab.transform.parent);
            item.gameObject.SetActive(true);
            _list.Add(item);
            item.UpdateEvent(o, value);
            value++;
            Active(_index);
        }

        View.MoveTop(Content.transform.parent.GetComponent<ScrollRect>());
    }

    public void PagePre()
    {
        // Pages start at 1, so PagePre does nothing on page 1.
        if (_page <= 1) return;
        _page--;
        GetList();
    }

    public void PageNext()
    {
        _page++;
        GetList();
    }

    private GameObject GetItem(sbyte index)
    {
        return _list[_index].gameObject;
    }

    /// <summary>
    /// Button Trang bị
    /// </summary>
    public void CallUpdateThem()
    {
    }

    public void CallFromChild(short t)
    {
        if (_index >= 0 || _index < _count)
        {
            Active(_index, false);
        }

        _isBag = true;
        _index = (sbyte)t;
        Active(_index);
    }

    private void KeyBoardIsBag()
    {
        // Up and Down step one row. Left hands focus to the tabs and leaves no row highlighted,
        // because Active(_index, false) ran first.
        if (!Cache.CheckKeyDown("bag")) return;
        Active(_index, false);
        if (Key.Down("up"))
        {
            _index--;
        }

        if (Key.Down("down"))
        {
            _index++;
        }

        if (Key.Down("left"))
        {
            _isBag = false;
            return;
        }

        // Keeps _index between 0 and _count - 1: with 5 rows and row 4 selected, Down gives 5,
        // which is clamped back to 4. With no rows it becomes -1, and Active ignores it.
        if (_index < 0)
        {
            _index = 0;
        }

        if (_index >= _count)
        {
            _index = (sbyte)(_count - 1);
        }

        Active(_index);
    }

    private void KeyBoardIsTab()
    {
        if (!Cache.CheckKeyDown("bag")) return;
        // Right returns focus to the list at row 0 and reruns KeyBoardIsBag on the same key state.
        if (Key.Down("right"))
        {
            _isBag = true;
            _index = 0;
            KeyBoardIsBag();
            return;
        }

        if (Key.Down("up") || Key.Down("down"))
        {
            ActiveTab(_numberTab, false);
            if (Key.Down("up"))
            {
                _numberTab--;
            }

            if (Key.Down("down"))
            {
                _numberTab++;
            }

            if (_numberTab < 0) _numberTab = 0;
            if (_numberTab >= GetNumberTab()) _numberTab = GetNumberTab() - 1;
            ActiveTab(_numberTab);
        }
    }

    private void Update()
    {
        if (Cache.Id == null || !Cache.My) return;
        {
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) ||
                Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (_isBag)
                {
                    KeyBoardIsBag();
                }
                else
                {
                    KeyBoardIsTab();
                }
            }
        }

        /*Enter*/
        if (_isBag)
        {
            if (Key.Down("enter"))
            {
                if (!Cache.CheckKeyDown("bag")) return;
                // Enter clicks the selected row only when _index points into the current page.
                if (_index >= 0 && _index < _count)
                {
                    _list[_index].ButtonClick();
                }
            }
        }
        else
        {
            if (Key.Down("enter"))
            {
                if (!Cache.CheckKeyDown("bag")) return;
                Find.SendButton(tab, _numberTab);
            }
        }
    }
}
