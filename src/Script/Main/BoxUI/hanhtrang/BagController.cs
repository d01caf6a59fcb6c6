/*
 * Drives the bag grid. It rebuilds item slots from a template whenever the player's bag capacity
 * changes, and it moves a keyboard highlight either over the slots or over the box's tab column.
 * Update polls Cache.My each frame and calls Create on a capacity change. It then sends arrow keys
 * to KeyBoardIsBag or KeyBoardIsTab according to _isBag, and sends Enter to the highlighted slot
 * or tab. Slots are found again by the name "item_button_" plus their index, so the naming in
 * Create and the lookup in GetItem must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Script.Evtavel;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.hanhtrang
{
    public class BagController : BoxBase
    {
        [SerializeField] GameObject Content, demo;
        /// <summary>
        /// Index of the highlighted slot. -1 means no slot is highlighted, which is the state after
        /// focus leaves the grid for the tab column.
        /// </summary>
        sbyte _index = -1;
        /// <summary>
        /// True while arrow keys move over the slots, false while they move over the tab column.
        /// </summary>
        bool _isBag = true;
        public static BagController Instance;
        /// <summary>
        /// Number of slots built by the last Create, used as the upper bound when clamping _index.
        /// </summary>
        byte _count = 0;

        /// <summary>
        /// Scrolls the view back to the top and puts focus on the grid and the first tab; _index
        /// keeps its previous value.
        /// </summary>
        public override void Open()
        {
            View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
            _isBag = true;
            _numberTab = 0;
        }

        int _valueBox = 0;
        int _numberTab;

        void Awake()
        {
            Instance = this;
        }

        public void Tool()
        {

            // Each menu entry pairs a message label with an action that sends
            // SocketItem.VutItemData a different argument.
            CallUI.OpenMenu(Msg.Sub("tool_msg"), new List<ArrayList>()
            {
                new ArrayList()
                {
                    Msg.Sub("vut_trang"), new Action(()=>{
                        SocketItem.VutItemData(1);
                    })
                },
                new ArrayList()
                {
                    Msg.Sub("vut_xanh"), new Action(()=>{
                        SocketItem.VutItemData(2);
                    })
                },
                new ArrayList()
                {
                    Msg.Sub("vut_skin"), new Action(()=>{
                        SocketItem.VutItemData(3);
                    })
                }
            });

        }

        /// <summary>
        /// Returns null when no slot has that name, for example for index -1, so callers may pass
        /// an index that is out of range.
        /// </summary>
        GameObject GetItem(sbyte index)
        {
            return Content.transform.Find("item_button_" + index)?.gameObject;
        }

        void Active(sbyte index, bool status = true)
        {
            var find = GetItem(index);
            if (!find) return;
            find.GetComponent<BagItem.BoxItemShow>().Active(status);
            if (status)
            {
                var scroll = Content.transform.parent.transform.parent.GetComponent<ScrollRect>();
                // Scrolls so the highlighted slot is in view, treating the grid as 7 columns wide.
                View.MoveByGridLayoutGroup(find, scroll, 7);
            }
        }

        void Create()
        {

            _count = 0;
            var trans = Content.transform;
            // Every child except the template named demo_item is removed before the new slots are
            // added.
            foreach (Transform t in trans)
            {
                if (t.name != "demo_item")
                    Destroy(t.gameObject);
            }

            // Builds one slot per unit of capacity; each slot receives its own index so it can
            // show the bag item at that position for the current player.
            for (var i = 0; i < _valueBox; i++)
            {
                var obb = Instantiate(demo, Content.transform);
                obb.name = "item_button_" + i;
                obb.SetActive(true);
                var scp = obb.GetComponent<BagItem.BoxItemShow>();
                scp.uid = Cache.Id;
                scp.index = i;
                scp.UpdateIndexItem((short)i);
                scp.action = "bag";
                _count++;
            }

        }

        public void CallFromChild(short t)
        {
            // Clears the old highlight before the clicked slot becomes the new one and focus
            // returns to the grid.
            if (_index >= 0 ||  _index < _count) Active(_index, false);
            _isBag = true;
            _index = (sbyte)t;
            Active(_index);
        }

        void KeyBoardIsBag()
        {
            if (!Cache.CheckKeyDown("bag")) return;
            Active(_index, false);

            // Left and right move by one slot, and up and down by a row of 7. For example, from
            // index 3 pressing up gives -4, which hands focus to the tab column and sets _index to
            // -1.
            if (Key.Down("right")) _index++;
            if (Key.Down("left")) _index--;
            if (Key.Down("up")) _index -= 7;
            if (Key.Down("down")) _index += 7;
            if (_index < 0)
            {
                _isBag = false;
                _index = -1;
            }


            // Moving past the last slot clamps to it: with 20 slots, index 18 plus 7 becomes 19.
            if (_index >= _count)
                _index = (sbyte)(_count - 1);

            Active(_index);
        }

        void KeyBoardIsTab()
        {
            if (!Cache.CheckKeyDown("bag")) return;
            // Right returns focus to the grid at its first slot.
            if (Key.Down("right"))
            {
                _isBag = true;
                _index = 0;
                Active(_index);
                return;
            }

            if (Key.Down("up") || Key.Down("down"))
            {
                ActiveTab(_numberTab, false);
                if (Key.Down("up")) _numberTab--;
                if (Key.Down("down")) _numberTab++;
                // Moves along the tab column clamp at both ends instead of wrapping.
                if (_numberTab < 0)
                    _numberTab = 0;
                if (_numberTab >= GetNumberTab())
                    _numberTab = GetNumberTab() - 1;
                ActiveTab(_numberTab);
            }
        }


        void Update()
        {
            if (Cache.Id == null || !Cache.My) return;
            // A change in bag capacity rebuilds the whole grid. Because _valueBox starts at 0,
            // this also builds the grid on the first frame a player with capacity above 0 is
            // known.
            if (Cache.My.My.ruong.max != _valueBox)
            {
                _valueBox = Cache.My.My.ruong.max;
                Create();
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow) ||
               Input.GetKeyDown(KeyCode.RightArrow) ||
               Input.GetKeyDown(KeyCode.UpArrow) ||
               Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (_isBag) KeyBoardIsBag();
                else KeyBoardIsTab();
            }

            if (_isBag)
            {
                if (Key.Down("enter"))
                {
                    // Enter acts on the highlighted slot through that slot's own ClickBtn.
                    if (!Cache.CheckKeyDown("bag")) return;
                    var fi = GetItem(_index);
                    if (fi)
                    {
                        fi.GetComponent<BagItem.BoxItemShow>().ClickBtn();
                        return;
                    }
                }
            }// is bag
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
}
