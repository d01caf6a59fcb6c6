/*
 * Lists one page of the player's own entries from the server and lets the player act on an entry
 * through CallGoXuong and NhanTien. Open sets page 1 and tab 2, and GetList sends the page request
 * behind a wait screen. The reply goes to CallDataSocket, which rebuilds the rows from the hidden
 * prefab and selects the first. CallGoXuong checks the id and asks for confirmation before GoXuong
 * sends its request, while NhanTien sends at once. Arrow keys move through the rows or, after
 * Left, through the tabs, and Enter clicks the row or sends the tab.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KiGuiKiGuiMy : Script.Main.BoxUI.BoxBase
{
    [SerializeField] private GameObject Content;
    [SerializeField] private GameObject demo;
    [SerializeField] private TextMeshProUGUI textPage;
    /// <summary>
    /// Template row: Awake hides it, and each clone is placed beside it under the same parent.
    /// </summary>
    [SerializeField] private KiGuiItemDataMy prefab;
    public static KiGuiKiGuiMy Instance;
    private int _page = 1;
    /// <summary>
    /// Holds the rows of the current page in order; _count holds its size as a byte.
    /// </summary>
    private List<KiGuiItemDataMy> _list = new();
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

    public void CallGoXuong(string id)
    {
        // Only ids on the current page reach the confirm notice, and GoXuong runs only if the
        // player accepts it.
        if (!_list.Find(e => e.GetData()["id"].String() == id))
        {
            Notice("sell_error");
            return;
        }

        CallUI.Notice(Msg.Sub("sell_go_com"), () => { GoXuong(id); });
    }

    private void GoXuong(string id)
    {
        CallUI.Wait();
        Socket.Send("-15", new JArray { 5, new JArray { id } });
    }

    public void NhanTien(string id)
    {
        // Unlike CallGoXuong, this sends right away, with no page lookup and no confirmation.
        CallUI.Wait();
        Socket.Send("-15", new JArray { 6, new JArray { id } });
    }


    /// <summary>
    /// Kích hoạt ô a trong hộp 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="active"></param>
    public void Active(int index, bool active = true)
    {
        // Clears the current row's highlight. If index lies within _list, it then sets that row's
        // state, makes it the current _index and scrolls to it. Otherwise the old _index stays.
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
        // This box starts on tab 2, so tab mode first highlights tab 2.
        _numberTab = 2;
        _page = 1;
        GetList();
    }

    private void GetList()
    {
        // Shows the requested page number at once; the wait screen stays until CallDataSocket
        // closes it.
        textPage.text = _page.ToString();
        CallUI.Wait();
        Socket.Send("-15", new JArray { 4, new JArray { _page } });
    }

    private void DeleteAllDataOld()
    {
        foreach (KiGuiItemDataMy item in _list)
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
            // Selecting row 0 on every pass leaves row 0 highlighted; an empty page makes no rows
            // and leaves _index at -1.
            _index = 0;
            KiGuiItemDataMy item = Instantiate(prefab, prefab.transform.parent);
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
        // Up and Down step one row. Left gives focus to the tabs with no row highlighted, because
        // Active(_index, false) already ran.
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

        // Clamps _index to 0 through _count - 1: with 3 rows and row 0 selected, Up gives -1,
        // which becomes 0.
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
        // Right returns focus to row 0 and reruns KeyBoardIsBag on the same key state.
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
