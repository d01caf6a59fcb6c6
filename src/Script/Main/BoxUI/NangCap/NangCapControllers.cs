/*
 * Runs the equipment upgrade panel, which lists bag slots and holds a selection of bag stack ids
 * in _itemSelect. The selection holds the item to upgrade and the supporting items: material
 * (bot), anti-downgrade (chongtutcap) and luck (mayman). CheckItemRevice adds a stack and drops
 * any earlier pick of the same category. UpdateItem then redraws the slots and works out the
 * success rate and beri cost from the Cache.NangCap tables. ClickNangCap checks those needs again
 * and sends the request over Socket. CallStatus plays the result animation and refreshes the panel
 * afterwards. Update rebuilds the bag grid when its capacity changes and handles arrow and enter
 * keys for the grid and the tab list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.NangCap
{
    public class NangCapControllers : BoxBase
    {
        [SerializeField] private AnimatorNangCap animator;

        [SerializeField] private GameObject Content;

        [SerializeField] private GameObject demo;

        [SerializeField] private GameObject buttonClick;

        [SerializeField] private GameObject buaIcon;

        [SerializeField] private BoxItemShow bot;
        [SerializeField] private BoxItemShow chongTutCap;
        [SerializeField] private BoxItemShow mayMan;
        [SerializeField] private BoxItemShow item;

        [SerializeField] private TextMeshProUGUI tile;
        [SerializeField] private TextMeshProUGUI beri;

        /// <summary>
        /// Ids of the chosen bag stacks. CheckItemRevice keeps at most one equipment item and one
        /// item per type3.
        /// </summary>
        private List<string> _itemSelect = new List<string>();

        /// <summary>
        /// Focused grid slot for the keyboard; -1 means none, or focus is on the tabs.
        /// </summary>
        private sbyte _index = -1;
        /// <summary>
        /// Number of slots Create built; keyboard movement is clamped to it.
        /// </summary>
        private byte _count;

        /// <summary>
        /// _valueBox is the bag capacity last built into the grid; _numberTab is the focused tab.
        /// </summary>
        private int _valueBox, _numberTab;

        /// <summary>
        /// True while arrow keys move through the bag grid, false while they move through the tab
        /// list.
        /// </summary>
        private bool _isBag = true;

        public override void Open()
        {
            // Scrolls the bag list back to the top and resets focus to the grid and selection to
            // empty. UpdateItem then only blanks the slots.
            View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
            _isBag = true;
            _numberTab = 1;
            _itemSelect.Clear();
            UpdateItem();
            buaIcon.SetActive(false);
            tab.gameObject.SetActive(false);
        }

        /// <summary>
        /// The parameter is ignored; both overloads do the same thing.
        /// </summary>
        public override void Open(string parma)
        {
            Open();
        }

        public void UpdateItem()
        {
            // Clears all four slots and both texts first, so an empty or invalid selection leaves
            // a blank panel.
            CloseItem();
            if (!Cache.My) return;
            // Drops ids whose stack is gone, such as items used up by an upgrade.
            List<string> listRemove = new();
            foreach (var id in _itemSelect)
            {
                if (Cache.My.GetItem(id) == null) listRemove.Add(id);
            }

            foreach (var id in listRemove)
            {
                _itemSelect.Remove(id);
            }

            byte valueBua = 0;
            int valueBeri = 0;

            string itemNangCap = "", itemMayMan = "", itemBot = "";

            if (_itemSelect.Count == 0)
            {
                return;
            }
            foreach (var id in _itemSelect)
            {
                var o = Cache.My.GetItem(id);
                if (o == null) continue;
                var item = Cache.GetItem(Cover.String(o["item"]));
                if (item == null) continue;
                // Equipment is previewed one level higher, capped at Cache.NangCap.max. Example:
                // level 4 shows as 5.
                if (Cover.String(item["type"]) == "trangbi")
                {
                    var clone = Cover.Clone(o);
                    byte level = Cover.Byte(clone["level"]);
                    level += 1;
                    if (level > Cache.NangCap.max)
                    {
                        level = Cache.NangCap.max;
                    }

                    clone["level"] = level;
                    this.item.View(clone, "nangcap_bora");
                    itemNangCap = id;
                }
                else
                {
                    var clone = Cover.Clone(o);
                    var type3 = Cover.String(item["type3"]);
                    if (type3 == "bot")
                    {
                        this.bot.View(clone, "nangcap_bora");
                        itemBot = id;
                    }
                    else if (type3 == "chongtutcap")
                    {
                        chongTutCap.View(clone, "nangcap_bora");
                    }
                    else if (type3 == "mayman")
                    {
                        mayMan.View(clone, "nangcap_bora");
                        itemMayMan = id;
                    }
                }
            }

            if (itemNangCap != "")
            {
                var o = Cache.My.GetItem(itemNangCap);
                byte lvItem = Cover.Byte(o["level"]);
                // An item already at max level cannot be picked. The selection is cleared and
                // UpdateItem runs again, which stops at the empty-selection return.
                if (lvItem >= Cache.NangCap.max)
                {
                    _itemSelect.Clear();
                    Notice("nangcap_max");
                    UpdateItem();
                    return;
                }

                string type2 = Cover.String(Cache.GetItem(Cover.String(o["item"]))["type2"]);
                float percent = Cache.NangCap.item[type2];
                // The tables are indexed by current level and scaled by a factor for the item's
                // type2. Example: tile[2] = 40 and factor 1.5 give a rate of 60. The casts drop
                // fractions.
                valueBua = (byte)(Cache.NangCap.tile[lvItem] * percent);
                valueBeri = (int)(Cache.NangCap.beri[lvItem] * percent);
                int valueBotTotal = (int)(Cache.NangCap.da[lvItem] * percent);
                if (itemBot != "")
                {
                    // The material slot shows the amount needed, not the amount owned.
                    this.bot.UpdateSoLuong(valueBotTotal);
                }
            }

            if (itemBot != "")
            {
                Cache.GetItem(Cover.String(Cache.My.GetItem(itemBot)["item"]));
            }

            // A luck item adds its own value field to the shown rate.
            if (itemMayMan != "")
            {
                byte votDangThemVao = Cover.Byte(Cache.GetItem(Cover.String(Cache.My.GetItem(itemMayMan)["item"]))["value"]);
                valueBua += votDangThemVao;
            }

            // The rate and beri texts appear only when both the equipment and a material are
            // chosen; "n_change" in each localized text is replaced by the number.
            if (itemNangCap != "" && itemBot != "")
            {
                string txt_tile = Msg.Sub("nangcap_tile");
                string txt_beri = Msg.Sub("nangcap_beri");

                txt_tile = txt_tile.Replace("n_change", valueBua.ToString());
                txt_beri = txt_beri.Replace("n_change", valueBeri.ToString());

                tile.text = txt_tile;
                beri.text = txt_beri;
            }
        }

        /// <summary>
        /// Checks the selection again, in the same way as UpdateItem, before anything is sent. Each
        /// failed check shows its own notice and stops.
        /// </summary>
        public void ClickNangCap()
        {
            if (!Cache.My) return;
            List<string> listRemove = new();
            foreach (var id in _itemSelect)
            {
                if (Cache.My.GetItem(id) == null) listRemove.Add(id);
            }

            foreach (var id in listRemove)
            {
                _itemSelect.Remove(id);
            }
            string id_item = "", id_mayman = "", id_chongtutcap = "", id_bot = "";
            if (_itemSelect.Count == 0)
            {
                return;
            }
            // If two picks share a category, the last one in _itemSelect wins. Anti-downgrade and
            // luck items are optional and stay "" when not chosen.
            foreach (var id in _itemSelect)
            {
                var o = Cache.My.GetItem(id);
                if (o == null) continue;
                var item = Cache.GetItem(Cover.String(o["item"]));
                if (item == null) continue;
                if (Cover.String(item["type"]) == "trangbi")
                {
                    id_item = id;
                }
                else
                {
                    var type3 = Cover.String(item["type3"]);
                    if (type3 == "bot")
                    {
                        id_bot= id;
                    }
                    else if (type3 == "chongtutcap")
                    {
                        id_chongtutcap = id;
                    }
                    else if (type3 == "mayman")
                    {
                        id_mayman = id;
                    }
                }
            }
            if (id_item == "")
            {
                Notice("nangcap_itemnangcap");
                return;
            }

            if (id_bot == "")
            {
                Notice("nangcap_nobot");
                return;
            }

            byte phamChatBot = 0;

            var obj_item = Cache.My.GetItem(id_item);
            byte lv = Cover.Byte(obj_item["level"]);
            if (lv >= Cache.NangCap.max)
            {
                _itemSelect.Clear();
                Notice("nangcap_max");
                UpdateItem();
                return;
            }
            // Sets the lowest material quality the level needs. Levels 0–2 need 0, 3–5 need 1, 6–8
            // need 2, and 9 or higher need 3. Example: level 7 needs a material whose phamchat is
            // at least 2.
            if (lv >= 3 && lv < 6) phamChatBot = 1;
            else if (lv >= 6 && lv < 9) phamChatBot = 2;
            else if (lv >= 9) phamChatBot = 3;
            
            var itemBot = Cache.GetItem(Cover.String(Cache.My.GetItem(id_bot)["item"]));
            
            if (phamChatBot > Cover.Byte(itemBot["phamchat"]))
            {
                Notice("nangcap_errbot");
                return;
            }
            
            
            string type2 = Cover.String(Cache.GetItem(Cover.String(obj_item["item"]))["type2"]);
            float percent = Cache.NangCap.item[type2];
            // Same formula as in UpdateItem, but here the beri is checked against the player's
            // beri balance.
            long valueBeri = (long)(Cache.NangCap.beri[lv] * percent);
            int valueBot = (int)(Cache.NangCap.da[lv] * percent);
            if (Cover.Int(Cache.My.GetItem(id_bot)["soluong"],0) < valueBot)
            {
                Notice("nangcap_botvalue");
                return;
            }
            
            if (valueBeri > Cache.My.My.tien.beri)
            {
                Notice("nangcap_berivalue");
                return;
            }
            
            CallUI.Notice(Msg.Sub("await"),false);
            // Sends command "-6" with 1 and the four ids, in the order equipment, material,
            // anti-downgrade, luck. Unused slots go as "".
            Socket.Send("-6",new JArray(){1,new JArray(){id_item,id_bot,id_chongtutcap,id_mayman}});
        }

        /// <summary>
        /// Hides the upgrade button while the animation runs, so it cannot be clicked again until
        /// ChayHieuUng turns it back on.
        /// </summary>
        public void CallStatus(bool success = false)
        {
            buttonClick.SetActive(false);
            buaIcon.SetActive(true);
            ChayHieuUng(success);
        }

        /// <summary>
        /// Copies of the three support slots fly onto the equipment slot, the success or failure
        /// animation plays, and the copies fly back. The originals stay hidden the whole time.
        /// </summary>
        private async void ChayHieuUng(bool status = false)
        {
            GameObject newBot = Instantiate(bot.gameObject, bot.transform.parent);
            GameObject newChongTutCap =
                Instantiate(chongTutCap.gameObject, chongTutCap.transform.parent);
            GameObject newMayMan = Instantiate(mayMan.gameObject, mayMan.transform.parent);

            bot.gameObject.SetActive(false);
            chongTutCap.gameObject.SetActive(false);
            mayMan.gameObject.SetActive(false);

            Move.Position(newBot, item.transform.position, 0.5f, Ease.Linear, null, null);
            Move.Position(newChongTutCap, item.transform.position, 0.5f, Ease.Linear, null, null);
            // All three moves last 0.5 s, so awaiting only the luck copy waits for the other two
            // as well.
            await Move.AwaitPosition(newMayMan, item.transform.position, 0.5f, Ease.Linear, null, null);
            if (status)
            {
                animator.RunThanhCong();
            }
            else
            {
                animator.RunThatBai();
            }

            buaIcon.SetActive(false);

            Move.Position(newBot, bot.transform.position, 0.5f, Ease.Linear, null, null);
            Move.Position(newChongTutCap, chongTutCap.transform.position, 0.5f, Ease.Linear, null,
                null);
            await Move.AwaitPosition(newMayMan, mayMan.transform.position, 0.5f, Ease.Linear, null,
                null);
            Destroy(newBot);
            Destroy(newChongTutCap);
            Destroy(newMayMan);
            bot.gameObject.SetActive(true);
            chongTutCap.gameObject.SetActive(true);
            mayMan.gameObject.SetActive(true);
            buttonClick.SetActive(true);
            // Refreshes the panel once the animation ends, so used-up stacks drop out of the
            // selection.
            UpdateItem();
        }

        private void CloseItem()
        {
            bot.KhongCoItem();
            chongTutCap.KhongCoItem();
            mayMan.KhongCoItem();
            item.KhongCoItem();
            tile.text = "";
            beri.text = "";
        }

        /// <summary>
        /// Removing an id that is not selected changes nothing, but the panel still redraws.
        /// </summary>
        public void RemoveItem(string id)
        {
            _itemSelect.Remove(id);
            UpdateItem();
        }

        /// <summary>
        /// Adds a bag stack to the selection after checking that it can be upgraded. A missing
        /// stack or unknown item gives a notice and changes nothing.
        /// </summary>
        public void CheckItemRevice(string id)
        {
            if (!Cache.My) return;
            var o = Cache.My.GetItem(id);
            if (o == null)
            {
                Notice("nangcap_no_item");
                return;
            }

            var item = Cache.GetItem(Cover.String(o["item"]));
            if (item == null)
            {
                Notice("nangcap_no_item");
                return;
            }

            string type = Cover.String(item["type"]);
            // Equipment of type2 "thoitrang" is refused, and so are plain items whose type2 is not
            // "cuonghoa". Items of any other type pass.
            if (type == "trangbi" && Cover.String(item["type2"]) == "thoitrang")
            {
                Notice("nangcap_no_nangcap");
                return;
            }

            if (type == "item" && Cover.String(item["type2"]) != "cuonghoa")
            {
                Notice("nangcap_no_nangcap");
                return;
            }

            List<string> remove = new();
            foreach (var idItem in _itemSelect)
            {
                var oo = Cache.My.GetItem(idItem);
                if (oo == null) continue;
                var item2 = Cache.GetItem(Cover.String(oo["item"]));
                if (item2 == null) continue;
                // New equipment replaces any equipment already chosen. Any pick whose type3
                // matches the new item's is also dropped.
                if (type == "trangbi" && Cover.String(item2["type"]) == "trangbi")
                {
                    remove.Add(idItem);
                }
                else if (Cover.String(item2["type3"]) == Cover.String(item["type3"]))
                {
                    remove.Add(idItem);
                }
            }

            foreach (var idItem in remove)
            {
                _itemSelect.Remove(idItem);
            }

            // The same id picked twice is removed above and added back, so it appears only once.
            _itemSelect.Add(id);

            UpdateItem();
        }

        private void Notice(string t)
        {
            CallUI.Notice(Msg.Sub(t));
        }

        /// <summary>
        /// Returns null when no slot has that name, for example at index -1.
        /// </summary>
        private GameObject GetItem(sbyte index)
        {
            return Content.transform.Find("item_button_" + index)?.gameObject;
        }

        private void Active(sbyte index, bool status = true)
        {
            var obj = GetItem(index);
            if (!obj) return;
            obj.GetComponent<BoxItemShow>().Active(status);
            // When highlighting a slot, the view also scrolls to it.
            if (status)
            {
                var obj_scoll = Content.transform.parent.transform.parent.GetComponent<ScrollRect>();
                View.Move(obj, obj_scoll);
            }
        }

        /// <summary>
        /// Rebuilds the grid with _valueBox slots named "item_button_i", the names GetItem looks
        /// up. The template child "demo_item" is kept.
        /// </summary>
        private void Create()
        {
            _count = 0;
            foreach (Transform tr in Content.transform)
            {
                if (tr.name == "demo_item") continue;
                Destroy(tr.gameObject);
            }

            for (int i = 0; i < _valueBox; i++)
            {
                GameObject obj = Instantiate(demo, Content.transform);
                obj.name = "item_button_" + i;
                obj.SetActive(true);
                var spline = obj.GetComponent<BoxItemShow>();
                spline.uid = Cache.Id;
                spline.index = i;
                spline.action = "nangcap";
                spline.UpdateIndexItem((short)i);
                _count++;
            }
        }

        public void CallFromChild(short t)
        {
            _isBag = true;
            // The previous slot is turned off only when its index is still in range.
            if (_index >= 0 && _index < _count)
            {
                Active(_index, false);
            }

            _index = (sbyte)t;
            Active(_index);
        }

        /// <summary>
        /// The grid is four slots wide, so up and down move by 4.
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
                _index -= 4;
            }

            if (Key.Down("down"))
            {
                _index += 4;
            }

            // Moving past the start moves focus to the tab list. Example: index 2 plus up gives
            // -2, so tabs are focused and the index becomes -1.
            if (_index < 0)
            {
                _isBag = false;
                _index = -1;
            }

            // Moving past the end stops on the last slot.
            if (_index >= _count)
            {
                _index = (sbyte)(_count - 1);
            }

            Active(_index);
        }

        private void KeyBoardIsTab()
        {
            if (!Cache.CheckKeyDown("bag")) return;
            // Right goes back to the grid at slot 0.
            if (Key.Down("right"))
            {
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

                // The focused tab is clamped between 0 and GetNumberTab() - 1.
                if (_numberTab < 0)
                {
                    _numberTab = 0;
                }

                if (_numberTab >= GetNumberTab())
                {
                    _numberTab = GetNumberTab() - 1;
                }

                ActiveTab(_numberTab);
            }
        }

        private void Update()
        {
            if (Cache.Id == null || !Cache.My) return;
            // Rebuilds the grid whenever the bag capacity differs from the last build, including
            // the first frame after data arrives.
            if (Cache.My.My.ruong.max != _valueBox)
            {
                _valueBox = Cache.My.My.ruong.max;
                Create();
            }

            // Arrow keys are handled by the grid or the tabs, whichever has focus.
            if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow) ||
                UnityEngine.Input.GetKeyDown(KeyCode.RightArrow) ||
                UnityEngine.Input.GetKeyDown(KeyCode.DownArrow) ||
                UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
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

            // Enter clicks the focused slot when the grid has focus, and the focused tab's button
            // otherwise.
            if (_isBag)
            {
                if (Key.Down("enter"))
                {
                    if (!Cache.CheckKeyDown("bag")) return;
                    var obj = GetItem(_index);
                    if (obj)
                    {
                        obj.GetComponent<BoxItemShow>().ClickBtn();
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
    }
}
