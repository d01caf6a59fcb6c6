/*
 * Drives a grid of bag cells with the "kho_hanhtrang" action, plus keyboard navigation between
 * that grid and a column of tabs. Each frame, Update checks whether ruong.max differs from the
 * cell count last built and, if so, rebuilds the grid with Create. Arrow keys move either the
 * highlighted cell (_index) or the selected tab (_numberTab), depending on _isBag. Enter clicks
 * the highlighted cell or sends the selected tab's button. A child cell reports a click through
 * CallFromChild, which moves the highlight to that cell and returns focus to the grid.
 */
using UnityEngine;
using UnityEngine.UI;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.BoxUI.hanhtrang;

public class RuongDoHanhTrangControllers : Script.Main.BoxUI.BoxBase
{
    [SerializeField] private GameObject Content, demo;
    public static RuongDoHanhTrangControllers Instance;
    /// <summary>
    /// _index is the highlighted cell, or -1 when none is highlighted; _count is the number of
    /// cells made by the last Create; _valueBox is the ruong.max those cells were built for.
    /// </summary>
    sbyte _index = -1;
    byte _count;
    int _valueBox;
    bool _isBag = true;
    int _numberTab;

    public override void Open()
    {

        // Open scrolls to the top and resets focus to the grid and the first tab without
        // rebuilding cells; rebuilding is left to Update.
        View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());

        _isBag = true;
        _numberTab = 0;

    }
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Cells are found by name, so this relies on the "item_button_" + i naming set in Create; an
    /// index with no cell gives null.
    /// </summary>
    private GameObject GetItem(sbyte index)
    {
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
            // Seven is the number of cells per row passed to the scroll helper, matching the
            // 7-cell row step used by the Up and Down keys.
            View.MoveByGridLayoutGroup(obj, scorll, 7);
        }
    }
    private void Create()
    {
        _count = 0;

        foreach (Transform child in Content.transform)
        {
            // The template child named demo_item is kept so that later rebuilds can still clone
            // it.
            if (child.name == "demo_item")
            {
                continue;
            }
            Destroy(child.gameObject);
        }


        for (int i = 0; i < _valueBox; i++)
        {
            GameObject item = Instantiate(demo, Content.transform) as GameObject;
            item.name = "item_button_" + i;
            item.SetActive(true);

            item.GetComponent<BoxItemShow>().uid = Cache.Id;
            item.GetComponent<BoxItemShow>().index = i;
            item.GetComponent<BoxItemShow>().UpdateIndexItem((short)i);
            item.GetComponent<BoxItemShow>().action = "kho_hanhtrang";

            _count++;
        }
    }
    public void CallFromChild(short t)
    {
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
        // Clears the old highlight first, then applies every pressed arrow. With 7 cells a row,
        // index 10 and Up gives 3; index 2 and Up gives -5, which becomes -1 and hands focus to
        // the tabs.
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
        // Moving past the last cell stops on it: with 12 cells, index 9 and Down gives 16, which
        // becomes 11.
        if(_index >= _count)
        {
            _index = (sbyte)(_count -1);
        }

        Active(_index, true);
    }
    private void KeyBoardIsTab()
    {
        if (!Cache.CheckKeyDown("bag"))
        {
            return;
        }
        // Right leaves the tabs, puts the highlight on cell 0 and runs the grid handler in the
        // same frame.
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

            // The tab index is kept between 0 and GetNumberTab() - 1.
            if(_numberTab < 0)
            {
                _numberTab = 0;
            }
            if (_numberTab >= GetNumberTab())
            {
                _numberTab = GetNumberTab() - 1;
            }

            ActiveTab(_numberTab, true);
        }
    }

    private void Update()
    {
        if(Cache.Id == null || !Cache.My)
        {
            return;
        }

        // Because the check compares against the stored count, the grid is rebuilt only when
        // ruong.max changes, not every frame.
        if (Cache.My.My.ruong.max != _valueBox)
        {
            _valueBox = Cache.My.My.ruong.max;
            Create();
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

                GameObject obj = GetItem(_index);
                if(obj)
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
