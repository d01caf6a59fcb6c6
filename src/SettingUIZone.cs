/*
 * Builds the zone picker. HandleDataFromServer replaces the listed entries with one prefab clone
 * per zone from the server reply, marks the entry for the player's current zone, shows the map
 * name and opens the panel. Update then moves a highlight through the list with the arrow keys and
 * submits the highlighted entry on enter. _index is shared by both and stays -1 when no entry
 * matches the player's zone.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel.JSON;
using Script.Main.Message;
using Script.Main.SettingUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One zone entry as read from the server reply; Newtonsoft fills it by matching the field names
/// zone, min and max.
/// </summary>
public class ZoneDefineClass
{
    public short zone;
    public byte min;
    public byte max;
}

public class SettingUIZone : SettingBase
{
    [SerializeField]
    private ZoneChildShowControllers prefab;

    [SerializeField]
    private ScrollRect content;

    public static SettingUIZone Static;

    [SerializeField]
    private TextMeshProUGUI nameMap;

    private List<ZoneChildShowControllers> _list = new();

    private int _index = -1;

    private byte _box = 5;

    public override void Open()
    {
        base.Open();
        UpdateTitle("doikhu");
    }

    void ResetData()
    {
        foreach (var t in _list)
        {
            Destroy(t.gameObject);
        }

        _list.Clear();
        _index = -1;
    }

    private void Awake()
    {
        // The prefab is only a template and is kept hidden; the visible entries are its active
        // clones.
        prefab.gameObject.SetActive(false);
    }

    public void HandleDataFromServer(JArray t)
    {
        ResetData();
        var data = t[0].ToObject<List<ZoneDefineClass>>();
        // Sorting by zone number fixes the on-screen order, so the index recorded below points
        // into the sorted list.
        data.Sort((a, b) => a.zone.CompareTo(b.zone));
        short index = 0;
        foreach (var i in data)
        {
            var it = Instantiate(prefab, content.content);
            it.gameObject.SetActive(true);
            it.UpdateContent(i.zone, i.min, i.max);
            _list.Add(it);
            if (i.zone.ToString() == Cache.My.My.pos.zone)
            {
                _index = index;
            }

            index++;
        }

        UpdateNameMap();
        OpenNow();
    }

    void UpdateNameMap()
    {
        if (Cache.My == null)
        {
            return;
        }

        var map = Cache.Map.Find(item => item.id == Cache.My.My.pos.map);
        if (map == null)
        {
            nameMap.text = "N/A";
            return;
        }

        nameMap.text = Msg.Sub(map.name);
    }

    void OpenNow()
    {
        CallUI.Setting("doikhu");
    }

    private void Update()
    {
        if (Key.Down("up") || Key.Down("right") || Key.Down("down") || Key.Down("left"))
        {
            if (_index >= 0 && _index < _list.Count)
            {
                _list[_index].Active(false);
            }

            if (Key.Down("left"))
            {
                _index--;
            }

            if (Key.Down("right"))
            {
                _index++;
            }

            if (Key.Down("up"))
            {
                _index -= _box;
            }

            if (Key.Down("down"))
            {
                _index += _box;
            }

            // Out-of-range moves wrap to the opposite end. With 12 entries, up from index 2 gives
            // -3 and becomes 11, and down from 9 gives 14 and becomes 0.
            if (_index < 0)
            {
                _index = _list.Count - 1;
            }

            if (_index >= _list.Count)
            {
                _index = 0;
            }

            _list[_index].Active(true);
            View.Move(_list[_index].gameObject, content);
        }


        if (Key.Down("enter"))
        {
            // Nothing is submitted while no entry is highlighted.
            if (_index >= 0 && _index < _list.Count)
            {
                _list[_index].Submit();
            }
        }
    }
}
