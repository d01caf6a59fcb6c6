/*
 * Lists another player's stats, one text line per key in _chiSo, and refreshes them every frame
 * from the live player object. Open stores the player id and builds the lines only on the first
 * call, since the key set is the same for every player. Each line's GameObject is named after its
 * key, which UpdateRealTime reads back to look up the stat. Update either scrolls through the
 * lines or moves through the box's tabs, depending on _tab, and then refreshes the texts.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using Script.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ViewInfoPlayersInfoControllers : BoxBase
{
    [SerializeField] private GameObject content;
    [SerializeField] private GameObject textDemo;
    private int _count;
    private int _index;
    private bool _tab;
    private string _player;
    /// <summary>
    /// Selected tab index; Open resets it to 2.
    /// </summary>
    private int _number = 2;
    /// <summary>
    /// Stat keys in display order; keys starting with "_" are shown with an up or down prefix
    /// chosen by the sign of their value.
    /// </summary>
    private string[] _chiSo = new string[] {
        "haki",
        "_haki",
        "hpmax",
        "mpmax",
        "sat_thuong_vat_ly",
        "sat_thuong_phep",
        "khang_vat_ly",
        "khang_phep",
        "_hpmax",
        "_mpmax",
        "_hut_mau",
        "_hut_mp",
        "_phandon",
        "_chi_mang",
        "_sat_thuong_chi_mang",
        "_giam_sat_thuong_chi_mang",
        "_hoi_mau",
        "_hoi_mp",
        "_sat_thuong_vat_ly",
        "_sat_thuong_phep",
        "_khang_vat_ly",
        "_khang_phep",
        "hoi_chieu",
        "speed",
        "_speed",
        "_hoichieu",
        "_nuocuong",
        "_thucan",
    };
    private List<TextMeshProUGUI> _texts = new();
    public void Start()
    {
        textDemo.SetActive(false);
    }
    public void Update()
    {
        // With _tab false, arrows scroll the stat list and left moves focus to the tabs.
        if (!_tab)
        {
            if (Key.Down("left"))
            {
                _tab = true;
                // Returning here skips the text refresh for this frame.
                return;
            }
            bool change = false;
            // Down and up act on key release and wrap around: with 28 lines, down from 27 returns
            // to 0 and up from 0 goes to 27.
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                _index++;
                change = true;
                if (_index >= _count) _index = 0;
            }
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                _index--;
                change = true;
                if (_index < 0) _index = _count - 1;
            }
            if (change)
            {
                View.Move(_texts[_index].gameObject, gameObject.GetComponent<ScrollRect>());
            }
        }
        else
        {
            if (Key.Down("right"))
            {
                _tab = false;
                return;
            }
            if (Key.Down("up") || Key.Down("down"))
            {
                ActiveTab(_number, false);
                if (Key.Down("down"))
                {
                    _number++;
                }
                if (Key.Down("up"))
                {
                    _number--;
                }
                // Unlike the stat list in the bag box, tab selection here wraps: up from 0 goes to
                // the last tab, and down from the last goes to 0.
                if (_number < 0) _number = GetNumberTab() - 1;
                if (_number >= GetNumberTab()) _number = 0;
                ActiveTab(_number);
            }
            if (Key.Down("enter"))
            {
                Find.SendButton(tab, _number);
            }
        }
        // Runs on every frame where Update does not return early, so stat changes appear without
        // reopening the box.
        UpdateRealTime();
    }
    private void UpdateRealTime()
    {
        PlayerBase playerBase = CallUI.GetMy(_player);
        if (!playerBase) return;
        foreach (TextMeshProUGUI v in _texts)
        {
            string chiSo = v.name;
            int value = playerBase.My.info.chiso[chiSo];
            JObject showText = Cache.GetThuocTinh(chiSo);
            string content = "";
            content += showText["name"] + ": ";
            // Max HP and MP are shown as current/max, e.g. "name: 120/500" followed by the suffix
            // from showText["value"].
            if (chiSo == "hpmax")
            {
                content += Script.Evtavel.Function.NumberFormat(playerBase.My.info.chiso["hp"]) + "/";
            }
            if (chiSo == "mpmax")
            {
                content += Script.Evtavel.Function.NumberFormat(playerBase.My.info.chiso["mp"]) + "/";
            }
            content += Script.Evtavel.Function.NumberFormat(value);
            content += Cover.String(showText["value"]);
            // Zero counts as "up"; e.g. "_speed" at -5 gets the Msg.Sub("down") prefix.
            if (chiSo.StartsWith("_"))
            {
                if (value < 0)
                {
                    content = Msg.Sub("down") + " " + content;
                }
                else
                {
                    content = Msg.Sub("up") + " " + content;
                }
            }
            v.text = content;

        }
    }
    private void ResetInfo()
    {
        foreach (TextMeshProUGUI p in _texts)
        {
            Destroy(p.gameObject);
        }
        _texts.Clear();
    }
    private void Create()
    {
        ResetInfo();
        PlayerBase playerBase = CallUI.GetMy(_player);
        if (!playerBase) return;
        int index = 0;
        foreach (string ch in _chiSo)
        {
            // Create writes the raw value with ToString while UpdateRealTime uses NumberFormat, so
            // the text can change on the first refresh that Open runs right after.
            string value = playerBase.My.info.chiso[ch].ToString();
            JObject showText = Cache.GetThuocTinh(ch);
            string content = "";
            content += showText["name"] + ": ";
            content += value;
            content += showText["value"].ToObject<string>();
            if (ch.StartsWith("_"))
            {
                if (float.Parse(value) < 0)
                {
                    content = Msg.Sub("down") + " " + content;
                }
                else
                {
                    content = Msg.Sub("up") + " " + content;
                }
            }
            GameObject go = Instantiate(textDemo, this.content.transform);
            go.SetActive(true);
            go.GetComponent<TextMeshProUGUI>().text = content;
            // The key is stored as the object name; UpdateRealTime relies on it to find the stat.
            go.name = ch;
            _texts.Add(go.GetComponent<TextMeshProUGUI>());
            index++;
        }
        // Set only when the player exists; otherwise Create returns earlier and _count keeps its
        // old value.
        _count = index;
    }
    public override void Open(string id)
    {
        _player = id;
        _number = 2;
        _tab = false;
        // Lines are built once and reused for later players; only their text changes.
        if (_texts.Count == 0)
        {
            Create();
        }
        UpdateRealTime();
    }
}
