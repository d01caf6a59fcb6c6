/*
 * Drives a grid of storage cells filled from the player's ruong data, with the same keyboard
 * navigation between cells and tabs as the bag grid. Create rebuilds the grid from ruong.maxKho,
 * putting the entries whose "active" field is "kho" into the cells in order of their "time" field
 * and marking the remaining cells as empty. Open and CallUpdateThem both rebuild, so the cells
 * show the data as it stood at the latest call. Arrow keys move the highlighted cell or tab
 * according to _isBag, and Enter clicks the cell or sends the tab's button. A child cell reports
 * clicks through CallFromChild.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang;
using Script.Main.BoxUI.hanhtrang.BagItem;
using UnityEngine;
using UnityEngine.UI;

public class RuongDoKhoDoControllers : Script.Main.BoxUI.BoxBase
{
    [SerializeField] private GameObject Content, demo;
    public static RuongDoKhoDoControllers Instance;
    sbyte _index = -1;
    byte _count;
    int _valueBox;
    bool _isBag = true;
    int _numberTab;

    private void Awake()
    {
        Instance = this;
    }
    public override void Open()
    {
        View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());

        _isBag = true;
        // Unlike the bag view, this view starts on tab 1 and rebuilds its cells on every Open.
        _numberTab = 1;
        Create();
    }

    private GameObject GetItem(sbyte index)
    {
        // Cells are looked up by the "item_button_" + i name given in Create; -1 or any index past
        // the last cell finds nothing.
        return Content.transform.Find("item_button_" + index)?.gameObject;
    }
    private void Active(sbyte index, bool status = true)
    {
        GameObject obj = GetItem(index);
        if (!obj)
        {
            return;
        }
        obj.GetComponent<BoxItemShow>().Active(status);
        if (status)
        {
            ScrollRect scorll = Content.transform.parent.transform.parent.GetComponent<ScrollRect>();
            View.MoveByGridLayoutGroup(obj, scorll, 7);
        }
    }

    /// <summary>
    /// Lets other code refresh the cells after the stored data changes, since Update here does not
    /// watch it.
    /// </summary>
    public void CallUpdateThem()
    {
        Create();
    }
    private void Create()
    {
        _count = 0;
        // The cell count comes from maxKho at each rebuild, not from the number of stored entries.
        _valueBox = Cache.My.My.ruong.maxKho;

        foreach (Transform child in Content.transform)
        {
            if (child.name == "demo_item")
            {
                continue;
            }
            Destroy(child.gameObject);
        }

        // Entries without an "active" key are left out, and only the value "kho" is kept.
        List<JObject> items = Cache.My.My.ruong.data.FindAll(e => e["active"] != null && e["active"].ToString() == "kho");
        items.Sort((a, b) =>
        {
            // Times are compared as strings by character code, so "10" sorts before "9"; the order
            // matches numeric order only when the strings have equal length.
            return String.Compare(a["time"].ToString(), b["time"].ToString(), StringComparison.Ordinal);
        });

        for (int i = 0; i < _valueBox; i++)
        {
            GameObject item = Instantiate(demo, Content.transform) as GameObject;
            item.name = "item_button_" + i;
            item.SetActive(true);
            BoxItemShow box = item.GetComponent<BoxItemShow>();
            box.UpdateIndexItem((short)i);

            // Cell i shows the i-th sorted entry or, past the end, an empty slot. With maxKho 5
            // and 2 entries, cells 0 and 1 show items and cells 2 to 4 are empty; entries beyond
            // maxKho get no cell.
            if (items.Count <= i)
            {
                box.KhongCoItem();
            }
            else
            {
                JObject content = items[i];
                box.View(content, "kho_khodo");
            }
            _count++;

        }

    }

    public void CallFromChild(short t)
    {
        // Removes the highlight from the previous cell; Active ignores an index with no cell, such
        // as -1.
        if (_index >= 0 || _index < _count)
        {
            Active(_index, false);
        }
        _isBag = true;
        _index = (sbyte)t;
        Active(_index, true);
    }
    private void KeyBoardIsBag()
    {
        if (!Cache.CheckKeyDown("bag"))
        {
            return;
        }
        // All pressed arrows are applied in one step: Right moves by 1 and Up or Down by a row of
        // 7. A result below 0 becomes -1 and moves focus to the tabs, and a result past the end
        // stops on the last cell.
        Active(_index, false);
        if (Key.Down("right"))
        {
            _index++;
        }
        if (Key.Down("left"))
        {
            _index--;
        }
        if (Key.Down("up"))
        {
            _index -= 7;
        }
        if (Key.Down("down"))
        {
            _index += 7;
        }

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
        if (!Cache.CheckKeyDown("bag"))
        {
            return;
        }
        // Right returns focus to the grid at cell 0 and runs the grid handler in the same frame.
        if (Key.Down("right"))
        {
            _isBag = true;
            _index = 0;
            KeyBoardIsBag();
        }
        else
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

            if (_numberTab < 0)
            {
                _numberTab = 0;
            }
            // The tab index is kept between 0 and GetNumberTab() - 1.
            if (_numberTab >= GetNumberTab())
            {
                _numberTab = GetNumberTab() - 1;
            }

            ActiveTab(_numberTab, true);
        }
    }

    private void Update()
    {
        // Unlike the bag view, no rebuild happens here; the grid changes only through Open or
        // CallUpdateThem.
        if (Cache.Id == null || !Cache.My)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) ||
            Input.GetKeyDown(KeyCode.LeftArrow) ||
            Input.GetKeyDown(KeyCode.UpArrow) ||
            Input.GetKeyDown(KeyCode.DownArrow))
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
                if (!Cache.CheckKeyDown("bag"))
                {
                    return;
                }

                // Enter clicks the highlighted cell; when there is no cell at _index, nothing
                // happens.
                GameObject obj = GetItem(_index);
                if (obj)
                {
                    obj.GetComponent<BoxItemShow>().ClickBtn();
                }
            }
        }
        else
         if (Key.Down("enter"))
        {
            if (!Cache.CheckKeyDown("bag"))
            {
                return;
            }

            // In tab mode, Enter sends the button for the selected tab.
            Find.SendButton(tab, _numberTab);
        }

    }
}
