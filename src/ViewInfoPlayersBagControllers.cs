/*
 * Shows another player's bag as a grid of item slots and lets the keyboard move a highlight
 * through it or through the box's tabs. Open resets to bag mode and calls Create, which destroys
 * old slots and instantiates one per capacity slot, filling the first ones with items whose
 * "active" field is "hanhtrang". Slots are named "item_button_i", and GetItem finds them by that
 * name for highlighting and clicking. _isBag decides whether arrows and enter act on the grid or
 * on the tab column.
 */
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.Player;
using UnityEngine;
using UnityEngine.UI;

public class ViewInfoPlayersBagControllers : BoxBase
{
    [SerializeField] private GameObject Content;
    [SerializeField] private GameObject demo;
    /// <summary>
    /// Number of slots created; the highlight index is clamped below it.
    /// </summary>
    private byte _count;
    /// <summary>
    /// Highlighted slot; -1 means no slot, the state while focus is on the tabs.
    /// </summary>
    private sbyte _index = -1;
    private bool _isBag = true;
    private int _numberTab, _valueBox;
    private void Update()
    {
        // Input is ignored until the local player's data is loaded.
        if (Cache.Id == null || !Cache.My) return;
        if (
            Input.GetKeyDown(KeyCode.RightArrow)
            || Input.GetKeyDown(KeyCode.LeftArrow)
            || Input.GetKeyDown(KeyCode.UpArrow)
            || Input.GetKeyDown(KeyCode.DownArrow)
        )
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
        if (_isBag)
        {
            if (Key.Down("enter"))
            {
                // Enter acts only when Cache.CheckKeyDown("bag") passes; otherwise the rest of
                // Update is skipped for this frame.
                if (!Cache.CheckKeyDown("bag")) return;
                GameObject current = GetItem(_index);
                if (current)
                {
                    current.GetComponent<BoxItemShow>().ClickBtn();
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
    public override void Open(string id)
    {
        View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
        _isBag = true;
        _numberTab = 0;
        Create(id);
    }
    private GameObject GetItem(sbyte index)
    {
        return Content.transform.Find("item_button_" + index)?.gameObject;
    }
    private void Active(sbyte index, bool status = true)
    {
        GameObject current = GetItem(index);
        if (!current) return;
        current.GetComponent<BoxItemShow>().Active(status);
        if (status)
        {
            ScrollRect scroll = Content.transform.parent.transform.parent.GetComponent<ScrollRect>();
            View.Move(current, scroll);
        }
    }
    private void Create(string idPlayer)
    {
        PlayerBase playerBase = CallUI.GetMy(idPlayer);
        // When the player is not found, a notice is shown and the existing slots are left as they
        // are.
        if (playerBase == null)
        {
            CallUI.Notice(Msg.Sub("player_offline"), true);
            return;
        }
        _valueBox = playerBase.My.ruong.max;
        _count = 0;
        foreach (Transform t in Content.transform)
        {
            // The template child is kept so later calls can still instantiate from it.
            if (t.name == "demo_item") continue;
            Destroy(t.gameObject);
        }
        var items = playerBase.My.ruong.data.FindAll(e =>
        {
            return e["active"] != null && e["active"].ToString() == "hanhtrang";
        });
        for (int i = 0; i < _valueBox; i++)
        {
            GameObject t = Instantiate(demo, Content.transform);
            t.name = "item_button_" + i;
            t.SetActive(true);
            BoxItemShow data = t.GetComponent<BoxItemShow>();
            // Slots past the last matching item show as empty.
            if (items.Count <= i)
            {
                data.KhongCoItem();
            }
            else
            {
                JObject item = items[i];
                data.View(item, "view");
            }
            _count++;
        }
    }
    private void KeyBoardIsBag()
    {
        if (!Cache.CheckKeyDown("bag")) return;
        // The old highlight is cleared before moving so only one slot stays highlighted.
        Active(_index, false);
        if (Key.Down("right"))
        {
            _index++;
        }
        if (Key.Down("left"))
        {
            _index--;
        }
        // Up and down step by seven slots; e.g. down from 3 goes to 10.
        if (Key.Down("up"))
        {
            _index -= 7;
        }
        if (Key.Down("down"))
        {
            _index += 7;
        }
        // Moving before slot 0, e.g. up from 3 to -4, hands focus to the tab column; moving past
        // the end, e.g. down from 15 with 20 slots, clamps to 19.
        if (_index < 0)
        {
            _isBag = false;
            _index = -1;
        }
        if (_index >= _count)
        {
            _index = (sbyte)(_count - 1);
        }
        Active(_index, true);
    }
    private void KeyBoardIsTab()
    {
        if (!Cache.CheckKeyDown("bag")) return;
        if (Key.Down("right"))
        {
            // Right returns focus to the grid starting from slot 0 and hands the same press on to
            // KeyBoardIsBag.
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
            // Tab selection is clamped, not wrapped, to the range 0 to GetNumberTab() - 1.
            if (_numberTab < 0) _numberTab = 0;
            if (_numberTab >= GetNumberTab()) _numberTab = GetNumberTab() - 1;
            ActiveTab(_numberTab);
        }
    }
}
