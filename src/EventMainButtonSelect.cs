/*
 * Holds the editable event tree in _events: groups, each with a list of events, each with entries
 * whose items are object[] arrays. The group, _i and _j cursors select where edits apply; editor
 * buttons open forms filled from the current node, and the matching Update or Save methods write
 * the form back in place and then ask EventMainControllers.Static to redraw. SetEvents loads the
 * tree from JSON, and CreateData turns it into a language key list plus a JavaScript module text
 * for export.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public  class EventMainButtonSelect : MonoBehaviour
{
    /// <summary>
    /// Only read here: GetDebug reports it and SetDebug applies it to _ListEditorGameObject.
    /// </summary>
    protected bool _debug;
    /// <summary>
    /// Index in _events of the group being shown and edited.
    /// </summary>
    protected int group;

    [SerializeField] private TMP_InputField inputI;
    [SerializeField] private TMP_InputField inputJ;
    [SerializeField] private TMP_InputField inputK;
    [SerializeField] private TMP_InputField inputSoLuong;
    [SerializeField] private TMP_InputField inputHSD;
    [SerializeField] private TMP_InputField inputPhamChat;

    [SerializeField] private TMP_InputField inputCuongHoa;

    [SerializeField] private GameObject formEditor;
    [SerializeField] private GameObject gameObAdd;
    [SerializeField] private GameObject formSuaList;
    [SerializeField] private TMP_InputField canItem;
    [SerializeField] private TMP_InputField maxItem;
    [SerializeField] private TMP_InputField truItem;
    [SerializeField] private Toggle hienThiList;


    [SerializeField] private GameObject gameObjectEditorExport;
    [SerializeField] private TMP_InputField inputExportLang;
    [SerializeField] private TMP_InputField ImportJSON;


    [SerializeField] private GameObject gameObjectEditorPanelTitle;
    [SerializeField] private TMP_InputField titlePanelEditor;


    [SerializeField] private GameObject gameObjectEditorTitle;
    [SerializeField] private GameObject gameObjectEditorSodiemco;
    [SerializeField] private GameObject gameObjectEditorCanDiem;
    [SerializeField] private GameObject gameObjectEditorDoiQua;
    [SerializeField] private GameObject gameObjectEditorTenBien;
    [SerializeField] private GameObject gameObjectEditorHuongdan;

    [SerializeField] private TMP_InputField titleEditor;
    [SerializeField] private TMP_InputField titleSodiemcoEditor;
    [SerializeField] private TMP_InputField titleCanDiemEditor;
    [SerializeField] private TMP_InputField titleDoiQuaEditor;
    [SerializeField] private TMP_InputField titleTenBienEditor;
    [SerializeField] private TMP_InputField titleHuongDanEditor;

    private List<EventsGroupClass> _events = new List<EventsGroupClass>();

    [SerializeField] private List<GameObject> _ListEditorGameObject = new List<GameObject>();

    /// <summary>
    /// _i selects an event in the current group and _j an entry in that event; -1 means no
    /// selection, and the title and field update methods return early on it.
    /// </summary>
    protected int _i = -1;
    protected int _j = -1;
    
    
    public bool GetDebug() => _debug;

    /// <summary>
    /// Swaps the selected event with its neighbour, wrapping at the ends: with 3 events and _i = 2,
    /// up gives f = 3, which wraps to 0, so events 2 and 0 trade places and _i becomes 0. Fewer
    /// than two events leaves the list untouched.
    /// </summary>
    public void MoveChild(bool up = true)
    {
        var t = up ? 1 : -1;
        var eventdata = _events[group].list;
        if (eventdata.Count <= 1) return;
        var f = _i + t;
        if (f < 0) f = eventdata.Count - 1;
        if (f >= eventdata.Count) f = 0;

        var tm = eventdata[_i];
        eventdata[_i] = eventdata[f];
        eventdata[f] = tm;
        _i = f;

        CallBack().UpdateWhenMoveI();
    }

    /// <summary>
    /// Same wrap-around swap as MoveChild, applied to whole groups and the group cursor.
    /// </summary>
    public void MovePanel(bool up = true)
    {
        var t = up ? 1 : -1;
        var eventdata = _events;
        if (eventdata.Count <= 1) return;
        var f = group + t;
        if (f < 0) f = eventdata.Count - 1;
        if (f >= eventdata.Count) f = 0;

        var tm = eventdata[group];
        eventdata[group] = eventdata[f];
        eventdata[f] = tm;
        group = f;

        CallBack().CallBackUpdateTitlePanel();
    }

    public void SetGroups(int i)
    {
        group = i;
    }

    public int GetNumberGroup() => group;

    protected void SetDebug()
    {
        foreach (var t in _ListEditorGameObject)
            if (!_debug)
                t.SetActive(false);
            else
                t.SetActive(true);
    }


    /// <summary>
    /// Writes the form back to the entry chosen by EditorListItem, which set _i and _j; the fields
    /// are parsed as integers.
    /// </summary>
    public void SaveButtonItem()
    {
        _events[group].list[_i].list[_j].can = int.Parse(canItem.text);
        _events[group].list[_i].list[_j].max = int.Parse(maxItem.text);
        _events[group].list[_i].list[_j].tru = int.Parse(truItem.text);
        _events[group].list[_i].list[_j].show = hienThiList.isOn;
        formSuaList.SetActive(false);
        CallBack().LamMoiVatPham();
    }

    /// <summary>
    /// Stores i and j so SaveButtonItem and XoaJ act on this same entry.
    /// </summary>
    public void EditorListItem(int i, int j)
    {
        formSuaList.SetActive(true);

        canItem.text = _events[group].list[i].list[j].can.ToString();
        maxItem.text = _events[group].list[i].list[j].max.ToString();
        truItem.text = _events[group].list[i].list[j].tru.ToString();
        hienThiList.isOn = _events[group].list[i].list[j].show;
        _i = i;
        _j = j;
    }

    /// <summary>
    /// Appends a visible entry with zero can, max and tru to the selected event.
    /// </summary>
    public void ThemMoiJ()
    {
        var es = new EventList
        {
            can = 0,
            max = 0,
            tru = 0,
            show = true
        };
        _events[group].list[_i].list.Add(es);
        CallBack().LamMoiVatPham();
    }

    public void XoaJ()
    {
        CallUI.Notice("ban co muon xoa sk nay di khong? Neu su kien o cuoi cung se xoa, con khong se an di", () =>
        {
            // Only the last entry is removed; earlier ones are hidden instead, so the positions of
            // later entries, which rows and the exchange request use as the entry index, do not
            // shift.
            if (_events[group].list[_i].list.Count - 1 == _j)
                _events[group].list[_i].list.RemoveAt(_j);
            else
                _events[group].list[_i].list[_j].show = false;
            CallBack().LamMoiVatPham();
            formSuaList.SetActive(false);
        });
    }

    public void UpdateX()
    {
        _events[group].list[_i].showX = !_events[group].list[_i].showX;
        CallBack().LamMoiVatPham();
    }


    /// <summary>
    /// Returns "e_" plus n characters drawn from 36 letters and digits, so RandomText(10) yields a
    /// 12-character key.
    /// </summary>
    private string RandomText(int n)
    {
        var glyphs = "abcdefghijklmnopqrstuvwxyz0123456789";
        var result = "e_";
        for (var i = 0; i < n; i++) result += glyphs[Random.Range(0, glyphs.Length)];

        return result;
    }

    /// <summary>
    /// Builds two export texts: exLang, a list of one-pair key-to-text dictionaries, and exJson, a
    /// rebuilt tree whose text fields are language keys.
    /// </summary>
    public void CreateData()
    {
        gameObjectEditorExport.SetActive(true);
        inputExportLang.text = "";
        ImportJSON.text = "";

        var exLang = new List<Dictionary<string, string>>();
        var exJson = new List<EventsGroupClass>();
        foreach (var x in _events)
        {
            var newgroup = new EventsGroupClass();
            var name = x.name;
            // A group name already known as a key keeps it and exports its text; any other name is
            // treated as literal text and exported under a fresh random key.
            if (Msg.CheckSub(name))
            {
                exLang.Add(new Dictionary<string, string> { { name, Msg.Sub(name) } });
                newgroup.name = name;
            }
            else
            {
                var dataexportLang = RandomText(10);
                exLang.Add(new Dictionary<string, string> { { dataexportLang, name } });
                newgroup.name = dataexportLang;
            }

            var _list = new List<EventsClass>();
            foreach (var y in x.list)
            {
                var Even = new EventsClass();
                Even.data = y.data;
                // data, entries and showX pass through unchanged, and updated is cleared in the
                // export.
                Even.list = y.list;
                Even.updated = false;
                Even.showX = y.showX;

                // For an updated event, each non-empty field gets a new random key, and the text
                // it currently resolves to is exported under that key.
                if (y.updated)
                {
                    var name_1 = Msg.Sub(y.name);
                    var gioithieu_1 = Msg.Sub(y.gioithieu);
                    var data_name_1 = Msg.Sub(y.data_name);
                    var data_text_can_1 = Msg.Sub(y.data_text_can);
                    var data_button_1 = Msg.Sub(y.data_button);

                    var data_name = RandomText(10);
                    var gioithieu = RandomText(10);
                    var data_name_2 = RandomText(10);
                    var data_text_can = RandomText(10);
                    var data_button = RandomText(10);

                    if (y.name.Length >= 1)
                        Even.name = data_name;
                    if (y.gioithieu.Length >= 1)
                        Even.gioithieu = gioithieu;
                    if (y.data_name.Length >= 1)
                        Even.data_name = data_name_2;
                    if (y.data_text_can.Length >= 1)
                        Even.data_text_can = data_text_can;
                    if (y.data_button.Length >= 1)
                        Even.data_button = data_button;

                    if (name_1.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { data_name, name_1 } });
                    if (gioithieu_1.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { gioithieu, gioithieu_1 } });
                    if (data_name_1.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { data_name_2, data_name_1 } });
                    if (data_text_can_1.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { data_text_can, data_text_can_1 } });
                    if (data_button_1.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { data_button, data_button_1 } });
                }
                else
                {
                    // A non-updated event keeps its keys, and each non-empty key is exported with
                    // the text it resolves to.
                    Even.name = y.name;
                    Even.gioithieu = y.gioithieu;
                    Even.data_name = y.data_name;
                    Even.data_text_can = y.data_text_can;
                    Even.data_button = y.data_button;
                    if (y.name.Length >= 1) exLang.Add(new Dictionary<string, string> { { y.name, Msg.Sub(y.name) } });
                    if (y.gioithieu.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { y.gioithieu, Msg.Sub(y.gioithieu) } });
                    if (y.data_name.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { y.data_name, Msg.Sub(y.data_name) } });
                    if (y.data_text_can.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { y.data_text_can, Msg.Sub(y.data_text_can) } });
                    if (y.data_button.Length >= 1)
                        exLang.Add(new Dictionary<string, string> { { y.data_button, Msg.Sub(y.data_button) } });
                }

                _list.Add(Even);
            }

            newgroup.list = _list;
            exJson.Add(newgroup);
        }

        // Both lists are serialized as indented JSON; the tree gets a "module.exports =" prefix so
        // the text reads as a JavaScript module.
        var lang = JsonConvert.SerializeObject(exLang, Formatting.Indented);
        var json = JsonConvert.SerializeObject(exJson, Formatting.Indented);
        inputExportLang.text = lang;
        ImportJSON.text = "module.exports =" + json;
    }

    public void ResetData()
    {
    }


    public void AddItem(string id)
    {
        // Item layout matches UpdateItems: id, soluong 1, hsd 0, phamchat 1, level 0; the editor
        // then opens on the new last index.
        object[] t = { id, 1, 0, 1, 0 };
        _events[group].list[_i].list[_j].items.Add(t);
        EditIJK(_i, _j, _events[group].list[_i].list[_j].items.Count - 1);
        CallBack().LamMoiVatPham();
    }

    /// <summary>
    /// Only opens the add form and records i and j; AddItem later appends to that entry.
    /// </summary>
    public void ThemMoiItem(int i, int j)
    {
        gameObAdd.SetActive(true);
        _i = i;
        _j = j;
    }

    /// <summary>
    /// Fills the item form from positions 1 to 4 of the item and shows the i, j, k indices it came
    /// from.
    /// </summary>
    public void EditIJK(int i, int j, int k)
    {
        var f = _events[group].list[i].list[j].items[k];
        formEditor.SetActive(true);
        inputI.text = i.ToString();
        inputJ.text = j.ToString();
        inputK.text = k.ToString();
        inputSoLuong.text = f[1].ToString();
        inputHSD.text = f[2].ToString();
        inputPhamChat.text = f[3].ToString();
        inputCuongHoa.text = f[4].ToString();
    }

    public void UpdateEditorForm()
    {
        // Indices are read back from the form rather than from _i and _j, so the save targets
        // whatever item EditIJK loaded.
        var i = int.Parse(inputI.text);
        var j = int.Parse(inputJ.text);
        var k = int.Parse(inputK.text);
        var f = _events[group].list[i].list[j].items[k];
        f[1] = int.Parse(inputSoLuong.text);
        f[2] = int.Parse(inputHSD.text);
        f[3] = int.Parse(inputPhamChat.text);
        f[4] = int.Parse(inputCuongHoa.text);
        CallBack().LamMoiVatPham();
        formEditor.SetActive(false);
    }

    /// <summary>
    /// Removes item k after confirmation; later items shift down one position.
    /// </summary>
    public void DeleteJ(int i, int j, int k)
    {
        CallUI.Notice("ban co muon xoa sk nay di khong?", () =>
        {
            _events[group].list[i].list[j].items.RemoveAt(k);
            CallBack().LamMoiVatPham();
        });
    }

    public void ButtonThemMoiSuKien()
    {
        // New events start with placeholder title and gioithieu texts, which the title and
        // gioithieu editors can replace.
        _events[group].list.Add(new EventsClass
        {
            name = "add Title",
            gioithieu = "add Huong Dan"
        });
        CallBack().CallWhenXoaSuKien();
    }

    public void ButtonXoaSuKien()
    {
        // Does nothing until an event is selected.
        if (_i == -1) return;
        CallUI.Notice("ban co muon xoa sk nay di khong?", () =>
        {
            _events[group].list.RemoveAt(_i);
            CallBack().CallWhenXoaSuKien();
        });
    }

    protected List<EventsGroupClass> GetGroups() => _events;
    protected List<EventsClass> GetEvents() => _events[group].list;

    public EventsClass GetEvent(int k) =>  _events[group].list[k];
        
    /// <summary>
    /// Every redraw request goes through this controller instance.
    /// </summary>
    private  EventMainControllers CallBack()=> EventMainControllers.Static ; 
    public void ButtonEditPanel()
    {
        gameObjectEditorPanelTitle.SetActive(true);
        // The field shows the resolved text, not the stored key.
        titlePanelEditor.text = Msg.Sub(_events[group].name);
    }


    public void AddNewPanel()
    {
        // The name uses the current count, so with two existing groups the new one is named "new
        // Group2".
        _events.Add(new EventsGroupClass
        {
            name = "new Group" + _events.Count
        });
        CallBack().CallBackUpdateTitlePanel();
    }

    public void DeletePanelData()
    {
        // Removes the whole selected group with all its events after confirmation.
        CallUI.Notice("Bạn có muốn xóa toàn bộ không? Khi xóa sẽ xóa toàn bộ các mục con bên trong?", () =>
        {
            _events.RemoveAt(group);
            CallBack().CallBackUpdateTitlePanel();
        });
    }

    public void UpdateContentEditorPanel()
    {
        // Skips when the field still equals the resolved name, so opening the editor, which fills
        // the field with Msg.Sub of the name, does not replace the stored key with its own text.
        // The update methods below use the same check.
        if (Msg.Sub(_events[group].name) == titlePanelEditor.text) return;
        _events[group].name = titlePanelEditor.text;
        CallBack().CallBackUpdateTitlePanel();
    }

    /// <summary>
    /// Title, gioithieu, data_name, data_text_can, data_button and data each pair a Button method
    /// that opens a form with the resolved text and an Update method that writes changes back to
    /// event _i.
    /// </summary>
    public void ButtonEditTitle()
    {
        gameObjectEditorTitle.SetActive(true);
        titleEditor.text = Msg.Sub(GetEvent(_i).name);
    }

    public void ButtonEditHuongDan()
    {
        gameObjectEditorHuongdan.SetActive(true);
        titleHuongDanEditor.text = Msg.Sub(GetEvent(_i).gioithieu);
    }

    /// <summary>
    /// Redraws only the gioithieu text through UpdateHuongDan.
    /// </summary>
    public void UpdateReadTimeHuongDanEdit()
    {
        if (_i == -1) return;
        if (Msg.Sub(GetEvent(_i).gioithieu) == titleHuongDanEditor.text) return;
        GetEvent(_i).gioithieu = titleHuongDanEditor.text;
        CallBack().UpdateHuongDan();
    }

    /// <summary>
    /// Writes the title back and redraws only the title through UpdateTitleEditor.
    /// </summary>
    public void UpdateRealTimeEdit(string m)
    {
        if (_i == -1) return;
        if (Msg.Sub(GetEvent(_i).name) == titleEditor.text) return;
        GetEvent(_i).name = titleEditor.text;
        CallBack().UpdateTitleEditor();
    }

    public void ButtonTenDiem()
    {
        gameObjectEditorSodiemco.SetActive(true);
        titleSodiemcoEditor.text = Msg.Sub(GetEvent(_i).data_name);
    }

    /// <summary>
    /// The data_name, data_text_can, data_button and data fields all trigger a full redraw through
    /// UpdateReadLoadAll.
    /// </summary>
    public void UpdateButtonTenDiem()
    {
        if (_i == -1) return;
        if (Msg.Sub(GetEvent(_i).data_name) == titleSodiemcoEditor.text) return;
        GetEvent(_i).data_name = titleSodiemcoEditor.text;
        CallBack().UpdateReadLoadAll();
    }

    public void ButtonCanDiem()
    {
        gameObjectEditorCanDiem.SetActive(true);
        titleCanDiemEditor.text = Msg.Sub(GetEvent(_i).data_text_can);
    }

    public void UpdateButtonCanDiem()
    {
        if (_i == -1) return;
        if (Msg.Sub(GetEvent(_i).data_text_can) == titleCanDiemEditor.text) return;
        GetEvent(_i).data_text_can = titleCanDiemEditor.text;
        CallBack().UpdateReadLoadAll();
    }

    public void ButtonDoiQua()
    {
        gameObjectEditorDoiQua.SetActive(true);
        titleDoiQuaEditor.text = Msg.Sub(GetEvent(_i).data_button);
    }

    public void UpdateButtonDoiQua()
    {
        if (_i == -1) return;
        if (Msg.Sub(GetEvent(_i).data_button) == titleDoiQuaEditor.text) return;
        GetEvent(_i).data_button = titleDoiQuaEditor.text;
        CallBack().UpdateReadLoadAll();
    }

    public void ButtonTenBien()
    {
        gameObjectEditorTenBien.SetActive(true);
        titleTenBienEditor.text = Msg.Sub(GetEvent(_i).data);
    }

    /// <summary>
    /// data is the key into the player's per-event values that GetPoint and GetDaDoi read, so
    /// changing it changes which counters the rows check.
    /// </summary>
    public void UpdateButtonTenBien()
    {
        if (_i == -1) return;
        if (Msg.Sub(GetEvent(_i).data) == titleTenBienEditor.text) return;
        GetEvent(_i).data = titleTenBienEditor.text;
        CallBack().UpdateReadLoadAll();
    }

    
    /// <summary>
    /// Replaces the contents of the existing list, so references from GetGroups stay valid; the
    /// JSON must deserialize as a list of EventsGroupClass.
    /// </summary>
    public void SetEvents(JToken t)
    {
        _events.Clear();
        _events.AddRange(t.ToObject<List<EventsGroupClass>>());
    }
}
