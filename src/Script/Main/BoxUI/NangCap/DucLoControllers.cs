/*
 * Runs an upgrade panel in which the player picks bag items, checks them against the "hanhtrang"
 * inventory in Cache.My, and sends an upgrade request. The selected ids live in _itemSelect.
 * CheckItemRevice and RemoveItem change that list, and each change calls UpdateItem. UpdateItem
 * redraws the equipment and helper slots and shows the chance and beri cost from
 * Cache.NangCap.duclo, chosen by how many "lo" entries the equipment already has. ClickNangCap
 * repeats those checks and sends a "-6" socket message. CallStatus then plays the result animation
 * and refreshes the panel. Update rebuilds the button grid when ruong.max changes and routes arrow
 * and enter keys, using _isBag and _index to decide between the grid and the tabs.
 */
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.NangCap
{
    public class DucLoControllers : BoxBase
    {
        [SerializeField] private AnimatorNangCap animator;

        [SerializeField] private GameObject Content;

        [SerializeField] private GameObject demo;

        [SerializeField] private GameObject buttonClick;

        [SerializeField] private GameObject buaIcon;

        /// <summary>
        /// Set in Awake, so it points at whichever instance woke last.
        /// </summary>
        public static DucLoControllers Instance;

        [SerializeField] private BoxItemShow bot;

        [SerializeField] private BoxItemShow chongTutCap;

        [SerializeField] private BoxItemShow mayMan;

        [SerializeField] private BoxItemShow item;

        [SerializeField] private TextMeshProUGUI tile;

        [SerializeField] private TextMeshProUGUI beri;

        /// <summary>
        /// Bag item ids the player has picked. CheckItemRevice keeps at most one "trangbi" entry
        /// and replaces any entry that shares the new item's type2.
        /// </summary>
        private List<string> _itemSelect = new List<string>();

        /// <summary>
        /// Number of grid buttons built by Create; keyboard moves are clamped below it.
        /// </summary>
        private byte _count;

        /// <summary>
        /// Highlighted grid button; -1 means none is highlighted and focus has moved to the tabs.
        /// </summary>
        private sbyte _index = -1;

        /// <summary>
        /// True while arrow keys move inside the grid, false while they move between tabs.
        /// </summary>
        private bool _isBag = true;

        /// <summary>
        /// Last seen ruong.max; Update compares against it to decide when to rebuild the grid.
        /// </summary>
        private int _valueBox;

        /// <summary>
        /// Tab highlighted while focus is on the tabs; Enter sends this number to Find.SendButton.
        /// </summary>
        private int _numberTab;

        private void Awake()
        {
            Instance = this;
        }

        public override void Open()
        {
            // Scrolls to the top and resets selection and focus, so every opening starts with
            // empty slots.
            View.MoveTop(Content.transform.parent.parent.GetComponent<ScrollRect>());
            _isBag = true;
            _numberTab = 1;
            _itemSelect.Clear();
            UpdateItem();
            buaIcon.SetActive(false);
            tab.gameObject.SetActive(false);
        }

        /// <summary>
        /// The parameter is ignored; both overloads behave the same.
        /// </summary>
        public override void Open(string parma)
        {
            Open();
        }

        //Update các item trong ô nâng cấp
        public void UpdateItem()
        {
            // Clearing the slots first means every early return below leaves an empty panel
            // instead of stale data.
            CloseItem();
            if (!Cache.My) return;

            // Ids are collected first and removed afterwards, because removing from a List during
            // foreach throws InvalidOperationException.
            var xoaId = new List<string>();
            foreach (var id in _itemSelect)
            {
                JObject datBag = Cache.My.GetItem(id, "hanhtrang");
                if (datBag == null)
                {
                    xoaId.Add(id);
                }
            }

            foreach (var id in xoaId)
            {
                _itemSelect.Remove(id);
            }

            byte tile = 0;
            var beri = 0;
            var itemNangCap = "";
            var itemMayMan = "";
            // With nothing selected, the slots stay as CloseItem left them.
            if (_itemSelect.Count == 0) return;

            foreach (var id in _itemSelect)
            {
                JObject datBag = Cache.My.GetItem(id, "hanhtrang");
                if (datBag!= null)
                {
                    JObject dat = Cache.GetItem(Cover.String(datBag["item"]));
                    if (dat != null)
                    {
                        if (Cover.String(dat["type"]) == "trangbi")
                        {
                            var dataClone = Cover.Clone(datBag);
                            // The preview appends one "0" entry while fewer entries exist than
                            // duclo has levels. For example, 2 entries with 5 levels displays 3,
                            // showing the slot about to be added.
                            if (dataClone["lo"] == null)
                            {
                                dataClone["lo"] = new JArray();
                            }
                            List<string> listU = dataClone["lo"].ToObject<List<string>>();
                            if (listU.Count < Cache.NangCap.duclo.Count)
                            {
                                listU.Add("0");
                            }
                            dataClone["lo"] = JArray.FromObject(listU);
                            item.View(dataClone, "duclo_bora");
                            itemNangCap = id;
                        }
                        else
                        {
                            JObject dataClone = Cover.Clone(datBag);
                            if (Cover.String(dat["type2"]) == "duclo")
                            {
                                mayMan.View(dataClone, "duclo_bora");
                                itemMayMan = id;
                            }
                        }
                    }
                }
            }

            if (itemNangCap != "")
            {
                var bagItemUp = Cache.My.GetItem(itemNangCap, "hanhtrang");
                // vt is the current entry count (0 when "lo" is missing) and indexes the duclo
                // level table. For example, vt = 2 reads duclo[2].
                var vt = bagItemUp["lo"]?.ToObject<List<string>>()?.Count ?? 0;
                // A maxed item clears the selection and shows a notice. The recursive UpdateItem
                // then stops at the empty-list return.
                if (vt >= Cache.NangCap.duclo.Count)
                {
                    _itemSelect.Clear();
                    Notice("duclo_max_o");
                    UpdateItem();
                    return;
                }
                var dat = Cache.GetItem(Cover.String(bagItemUp["item"]));
                tile = (byte)Cache.NangCap.duclo[vt].tile;
                beri = Cache.NangCap.duclo[vt].beri;
            }

            if (itemMayMan != "")
            {
                // Adds the helper item's catalog "value" to the chance. For example, a level tile
                // of 30 plus a value of 10 displays 40.
                var tileMayMan = Cover.Byte(Cache.GetItem(Cover.String(Cache.My.GetItem(itemMayMan, "hanhtrang")["item"]))["value"]);
                tile += tileMayMan;
            }
            
            if (itemNangCap != "")
            {
                // The message templates contain "n_change", which is replaced by the number; the
                // texts appear only when equipment is selected.
                var textTile = Msg.Sub("nangcap_tile");
                var textBeri = Msg.Sub("nangcap_beri");
                textTile = textTile.Replace("n_change", tile.ToString());
                textBeri = textBeri.Replace("n_change", Cover.NumberFormat(beri));
                this.tile.text = textTile;
                this.beri.text = textBeri;
            }
        }

        // Nhấn vao nút nâng cấp
        public void ClickNangCap()
        {
            // Repeats UpdateItem's pruning and classification without touching the view, because
            // the bag may have changed since the last redraw.
            if (!Cache.My) return;
            var xoaId = new List<string>();
            foreach (var id in _itemSelect)
            {
                JObject datBag = Cache.My.GetItem(id, "hanhtrang");
                if (datBag == null)
                {
                    xoaId.Add(id);
                }
            }

            foreach (var id in xoaId)
            {
                _itemSelect.Remove(id);
            }

            var itemNangCap = "";
            var itemMayMan = "";
            if (_itemSelect.Count == 0) return;
            
            foreach (var id in _itemSelect)
            {
                JObject datBag = Cache.My.GetItem(id, "hanhtrang");
                if (datBag != null)
                {
                    JObject dat = Cache.GetItem(Cover.String(datBag["item"]));
                    if (dat != null)
                    {
                        if (Cover.String(dat["type"]) == "trangbi")
                        {
                            itemNangCap = id;

                        }
                        else
                        {
                            if (Cover.String(dat["type2"]) == "duclo")
                            {
                                itemMayMan = id;
                            }
                        }
                    }
                }
            }

            // No request is sent without equipment; the helper item alone is not enough.
            if (itemNangCap == "")
            {
                Notice("duclo_no_item");
                return;
            }
            var bagItemUp = Cache.My.GetItem(itemNangCap, "hanhtrang");
            var vt = bagItemUp["lo"]?.ToObject<List<string>>()?.Count ?? 0;
            if (vt >= Cache.NangCap.duclo.Count)
            {
                _itemSelect.Clear();
                Notice("duclo_max_o");
                UpdateItem();
                return;
            }
            var dat1 = Cache.GetItem(Cover.String(bagItemUp["item"]));
            var loaiDa = Cover.String(dat1["type2"]);
            // The cost is taken from the level the item would reach and is checked locally against
            // the player's beri before anything is sent.
            if (Cache.NangCap.duclo[vt].beri > Cache.My.My.tien.beri)
            {
                Notice("duclo_thieutien");
                return;
            }
            
            // Shows the "await" message, then sends 3 with a pair of ids. itemMayMan is an empty
            // string when no helper is selected.
            CallUI.Notice(Msg.Sub("await"), false);
            Socket.Send("-6", new JArray()
            {
                3,
                new JArray()
                {
                    itemNangCap,
                    itemMayMan
                }
            });
        }

        // Gọi sau khi nhận server response
        public void CallStatus(bool success = false)
        {
            // Hides the click button so no second request can start during the animation;
            // ChayHieuUng shows it again at the end.
            buttonClick.SetActive(false);
            buaIcon.SetActive(true);
            ChayHieuUng(success);
        }

        // Chạy hiệu ứng
        private async void ChayHieuUng(bool status = false)
        {
            // Clones of the three slots fly onto the equipment slot and back, while the originals
            // stay hidden and act as the return targets.
            var newBot = Instantiate(bot.gameObject, bot.transform.parent);
            var newChongTutCap = Instantiate(chongTutCap.gameObject, chongTutCap.transform.parent);
            var newMayMan = Instantiate(mayMan.gameObject, mayMan.transform.parent);
            
            bot.gameObject.SetActive(false);
            chongTutCap.gameObject.SetActive(false);
            mayMan.gameObject.SetActive(false);
            
            Move.Position(newBot, item.transform.position, 0.5f);
            Move.Position(newChongTutCap, item.transform.position, 0.5f);
            // Only the last move is awaited. All three use the same 0.5s duration, so they finish
            // together.
            await Move.AwaitPosition(newMayMan, item.transform.position, 0.5f);
            
            if (status)
            {
                animator.RunThanhCong();
            }
            else
            {
                animator.RunThatBai();
            }
            
            buaIcon.SetActive(false);
            
            // Returns to the hidden originals' positions, which did not move.
            Move.Position(newBot, bot.transform.position, 0.5f);
            Move.Position(newChongTutCap, chongTutCap.transform.position, 0.5f);
            await Move.AwaitPosition(newMayMan, mayMan.transform.position, 0.5f);
            
            // The clones are destroyed before the originals reappear. UpdateItem then re-reads the
            // bag, so a changed "lo" count, a new level and a new cost show up.
            Destroy(newBot);
            Destroy(newChongTutCap);
            Destroy(newMayMan);
            
            bot.gameObject.SetActive(true);
            chongTutCap.gameObject.SetActive(true);
            mayMan.gameObject.SetActive(true);
            buttonClick.SetActive(true);
            UpdateItem();
        }

        // ReSharper disable Unity.PerformanceAnalysis
        private void CloseItem()
        {
            // Empties all four slots and both texts; UpdateItem relies on this as its starting
            // state.
            bot.KhongCoItem();
            chongTutCap.KhongCoItem();
            mayMan.KhongCoItem();
            item.KhongCoItem();
            tile.text = "";
            beri.text = "";
        }

        public void RemoveItem(string id)
        {
            // Removing an id that is not in the list changes nothing, but the panel is still
            // redrawn.
            _itemSelect.Remove(id);
            UpdateItem();
        }

        public void CheckItemRevice(string id)
        {
            if (!Cache.My) return;
            // Rejects ids missing from the bag or the catalog, "trangbi" items whose type2 is
            // "thoitrang", "toc" or "mat", and "item" entries whose type2 is not "duclo".
            JObject datBag = Cache.My.GetItem(id, "hanhtrang");
            if (datBag == null)
            {
                Notice("duclo_no_item");
                return;
            }
            JObject dat = Cache.GetItem(Cover.String(datBag["item"]));
            if (dat == null)
            {
                Notice("duclo_no_item");
                return;
            }
            var loai = Cover.String(dat["type"]);
            if (loai == "trangbi")
            {
                if (Cover.String(dat["type2"]) == "thoitrang" || Cover.String(dat["type2"]) == "toc" || Cover.String(dat["type2"]) == "mat")
                {
                    Notice("duclo_no_item");
                    return;
                }
            }

            if (loai == "item" && Cover.String(dat["type2"]) != "duclo")
            {
                Notice("duclo_no_item");
                return;
            }
            // Acts as a toggle. If id is already selected, it matches its own kind, is removed,
            // and is not re-added. If not, the old item of the same kind is replaced.
            bool idTonTai = false;
            List<string> removeItem = new List<string>();
            foreach (var idTrongList in _itemSelect)
            {
                JObject datBag1 = Cache.My.GetItem(idTrongList, "hanhtrang");
                if (datBag1 != null)
                {
                    JObject dat1 = Cache.GetItem(Cover.String(datBag1["item"]));
                    if (dat1 != null)
                    {
                        if (Cover.String(datBag1["id"]) == id)
                        {
                            idTonTai = true;
                        }
                        if (loai == "trangbi" && Cover.String(dat1["type"]) == "trangbi")
                        {
                            removeItem.Add(idTrongList);
                        }
                        else
                        {
                            if (Cover.String(dat1["type2"]) == Cover.String(dat["type2"]))
                            {
                                removeItem.Add(idTrongList);
                            }
                        }
                    }
                }
            }

            // Removal happens after the loop for the same reason as in UpdateItem.
            foreach (var id0 in removeItem)
            {
                _itemSelect.Remove(id0);
            }

            if (!idTonTai)
            {
                _itemSelect.Add(id);
            }

            UpdateItem();
        }

        void Notice(string t)
        {
            CallUI.Notice(Msg.Sub(t), true);
        }

        GameObject GetItem(sbyte index)
        {
            // Finds buttons by the "item_button_" names that Create assigns.
            return Content.transform.Find("item_button_" + index)?.gameObject;
        }

        void Active(sbyte index, bool status = true)
        {
            var item = GetItem(index);
            if (!item) return;
            // Toggles the highlight, and when turning it on also scrolls the button into view.
            item.GetComponent<BoxItemShow>().Active(status);

            if (status)
            {
                var rect = Content.transform.parent.parent.GetComponent<ScrollRect>();
                View.Move(item, rect);
            }
        }

        void Create()
        {
            // Destroys every child except the "demo_item" template, then builds _valueBox copies.
            // Each copy gets the name GetItem searches for and the index used in keyboard moves.
            _count = 0;
            foreach (Transform child in Content.transform)
                if (child.name != "demo_item")
                    Destroy(child.gameObject);

            for (var i = 0; i < _valueBox; i++)
            {
                var item = Instantiate(demo, Content.transform);
                item.name = "item_button_" + i;
                item.SetActive(true);
                item.GetComponent<BoxItemShow>().uid = Cache.Id;
                item.GetComponent<BoxItemShow>().index = i;
                item.GetComponent<BoxItemShow>().action = "duclo";
                item.GetComponent<BoxItemShow>().UpdateIndexItem((short)i);
                _count++;
            }
        }

        public void CallFromChild(short t)
        {
            _isBag = true;
            // Removes the old highlight only when the previous index pointed at an existing
            // button.
            if (_index >= 0 && _index < _count) Active(_index, false);
            _index = (sbyte)t;
            Active(_index);
        }

        void KeyBoardIsBag()
        {
            if (!Cache.CheckKeyDown("bag")) return;
            Active(_index, false);
            // The grid is four wide, so up and down move by 4. For example, from index 6 up gives
            // 2; from 2 up gives -2, which hands focus to the tabs with _index set to -1.
            if (Key.Down("right")) _index++;
            if (Key.Down("left")) _index--;
            if (Key.Down("up")) _index -= 4;
            if (Key.Down("down")) _index += 4;
            if (_index < 0)
            {
                _isBag = false;
                _index = -1;
            }

            // Moves past the end land on the last button.
            if (_index >= _count) _index = (sbyte)(_count - 1);
            Active(_index);
        }

        void KeyBoardIsTab()
        {
            if (!Cache.CheckKeyDown("bag")) return;
            if (Key.Down("right"))
            {
                // Right from the tabs returns focus to the first grid button.
                _isBag = true;
                _index = 0;
                KeyBoardIsBag();
                return;
            }

            if (Key.Down("up") || Key.Down("down"))
            {
                ActiveTab(_numberTab, false);
                if (Key.Down("up")) _numberTab--;
                if (Key.Down("down")) _numberTab++;
                // Keeps the tab number within 0 to GetNumberTab() - 1.
                if (_numberTab < 0) _numberTab = 0;
                if (_numberTab >= GetNumberTab()) _numberTab = GetNumberTab() - 1;
                ActiveTab(_numberTab);
            }
        }

        void Update()
        {
            if (Cache.Id == null || !Cache.My) return;
            // Also triggers on the first frame with data, since _valueBox starts at 0.
            if (Cache.My.My.ruong.max != _valueBox)
            {
                _valueBox = Cache.My.My.ruong.max;
                Create();
            }

            // Arrow keys are routed by the current focus: the grid when _isBag is true, otherwise
            // the tabs.
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (_isBag) KeyBoardIsBag();
                else KeyBoardIsTab();
            }

            if (_isBag)
            {
                if (Key.Down("enter"))
                {
                    // Enter clicks the highlighted grid button through ClickBtn; nothing happens
                    // when no button exists at _index.
                    if (!Cache.CheckKeyDown("bag")) return;
                    var item = GetItem(_index);
                    if (item)
                    {
                        item.GetComponent<BoxItemShow>().ClickBtn();
                        return;
                    }
                }
            }
            else
            {
                if (Key.Down("enter"))
                {
                    if (!Cache.CheckKeyDown("bag")) return;
                    // On the tabs, Enter activates the highlighted tab by its number.
                    Find.SendButton(tab, _numberTab);
                }
            }
        }
    }
}
