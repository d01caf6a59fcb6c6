/*
 * Drives an event panel with group tabs, a left list of the current group's events, and a content
 * area showing the selected event's title, description, point count and reward rows. OpenMenu
 * calls Open, and Open calls CreatePanelData. CreatePanelData rebuilds the tabs and calls
 * ClickTabPanel, which calls CreateButtonLeft, which calls ClickLeftBtn, which calls UpdateContent
 * to fill the text, points and rows. Every rebuild destroys the previous clones before making new
 * ones from hidden templates. _index holds the selected event button and is copied into _i after
 * each selection, so the public refresh methods can reselect the same event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventMainControllers : EventMainButtonSelect
{
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private ScrollRect tabButton;
    [SerializeField] private ScrollRect tabContent;

    public static EventMainControllers Static;
    [SerializeField] private ButtonEventMainLeft buttonEventMainLeftClone;
    private List<ButtonEventMainLeft> _listButtonLeft = new List<ButtonEventMainLeft>();
    /// <summary>
    /// -1 means no event is selected, and UpdateContent, UpdateQuaTang and UpdateDiemCo all return
    /// at once on it.
    /// </summary>
    private int _index = -1;

    void Awake()
    {
        // The scene templates are hidden here so that only the instantiated clones are visible.
        buttonEventMainLeftClone.gameObject.SetActive(false);
        huongDanTextMesh.gameObject.SetActive(false);
        showDiem.SetActive(false);
        eventButtonDoiQua.gameObject.SetActive(false);
        EventDoiQuaFollowX.gameObject.SetActive(false);
        buttonEvent.gameObject.SetActive(false);
    }

    void Open()
    {
        CreatePanelData();
    }

    public void CallWhenXoaSuKien()
    {
        Open();
    }

    public void UpdateWhenMoveI()
    {
        CreateButtonLeft(false);
        // The list is rebuilt without the default selection of index 0, then the event in _i is
        // reselected.
        ClickLeftBtn(_i);
    }

    public void UpdateTitleEditor()
    {
        CreateButtonLeft(false);
        ClickLeftBtn(_i);
        GetEvent(_i).updated = true;
    }

    public void LamMoiVatPham()
    {
        UpdateContent();
    }

    public void UpdateHuongDan()
    {
        // Passing false refreshes only the title and description, and leaves the point text and
        // reward rows as they were.
        UpdateContent(false);
        GetEvent(_i).updated = true;
    }

    public void UpdateReadLoadAll()
    {
        UpdateContent();
        GetEvent(_i).updated = true;
    }

    [SerializeField] private ButtonEventPanelClass buttonEvent;
    private List<ButtonEventPanelClass> _listButtonPanel = new List<ButtonEventPanelClass>();

    /// <summary>
    /// The old tab is bounds-checked because a rebuild can leave the stored group index beyond the
    /// new tab count; the left list is then rebuilt with its first event selected.
    /// </summary>
    public void ClickTabPanel(int p)
    {
        // return old
        int i = GetNumberGroup();
        if (i >= 0 && i < _listButtonPanel.Count)
        {
            _listButtonPanel[i].Active(false);
        }

        SetGroups(p);
        _listButtonPanel[p].Active(true);
        CreateButtonLeft();
    }

    public void CallBackUpdateTitlePanel()
    {
        CreatePanelData();
    }

    /// <summary>
    /// When there are no groups, the tabs are cleared and the method returns before any tab or left
    /// list is rebuilt.
    /// </summary>
    private void CreatePanelData()
    {
        // xóa
        foreach (var button in _listButtonPanel)
        {
            Destroy(button.gameObject);
        }

        _listButtonPanel.Clear();
        if (GetGroups().Count <= 0)
        {
            return;
        }

        // mở mới
        foreach (var group in GetGroups())
        {
            var buttonInit = Instantiate(buttonEvent, buttonEvent.transform.parent);
            // The count is read before the Add, so each button gets its zero-based position; the
            // third button gets 2.
            buttonInit.SetData(group.name, _listButtonPanel.Count);
            buttonInit.gameObject.SetActive(true);
            _listButtonPanel.Add(buttonInit);
        }

        // This clamps a stale group index; if the groups drop from 5 to 3 while group 4 is stored,
        // it becomes 2.
        if (GetNumberGroup() > GetGroups().Count - 1 && GetGroups().Count > 0)
        {
            SetGroups(GetGroups().Count - 1);
        }

        ClickTabPanel(GetNumberGroup());
    }

    void CreateButtonLeft(bool updatet = true)
    {
        // xóa button
        foreach (var item in _listButtonLeft)
        {
            Destroy(item.gameObject);
        }

        _listButtonLeft.Clear();
        // mở mới Button bên trái

        int i = 0;
        foreach (var eventItem in GetEvents())
        {
            var buttonMain = Instantiate(buttonEventMainLeftClone, tabButton.content);
            buttonMain.gameObject.SetActive(true);
            buttonMain.UpdateContent(i, eventItem.name);
            _listButtonLeft.Add(buttonMain);
            i++;
        }

        // Passing false rebuilds the list without selecting the first event, so callers can
        // reselect _i themselves; a group with no event selects none (-1).
        if (updatet) ClickLeftBtn(_listButtonLeft.Count > 0 ? 0 : -1);
    }

    public void ClickLeftBtn(int index)
    {
        if (_index != -1 && _index >= 0 && _index < _listButtonLeft.Count)
        {
            _listButtonLeft[_index].Active(false);
        }

        _index = index;
        if (_index != -1 && _index >= 0 && _index < _listButtonLeft.Count)
        {
            _listButtonLeft[_index].Active(true);
        }

        // UpdateContent reads _index, and _i is set only afterwards, so _i ends up holding the
        // last selection, including -1.
        UpdateContent(true);
        _i = _index;
    }

    private List<EventButtonDoiQua> _listButtonDoiQua = new List<EventButtonDoiQua>();

    /// <summary>
    /// Returns 0 both when there is no cached user and when the key has no stored points.
    /// </summary>
    public long GetPoint(string t)
    {
        if (Cache.My == null) return 0;
        if (Cache.My.My.events.data.ContainsKey(t))
        {
            return Cache.My.My.events.data[t];
        }

        return 0L;
    }

    void UpdateContent(bool updated = true)
    {
        if (_index == -1) return;
        var eventClass = GetEvent(_index);
        if (eventClass == null) return;
        // tên sự kiện
        title.text = Msg.Sub(eventClass.name);

        // The description object is shown only when the text is non-empty; otherwise it is blanked
        // and hidden.
        if (eventClass.gioithieu.Length >= 1)
        {
            huongDanTextMesh.text = Msg.Sub(eventClass.gioithieu);
            huongDanTextMesh.gameObject.SetActive(true);
        }
        else
        {
            huongDanTextMesh.text = "";
            huongDanTextMesh.gameObject.SetActive(false);
        }

        if (updated)
        {
            // số điểm của mình
            UpdateDiemCo();
            // loot vật phẩm
            UpdateQuaTang();
        }

        // nui lên đầu
        View.MoveTop(tabContent);
    }

    void UpdateQuaTang()
    {
        if (_index == -1) return;
        var eventsClass = GetEvent(_index);
        if (eventsClass == null) return;

        // xóa trước nè
        DeleteQua();
        // With an empty list, the old rows are already gone, and both the showMenuDoiX toggle and
        // UpdateQuantity are skipped.
        if (eventsClass.list.Count <= 0) return;
        bool hasX = eventsClass.showX;
        if (hasX)
        {
            showMenuDoiX.SetActive(true);
        }
        else
        {
            showMenuDoiX.SetActive(false);
        }

        string idButton = eventsClass.data_button;
        string dataText = eventsClass.data_text_can;
        int h = 0;
        // mở màng hình ra nào
        foreach (var eventListis in eventsClass.list)
        {
            // showX picks which template every row of this event is cloned from.
            var buttonEventDoiQua1 = hasX ? EventDoiQuaFollowX : eventButtonDoiQua;

            var buttonDoiQua = Instantiate(buttonEventDoiQua1, buttonEventDoiQua1.transform.parent);
            buttonDoiQua.gameObject.SetActive(true);
            _listButtonDoiQua.Add(buttonDoiQua);
            // Each row receives the event index and its own position, h, counting from 0 in list
            // order.
            buttonDoiQua.UpdateIndex(_index, h);
            h++;
            buttonDoiQua.UpdateButtonDoiQua(idButton);
            buttonDoiQua.UpdateTextDoiQua(dataText, eventListis.can);
            buttonDoiQua.UpdateItems(eventListis.items);
            // Rows flagged as not shown are still created and kept in _listButtonDoiQua, only
            // hidden, and they stay visible while _debug is true.
            if (!eventListis.show && _debug == false) buttonDoiQua.gameObject.SetActive(false);
        }

        UpdateQuantity();
    }

    void UpdateQuantity()
    {
        foreach (var t in _listButtonDoiQua)
        {
            t.UpdateSelect();
        }
    }

    void DeleteQua()
    {
        foreach (var item in _listButtonDoiQua)
        {
            Destroy(item.gameObject);
        }

        _listButtonDoiQua.Clear();
    }

    [SerializeField] private TextMeshProUGUI huongDanTextMesh;
    [SerializeField] private GameObject showDiem;
    [SerializeField] private GameObject showMenuDoiX;
    [SerializeField] private TextMeshProUGUI diemHave;
    [SerializeField] private EventButtonDoiQua eventButtonDoiQua;
    [SerializeField] private EventButtonDoiQua EventDoiQuaFollowX;

    void UpdateDiemCo()
    {
        if (_index == -1) return;
        var eventClass = GetEvent(_index);
        if (eventClass == null) return;
        if (eventClass.data.Length >= 1 && eventClass.data_name.Length >= 1)
        {
            string tn = Msg.Sub(eventClass.data_name);
            // The "{0}" marker in the translated label is replaced by Cover.NumberFormat of the
            // player's points for the event's data key.
            tn = tn.Replace("{0}", Cover.NumberFormat(GetPoint(eventClass.data)));
            diemHave.text = tn;
            showDiem.SetActive(true);
        }
        else
        {
            showDiem.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the point text and each row's select state without rebuilding any buttons.
    /// </summary>
    public void CallFromSocket()
    {
        UpdateDiemCo();
        UpdateQuantity();
    }

    // Action Escape

    void Update()
    {
        // The menu is closed on every frame in which Cache.Id is null, as well as on Escape.
        if (Cache.Id == null)
        {
            CloseMenu();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseMenu();
        }
    }

    public void CloseMenu()
    {
        gameObject.SetActive(false);
        CallUI.UI("EventUI", false);
        // Resetting _debug means the next normal OpenMenu hides the flagged rows again.
        _debug = false;
    }

    public void Debug()
    {
        // _debug is set before OpenMenu so that the rebuild inside Open already shows the hidden
        // rows.
        _debug = true;
        OpenMenu();
    }

    public void OpenMenu()
    {
        gameObject.SetActive(true);
        Open();
        CallUI.UI("EventUI", true);
        SetDebug();
    }
}
