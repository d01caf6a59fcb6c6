/*
 * Shows a grid of slots for the player's ruong and lets the player drive it from the keyboard. The
 * grid is rebuilt from the demo template whenever Cache.My.My.ruong.max changes. Update polls
 * every frame: arrow keys go to KeyBoardIsBag while _isBag is true and to KeyBoardIsTab otherwise,
 * and Enter either clicks the selected slot or sends the highlighted tab button. The selection
 * lives in _index (a slot number, or -1 for none) and in _numberTab. Active finds a slot by the
 * name Create gives it, "item_button_" plus its index, so the naming and the lookup must stay in
 * step.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class KiGuiRuongDo : Script.Main.BoxUI.BoxBase
{
    [SerializeField] private GameObject Content;
    [SerializeField] private GameObject demo;
    public static KiGuiRuongDo Instance;
    /// <summary>
    /// Number of slots made by the last Create; keyboard moves clamp _index below it.
    /// </summary>
    private byte _count;
    /// <summary>
    /// Last box size seen; Update compares ruong.max against it to decide when to rebuild.
    /// </summary>
    private int _valueBox;
    /// <summary>
    /// -1 means no slot is selected; GetItem then finds nothing, so Active does nothing.
    /// </summary>
    private sbyte _index = -1;
    private bool _isBag = true;
    private int _numberTab = 0;


    /// <summary>
    /// Open Load vào 
    /// </summary>
    public override void Open()
    {
        // Scrolls the ScrollRect two levels above Content back to the top and returns focus to the
        // grid with tab 0; _index is kept as it was.
        View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
        _isBag = true;
        _numberTab = 0;
    }

    public void CallData(string t)
    {
        CallUI.OpenInput("kigui", t);
    }


    private void Awake()
    {
        Instance = this;
    }

    private GameObject GetItem(sbyte index)
    {
        return Content.transform.Find("item_button_" + index)?.gameObject;
    }

    /// <summary>
    /// Turns one slot's highlight on or off and, when turning it on, scrolls so the slot is
    /// visible; a slot that does not exist, such as index -1, is ignored.
    /// </summary>
    private void Active(sbyte index, bool status = true)
    {
        var item = GetItem(index);
        if (!item) return;
        item.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>()
            .Active(status);
        if (status)
        {
            var scroll = Content.transform.parent.transform.parent.GetComponent<ScrollRect>();
            View.MoveByGridLayoutGroup(item, scroll);
        }
    }

    /// <summary>
    /// Tạo ô vật phẩm trong ruongdo
    /// </summary>
    private void Create()
    {
        // Every child except demo_item is destroyed and _valueBox fresh slots are made, so a
        // change from 30 to 20 ends with 20 slots.
        _count = 0;
        foreach (Transform t in Content.transform)
        {
            if (t.name != "demo_item")
            {
                Destroy(t.gameObject);
            }
        }

        for (int i = 0; i < _valueBox; i++)
        {
            GameObject result = Instantiate(demo, Content.transform);
            result.name = "item_button_" + i;
            result.SetActive(true);
            // Each slot gets the player id, its position and the action key kigui_bag.
            result.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>().uid = Cache.Id;
            result.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>().index = i;
            result.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>()
                .UpdateIndexItem((short)i);
            result.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>().action = "kigui_bag";
            _count++;
        }
    }

    //Vị trí lựa chọn 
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

    /// <summary>
    /// Moves the selection in a grid seven slots wide: Left and Right step by one, Up and Down by
    /// seven.
    /// </summary>
    private void KeyBoardIsBag()
    {
        if (!Cache.CheckKeyDown("bag")) return;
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

        // Moving above the first row leaves the grid: with _index 3, Up gives -4, so focus passes
        // to the tabs and _index becomes -1.
        if (_index < 0)
        {
            _isBag = false;
            _index = -1;
        }

        // Moving past the end clamps to the last slot: with 20 slots and _index 18, Down gives 25,
        // which is clamped to 19.
        if (_index >= _count)
        {
            _index = (sbyte)(_count - 1);
        }

        Active(_index);
    }

    private void KeyBoardIsTab()
    {
        if (!Cache.CheckKeyDown("bag")) return;
        if (Key.Down("right"))
        {
            // Right returns focus to slot 0, and KeyBoardIsBag runs at once in the same frame on
            // the same key state.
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

            // The tab choice is kept between 0 and GetNumberTab() - 1.
            if (_numberTab < 0) _numberTab = 0;
            if (_numberTab >= GetNumberTab()) _numberTab = GetNumberTab() - 1;
            ActiveTab(_numberTab);
        }
    }

    private void Update()
    {
        // Nothing runs until both a player id and a player object are cached.
        if (Cache.Id == null || !Cache.My) return;
        {
            // Rebuilds only when the size reported for the player changes, not every frame.
            if (Cache.My.My.ruong.max != _valueBox)
            {
                _valueBox = Cache.My.My.ruong.max;
                Create();
            }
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
                // Enter is handled only when Cache.CheckKeyDown("bag") allows it; otherwise Update
                // stops here.
                if (!Cache.CheckKeyDown("bag")) return;
                var item = GetItem(_index);
                if (item)
                    item
                        .GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>().ClickBtn();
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
