/*
 * Drives one reward row of an event panel, addressed by an event index and an entry index that
 * UpdateIndex stores. UpdateSelect and ButtonClickData look the entry up through
 * EventMainControllers.Static.GetEvent with those indices, and UpdateItems tags each item view
 * with them, so UpdateIndex must run first. UpdateSelect shows the player's used count against the
 * entry's max and enables buttonNe, while ButtonClickData repeats those checks before sending the
 * exchange request. In debug mode extra buttons forward the indices to the controller's editors.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;

public class EventButtonDoiQua : MonoBehaviour
{
    [SerializeField] private BoxItemShow boxItemShow;
    [SerializeField] private TextMeshProUGUI textCan;
    [SerializeField] private TextMeshProUGUI textDadoi;
    [SerializeField] private TextMeshProUGUI textButtonDoi;


    [SerializeField] private GameObject buttonNe;

    [SerializeField] private GameObject btnThemMoi;
    [SerializeField] private GameObject btnEditor;
    [SerializeField] private GameObject btnHide;

    /// <summary>
    /// Both stay -1 until UpdateIndex assigns them.
    /// </summary>
    private int _index1 = -1;
    private int _index2 = -1;

    /// <summary>
    /// boxItemShow is only a template for the clones UpdateItems makes, so it is hidden; the editor
    /// buttons appear only when the controller is in debug mode.
    /// </summary>
    private void Awake()
    {
        boxItemShow.gameObject.SetActive(false);
        btnHide.SetActive(false);
        if (!EventMainControllers.Static.GetDebug())
        {
            btnThemMoi.SetActive(false);
            btnEditor.SetActive(false);
            return;
        }

        btnThemMoi.SetActive(true);
        btnEditor.SetActive(true);
    }


    public void ButtonClickEdit()
    {
        EventMainControllers.Static.EditorListItem(_index1, _index2);
    }

    public void ButtonThemMoi()
    {
        EventMainControllers.Static.ThemMoiItem(_index1, _index2);
    }

    /// <summary>
    /// Reads the per-player count from gift, keyed by the event's data name and indexed by entry:
    /// for gift[t] = [2, 5] and _index2 = 1 it returns 5, and it returns 0 without a player or key.
    /// </summary>
    private int GetDaDoi(string t)
    {
        if (Cache.My == null) return 0;
        if (Cache.My.My.events.gift.ContainsKey(t)) return Cache.My.My.events.gift[t][_index2];
        return 0;
    }

    private void Noti(string k)
    {
        CallUI.Notice(Msg.Sub(k), true);
    }

    public void ButtonClickData()
    {
        if (Cache.My == null) return;
        var evs = EventMainControllers.Static.GetEvent(_index1);
        if (evs == null) return;
        var eventdata = evs.list[_index2];
        var textValue = evs.data;
        // Checks run in the order max reached, too few points, hidden entry; the first failure
        // shows its notice and nothing is sent.
        if (GetDaDoi(textValue) >= eventdata.max)
        {
            Noti("event_get_max");
            return;
        }

        if (EventMainControllers.Static.GetPoint(textValue) < eventdata.can)
        {
            Noti("event_get_point");
            return;
        }


        if (!eventdata.show)
        {
            Noti("event_submit");
            return;
        }

        CallUI.Wait();
        // Payload is 4 followed by [event index, entry index, current group number].
        Socket.Send("-27", new JArray { 4, new JArray { _index1, _index2, EventMainControllers.Static.GetNumberGroup() } });
    }

    public void UpdateSelect()
    {
        var evs = EventMainControllers.Static.GetEvent(_index1);
        if (evs == null) return;
        var eventdata = evs.list[_index2];

        var flag = true;
        // Set before the player check so a missing player still sees (0/max).
        textDadoi.text = "(0/" + eventdata.max + ")";
        if (Cache.My == null) return;
        var textValue = evs.data;
        var am = GetDaDoi(textValue);
        textDadoi.text = "(" + am + "/" + eventdata.max + ")";
        if (am >= eventdata.max) flag = false;
        if (EventMainControllers.Static.GetPoint(textValue) < eventdata.can) flag = false;
        // Example: max 3 with 3 used, or points below can, hides buttonNe.
        if (flag)
            buttonNe.SetActive(true);
        else
            buttonNe.SetActive(false);
    }

    public void UpdateIndex(int index1, int index2)
    {
        _index1 = index1;
        _index2 = index2;


        if (EventMainControllers.Static.GetDebug())
        {
            var eventdata = EventMainControllers.Static.GetEvent(_index1).list[_index2];
            if (!eventdata.show)
                btnHide.SetActive(true);
            else
                btnHide.SetActive(false);
        }
    }

    public void UpdateItems(List<object[]> t)
    {
        var ik = -1;
        foreach (var x in t)
        {
            ik++;
            var name = x[0].ToString();
            var soluong = int.Parse(x[1].ToString());
            var hsd = int.Parse(x[2].ToString());
            var phamchat = sbyte.Parse(x[3].ToString());
            var level = int.Parse(x[4].ToString());
            var data = Cache.GetItem(name);
            if (data == null) continue;

            var ns = Instantiate(boxItemShow, boxItemShow.transform.parent);
            ns.gameObject.SetActive(true);
            var clo = Cover.Clone(data);
            clo["item"] = name;
            clo["soluong"] = soluong;
            // A positive hsd becomes an absolute time: hsd 2 adds 2 * 86000 * 1000 = 172000000 to
            // DateNow(); 0 or less stays 0.
            clo["hsd"] = hsd > 0 ? Script.Evtavel.Function.DateNow() + hsd * 86000L * 1000 : 0;
            clo["level"] = level;
            clo["phamchat"] = phamchat;

            clo["i"] = _index1;
            clo["j"] = _index2;
            // ik also counts skipped names, so k is always the position in t, matching the k that
            // EditIJK and DeleteJ take.
            clo["k"] = ik;
            ns.View(clo, EventMainControllers.Static.GetDebug() ? "adminEVENT" : "");
        }
    }

    public void UpdateTextDoiQua(string t, int value)
    {
        t = Msg.Sub(t);
        t = t.Replace("{0}", Cover.NumberFormat(value));
        textCan.text = t;
    }

    public void UpdateButtonDoiQua(string k)
    {
        textButtonDoi.text = Msg.Sub(k);
    }
}
