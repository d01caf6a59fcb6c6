/*
 * Runs a socketing panel in which a player picks one piece of equipment ("trangbi") and one socket
 * stone (type2 "dakham") from an inventory grid, previews the result and sends the request to the
 * server. CheckItemRevice validates a clicked entry and toggles its id in _itemSelect. UpdateItem
 * then drops ids that are no longer in the player's inventory, redraws the slots and shows the
 * equipment with its first empty socket filled by the stone, plus the rate and ruby cost.
 * ClickNangCap repeats the checks and sends the request. CallStatus plays the success or failure
 * animation, which ends by calling UpdateItem again. Update rebuilds the grid whenever the bag
 * capacity changes and routes arrow and enter keys either to the grid or to the tab list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.BoxUI.NangCap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.NangCap
{
    public class KhamDaControllers : BoxBase
    {
        /// <summary>
        /// Plays the success or failure clip in ChayHieuUng once the stone has flown onto the
        /// equipment slot.
        /// </summary>
        [SerializeField] private AnimatorNangCap animator;

        /// <summary>
        /// Holds the grid cells; its grandparent carries the ScrollRect that Open and Active
        /// scroll.
        /// </summary>
        [SerializeField] private GameObject Content;
        /// <summary>
        /// Template that Create clones once for each grid cell.
        /// </summary>
        [SerializeField] private GameObject demo;
        [SerializeField] private GameObject buttonClick;
        [SerializeField] private GameObject buaIcon;
        /// <summary>
        /// Set in Awake, so the most recently awakened panel is the one reachable from other code.
        /// </summary>
        public static KhamDaControllers Instance;

        /// <summary>
        /// bot and chongTutCap are only cleared and animated here; mayMan shows the chosen stone
        /// and item shows the equipment preview.
        /// </summary>
        [SerializeField] private BoxItemShow bot;
        [SerializeField] private BoxItemShow chongTutCap;
        [SerializeField] private BoxItemShow mayMan;
        [SerializeField] private BoxItemShow item;
        [SerializeField] private TextMeshProUGUI tile;
        [SerializeField] private TextMeshProUGUI beri;

        /// <summary>
        /// Inventory ids picked so far; CheckItemRevice replaces an earlier pick of the same kind,
        /// so normally one equipment and one stone.
        /// </summary>
        private List<string> _itemSelect = new List<string>();
        /// <summary>
        /// Grid cell focused by the keyboard; -1 means focus has moved off the grid to the tab
        /// list.
        /// </summary>
        private sbyte _index = -1;
        /// <summary>
        /// True while arrow keys move inside the grid, false while they move through the tabs.
        /// </summary>
        private bool _isBag = true;
        private int _numberTab;

        private void Awake()
        {
            Instance = this;
        }

        public override void Open()
        {
            // Scrolls the grid back to the top and resets selection and keyboard focus so each
            // opening starts empty.
            View.MoveTop(Content.transform.parent.parent.GetComponent<ScrollRect>());
            _isBag = true;
            _numberTab = 1;
            _itemSelect.Clear();
            UpdateItem();
            buaIcon.SetActive(false);
            tab.gameObject.SetActive(false);
        }

        /// <summary>
        /// The parameter is ignored; this behaves exactly like the plain Open.
        /// </summary>
        public override void Open(string parma)
        {
            Open();
        }

        /// <summary>
        /// Rebuilds the preview from _itemSelect: prunes stale ids, finds the equipment and stone
        /// among the picks, then shows the equipment with the stone placed in its first empty
        /// socket.
        /// </summary>
        public void UpdateItem()
        {
            // Clearing first means every early return below leaves all slots and texts blank.
            CloseItem();
            if (!Cache.My)
            {
                return;
            }

            // Stale ids are gathered first and removed afterwards, because removing from a List
            // while iterating it with foreach throws.
            List<string> lstremove = new List<string>();
            foreach (string id in _itemSelect)
            {
                var item = Cache.My.GetItem(id);
                if (item == null)
                {
                    lstremove.Add(id);
                }
            }

            foreach (var id in lstremove)
            {
                _itemSelect.Remove(id);
            }

            byte tile2 = 0;
            int beri2 = 0;
            string trangBi = "";
            string daKham = "";
            if (_itemSelect.Count == 0)
            {
                return;
            }


            // If two picks share a kind, the later one in the list wins both the slot view and the
            // id variable.
            foreach (string id in _itemSelect)
            {
                JObject item = Cache.My.GetItem(id);
                if (item != null)
                {
                    var itemdata = Cache.GetItem(Cover.String(item["item"]));
                    if (itemdata != null)
                    {
                        if (Cover.String(itemdata["type"]) == "trangbi")
                        {
                            this.item.View(item, "khamda_bora");
                            trangBi = id;
                        }
                        else
                        {
                            JObject data = Cover.Clone(item);
                            if (Cover.String(itemdata["type2"]) == "dakham")
                            {
                                mayMan.View(data, "khamda_bora");
                                daKham = id;
                            }
                        }
                    }
                }
            }

            if (trangBi != "")
            {
                var trangBiDatAttach = Cache.My.GetItem(trangBi);
                // "lo" holds one string per socket and "0" marks an empty one; for ["s1","0","0"]
                // this finds two free sockets.
                var a = trangBiDatAttach["lo"].ToObject<List<string>>().FindAll(e => e == "0");
                if (a.Count <= 0)
                {
                    // Clears the selection and redraws; the recursive call ends at once because
                    // the empty selection returns early.
                    _itemSelect.Clear();
                    Notice("dakham_err_lo");
                    UpdateItem();

                    return;
                }

                // Rate and cost are fixed values here; the 20 must match the ruby check in
                // ClickNangCap.
                tile2 = 100;

                beri2 = 20;

                JObject clone = Cover.Clone(trangBiDatAttach);

                if (clone["lo"] == null)
                {
                    clone["lo"] = JsonConvert.SerializeObject(new List<string>());
                }

                List<string> lstLoDaTemp = clone["lo"].ToObject<List<string>>();
                // Only the first empty socket gets the stone: ["s1","0","0"] with stone key "s2"
                // becomes ["s1","s2","0"] in the clone, leaving the inventory entry unchanged.
                int index = lstLoDaTemp.FindIndex(e => e == "0");
                if (index >= 0 && daKham != "")
                {
                    var dakham = Cache.My.GetItem(daKham);
                    if (dakham != null)
                    {
                        JObject item = Cache.GetItem(Cover.String(dakham["item"]));
                        if (item != null)
                        {
                            if (Cover.String(item["type2"]) == "dakham")
                            {
                                lstLoDaTemp[index] = Cover.String(dakham["item"]);
                                clone["lo"] = JArray.FromObject(lstLoDaTemp);
                            }
                        }
                    }
                }

                // Replaces the plain equipment view drawn in the loop with the socketed preview.
                item.View(clone, "khamda_bora");
            }

            if (trangBi != "")
            {
                // Each message template contains the token "n_change", which is replaced with the
                // computed number.
                string sTile = Msg.Sub("nangcap_tile");
                string sBeri = Msg.Sub("duclo_ruby");
                sTile = sTile.Replace("n_change", tile2.ToString());
                sBeri = sBeri.Replace("n_change", Cover.NumberFormat(beri2));
                tile.text = sTile;
                beri.text = sBeri;
            }
        }


        /// <summary>
        /// Validates the picks again before sending, because inventory may have changed since the
        /// preview: equipment must exist with a free socket, the stone must exist and be of type2
        /// "dakham", and the player needs enough ruby.
        /// </summary>
        public void ClickNangCap()
        {
            if (!Cache.My)
            {
                return;
            }

            List<string> lstremove = new List<string>();
            foreach (string id in _itemSelect)
            {
                var item = Cache.My.GetItem(id);
                if (item == null)
                {
                    lstremove.Add(id);
                }
            }

            foreach (var id in lstremove)
            {
                _itemSelect.Remove(id);
            }

            string trangBi = "";
            string daKham = "";
            if (_itemSelect.Count == 0)
            {
                return;
            }


            foreach (string id in _itemSelect)
            {
                JObject item = Cache.My.GetItem(id);
                if (item != null)
                {
                    var itemdata = Cache.GetItem(Cover.String(item["item"]));

                    if (itemdata != null)
                    {
                        if (Cover.String(itemdata["type"]) == "trangbi")
                        {
                            trangBi = id;
                        }
                        else
                        {
                            if (Cover.String(itemdata["type2"]) == "dakham")
                            {
                                daKham = id;
                            }
                        }
                    }
                }
            }

            // Without equipment there is nothing to socket, so the selection is kept and only a
            // notice is shown.
            if (trangBi == "")
            {
                Notice("khamda_err_t");
                return;
            }

            var trangBiDatAttach = Cache.My.GetItem(trangBi);
            var a = trangBiDatAttach["lo"].ToObject<List<string>>().FindAll(e => e == "0");
            if (a.Count <= 0)
            {
                _itemSelect.Clear();
                Notice("dakham_err_lo");
                UpdateItem();

                return;
            }

            // Any stone problem clears the whole selection and redraws, the same way as a missing
            // free socket.
            var daKhamDatAttach = Cache.My.GetItem(daKham);
            if (daKhamDatAttach == null)
            {
                _itemSelect.Clear();
                Notice("dakham_err_lo");
                UpdateItem();
                return;
            }

            JObject itemDaKham = Cache.GetItem(Cover.String(daKhamDatAttach["item"]));
            if (itemDaKham == null || Cover.String(itemDaKham["type2"]) != "dakham")
            {
                _itemSelect.Clear();
                Notice("dakham_err_lo");
                UpdateItem();
                return;
            }

            var itemTB = Cache.GetItem(Cover.String(trangBiDatAttach["item"]));
            int beri = 20;

            // Only checks the balance; nothing is deducted locally, so the server result decides
            // the outcome.
            if (beri > Cache.My.My.tien.ruby)
            {
                Notice("duclo_tien");
                return;
            }

            CallUI.Notice(Msg.Sub("await"), false);
            // Message "-6" with action code 4 and the pair [equipment id, stone id]; the reply is
            // expected to arrive through CallStatus.
            Socket.Send("-6", new JArray() { 4, new JArray() { trangBi, daKham } });
        }

        /// <summary>
        /// Hides the action button for the whole animation, so another request cannot start until
        /// ChayHieuUng shows it again.
        /// </summary>
        public void CallStatus(bool success = false)
        {
            buttonClick.SetActive(false);
            buaIcon.SetActive(true);
            ChayHieuUng(success);
        }

        /// <summary>
        /// Hides the three slots and flies copies of them onto the equipment slot, waiting only on
        /// the mayMan copy. It then plays the result clip, flies the copies back and destroys them,
        /// restores the originals and button, and redraws from the updated inventory.
        /// </summary>
        private async void ChayHieuUng(bool status = false)
        {
            GameObject newBot = Instantiate(bot.gameObject, bot.transform.parent);
            GameObject newChongTutCap = Instantiate(chongTutCap.gameObject, chongTutCap.transform.parent);
            GameObject newMayMan = Instantiate(mayMan.gameObject, mayMan.transform.parent);
            bot.gameObject.SetActive(false);
            chongTutCap.gameObject.SetActive(false);
            mayMan.gameObject.SetActive(false);
            Move.Position(newBot, item.transform.position);
            Move.Position(newChongTutCap, item.transform.position);
            await Move.AwaitPosition(newMayMan, item.transform.position);
            if (status)
            {
                animator.RunThanhCong();
            }
            else
            {
                animator.RunThatBai();
            }

            buaIcon.SetActive(false);
            Move.Position(newBot, bot.transform.position);
            Move.Position(newChongTutCap, chongTutCap.transform.position);
            await Move.AwaitPosition(newMayMan, mayMan.transform.position);
            Destroy(newBot);
            Destroy(newChongTutCap);
            Destroy(newMayMan);
            bot.gameObject.SetActive(true);
            chongTutCap.gameObject.SetActive(true);
            mayMan.gameObject.SetActive(true);
            buttonClick.SetActive(true);
            UpdateItem();
        }

        /// <summary>
        /// Empties every slot view and both texts; used at the start of each redraw.
        /// </summary>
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
        /// Drops one pick, then redraws so the prune and preview rules apply again.
        /// </summary>
        public void RemoveItem(string id)
        {
            _itemSelect.Remove(id);
            UpdateItem();
        }

        /// <summary>
        /// Handles a click on an inventory entry. It rejects unknown items and fashion, hair or
        /// face equipment, equipment without a free "0" socket, and non-stone items of type "item".
        /// Otherwise it toggles the pick.
        /// </summary>
        public void CheckItemRevice(string id)
        {
            if (!Cache.My)
            {
                return;
            }

            var item = Cache.My.GetItem(id);
            
            if (item == null)
            {
                Notice("khamda_err_t");
                return;
            }

            JObject itemData = Cache.GetItem(Cover.String(item["item"]));
            if (itemData == null)
            {
                Notice("khamda_err_t");
                return;
            }


            string daHienTai = Cover.String(itemData["type"]);
            if (daHienTai == "trangbi")
            {
                if (Cover.String(itemData["type2"]) == "thoitrang" || Cover.String(itemData["type2"]) == "toc" ||
                    Cover.String(itemData["type2"]) == "mat")
                {
                    Notice("khamda_err_t");
                    return;
                }
            }

            if (daHienTai == "trangbi")
            {
                if (item["lo"] == null)
                {
                    Notice("dakham_err_lo");
                    return;
                }

                var a = item["lo"].ToObject<List<string>>().FindAll(e => e == "0");
                if (a.Count <= 0)
                {
                    Notice("dakham_err_lo");
                    return;
                }
            }

            if (daHienTai == "item" && Cover.String(itemData["type2"]) != "dakham")
            {
                Notice("dakham_err_da");
                return;
            }

            bool update = false;
            List<string> remove = new List<string>();
            foreach (var item1 in _itemSelect)
            {
                var attach = Cache.My.GetItem(item1);
                if (attach != null)
                {
                    var itemdata = Cache.GetItem(Cover.String(attach["item"]));
                    if (itemdata != null)
                    {
                        // Clicking an id that is already picked marks a deselect: the same-kind
                        // rule below removes it and it is not added back.
                        if (Cover.String(attach["id"]) == id) //Bo chon
                        {
                            update = true;
                        }

                        // New equipment displaces any picked equipment; any other entry displaces
                        // picks with the same type2.
                        if (daHienTai == "trangbi" && Cover.String(itemdata["type"]) == "trangbi")
                        {
                            remove.Add(item1);
                        }
                        else if (Cover.String(itemdata["type2"]) == Cover.String(itemData["type2"]))
                        {
                            remove.Add(item1);
                        }
                    }
                }
            }

            foreach (var id1 in remove)
            {
                _itemSelect.Remove(id1);
            }

            if (!update)
            {
                _itemSelect.Add(id);
            }

            UpdateItem();
        }

        private void Notice(string t)
        {
            CallUI.Notice(Msg.Sub(t));
        }

        // box
        private int _valueBox;
        private byte _count;

        /// <summary>
        /// Cells are located by the name Create gives them; a missing name yields null instead of
        /// throwing.
        /// </summary>
        private GameObject GetItem(sbyte index)
        {
            return Content.transform.Find("item_button_" + index)?.gameObject;
        }

        /// <summary>
        /// Toggles a cell's highlight and, when turning it on, scrolls the grid so the cell is
        /// visible; an index with no cell, such as -1, does nothing.
        /// </summary>
        private void Active(sbyte index, bool status = true)
        {
            GameObject m = GetItem(index);
            if (!m)
            {
                return;
            }

            m.GetComponent<BoxItemShow>().Active(status);
            if (status)
            {
                ScrollRect scrollRect = Content.transform.parent.parent.GetComponent<ScrollRect>();
                View.Move(m, scrollRect);
            }
        }

        /// <summary>
        /// Destroys every child except the one named "demo_item" and creates _valueBox fresh cells
        /// named "item_button_i", each tagged with the player id, its index and the "khamda"
        /// action.
        /// </summary>
        private void Create()
        {
            _count = 0;
            foreach (Transform transform in Content.transform)
            {
                if (transform.name != "demo_item")
                {
                    Destroy(transform.gameObject);
                }
            }

            for (int i = 0; i < _valueBox; i++)
            {
                GameObject game = Instantiate(demo, Content.transform);
                game.name = "item_button_" + i;
                game.SetActive(true);
                game.GetComponent<BoxItemShow>().uid = Cache.Id;
                game.GetComponent<BoxItemShow>().index = i;
                game.GetComponent<BoxItemShow>().action = "khamda";
                game.GetComponent<BoxItemShow>().UpdateIndexItem((short)i);
                _count++;
            }
        }

        /// <summary>
        /// Called when a cell is clicked: moves the highlight from the old index to the clicked one
        /// and returns focus to the grid.
        /// </summary>
        public void CallFromChild(short t)
        {
            _isBag = true;
            if (_index >= 0 && _index < _count)
            {
                Active(_index, false);
            }

            _index = (sbyte)t;
            Active(_index);
        }

        /// <summary>
        /// The grid is treated as four columns wide. From index 5, up gives 1; from 2, up gives -2,
        /// which moves focus to the tabs with _index -1. With 10 cells, down from 8 gives 12,
        /// clamped to 9.
        /// </summary>
        private void KeyBoardIsBag()
        {
            if (!Cache.CheckKeyDown("bag"))
            {
                return;
            }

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

            if (_index < 0)
            {
                _isBag = false;
                _index = -1;
            }

            if (_index >= _count)
            {
                _index = (sbyte)(_count - 1);
            }

            Active(_index);
        }


        /// <summary>
        /// Right jumps back into the grid at cell 0. Up or down moves through the tabs, clamped to
        /// the range 0 to GetNumberTab() - 1.
        /// </summary>
        private void KeyBoardIsTab()
        {
            if (!Cache.CheckKeyDown("bag"))
            {
                return;
            }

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

        /// <summary>
        /// Runs every frame once a player is loaded: it keeps the grid sized to the bag and handles
        /// keyboard navigation and enter.
        /// </summary>
        private void Update()
        {
            if (Cache.Id is null || !Cache.My)
            {
                return;
            }

            // _valueBox starts at 0, so the first frame with a non-zero capacity builds the grid,
            // and any later capacity change rebuilds it.
            if (Cache.My.My.ruong.max != _valueBox)
            {
                _valueBox = Cache.My.My.ruong.max;
                Create();
            }

            // Navigation runs only on frames where an arrow key is pressed, and goes to whichever
            // area has focus.
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) ||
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

            // Enter clicks the focused grid cell, or presses the focused tab button when focus is
            // on the tab list.
            if (_isBag)
            {
                if (Key.Down("enter"))
                {
                    if (!Cache.CheckKeyDown("bag"))
                    {
                        return;
                    }

                    GameObject game = GetItem(_index);
                    if (game)
                    {
                        game.GetComponent<BoxItemShow>().ClickBtn();
                    }
                }
            }
            else
            {
                if (Key.Down("enter"))
                {
                    if (!Cache.CheckKeyDown("bag"))
                    {
                        return;
                    }

                    Find.SendButton(tab, _numberTab);
                }
            }
        }
    }
}
