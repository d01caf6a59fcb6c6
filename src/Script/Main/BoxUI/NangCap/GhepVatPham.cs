/*
 * Drives an item-combining panel: the player picks bag items, and the panel finds a recipe in
 * Cache.Ghep whose ingredient types match the picks, previews the result and its costs, and sends
 * a combine request through Socket. The selection lives in _list as bag item ids. Each change to
 * it (InsertItemOrRemove, UpdateListVp, Open) goes through UpdateVp, which resets the preview,
 * re-highlights slots through UpdateSelect and stores the matched recipe index in _indexGhep for
 * SubmitButton. Update rebuilds the slot grid whenever the bag capacity changes and routes arrow
 * and enter keys either to the slot grid or to the tab column. CallStatus plays the success or
 * failure animation and then refreshes the preview.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.BoxUI.NangCap.GhepVatPhamSpace;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.NangCap
{
    public class GhepVatPham : BoxBase
    {
        /// <summary>
        /// Ids of the selected bag items, in the order they were picked; they are sent with the
        /// combine request and matched against recipe ingredient lists.
        /// </summary>
        private readonly List<string> _list = new();
        /// <summary>
        /// Slot components built by Create, in slot order; UpdateSelect maps position i to the i-th
        /// bag item.
        /// </summary>
        private readonly List<BoxItemShow> _listItem = new();
        /// <summary>
        /// Index into Cache.Ghep of the recipe matching the current selection, or -1 when none
        /// matches; SubmitButton refuses to send while it is -1.
        /// </summary>
        private int _indexGhep = -1;
        [SerializeField] private GameObject buttonGhep;
        [SerializeField] private GameObject buttonGhepNhieu;
        [SerializeField] private GameObject Content;
        [SerializeField] private GameObject demo;
        [SerializeField] private AnimatorNangCap animator;
        [SerializeField] private BoxItemShow item;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private ScrollRect listText;
        [SerializeField] private InfoGhepVatPhamControllers tabInfoItem;
        private bool isGhepNhieu = false;

        private bool _openInfo;

        public void OpenInfo()
        {
            _openInfo = true;
            tabInfoItem.ClickFromGhep();
            tabInfoItem.gameObject.SetActive(true);
        }

        public void CloseInfo()
        {
            _openInfo = false;
            tabInfoItem.gameObject.SetActive(false);
        }

        /// <summary>
        /// Replaces the whole selection with the given ids, closing the info tab first, then
        /// recomputes the matching recipe and preview.
        /// </summary>
        public void UpdateListVp(List<string> l)
        {
            CloseInfo();
            _list.Clear();
            _list.AddRange(l);
            UpdateVp();
        }

        /// <summary>
        /// Highlights a slot when the bag item at the same position is in the selection, counting
        /// only entries whose active field is "hanhtrang"; slots past the last such item are shown
        /// empty and unselected.
        /// </summary>
        private void UpdateSelect()
        {
            if (!Cache.My)
            {
                return;
            }

            var l = Cache.My.My.ruong.data.FindAll(e => Cover.String(e["active"]) == "hanhtrang");
            for (var i = 0; i < _listItem.Count; i++)
            {
                var obj = _listItem[i];
                if (i >= l.Count)
                {
                    obj.KhongCoItem();
                    obj.Select(false);
                    continue;
                }

                var id = Cover.String(l[i]["id"]);
                if (_list.Contains(id))
                {
                    obj.Select(true);
                }
                else
                {
                    obj.Select(false);
                }
            }
        }

        [SerializeField] private TMP_InputField inputValueQuantity;
        [SerializeField] private GameObject panelGhepNhieu;

        public void ButtonGhepMot()
        {
            SubmitButton(1);
        }

        public void GhepNhieu()
        {
            isGhepNhieu = true;
            panelGhepNhieu.SetActive(true);
        }

        /// <summary>
        /// Validates the typed quantity before submitting: an empty field or a value outside
        /// 1..9999 shows the notice and keeps the panel open. A non-numeric entry leaves value at 0
        /// from TryParse and fails the range check. For "25", SubmitButton(25) runs, the field is
        /// cleared and the panel closes.
        /// </summary>
        public void SubmitGhepNhieu()
        {
            if (inputValueQuantity.text == "")
            {
                CallUI.Notice(Msg.Sub("ghep_min_max"), true);
                return;
            }

            int.TryParse(inputValueQuantity.text, out int value);
            if (value < 1 || value > 9999)
            {
                CallUI.Notice(Msg.Sub("ghep_min_max"), true);
                return;
            }

            SubmitButton(value);
            inputValueQuantity.text = "";
            CloseGhepNhieu();
        }

        public void CloseGhepNhieu()
        {
            isGhepNhieu = false;
            panelGhepNhieu.SetActive(false);
        }

        /// <summary>
        /// Checks the multiplied cost before sending: the beri and ruby prices and each ingredient
        /// amount are multiplied by soluong and compared with the player's money and the selected
        /// stack. A price of 0 is skipped, and an ingredient missing from the item catalog does not
        /// block. Example: a recipe costing 500 beri with soluong 4 needs at least 2000 beri.
        /// </summary>
        private void SubmitButton(int soluong = 1)
        {
            if (!Cache.My)
            {
                return;
            }

            if (_indexGhep == -1)
            {
                CallUI.Notice(Msg.Sub("ghep_empty_notice"), true);
                return;
            }

            // Recipe layout, shared with UpdateVp: element 0 holds result id, quantity and rate;
            // element 1 holds beri and ruby prices; element 2 lists ingredient id and amount
            // pairs.
            var list = Cache.Ghep[_indexGhep];
            var arr = list[0].ToObject<JArray>();
            Cover.String(arr[0]);
            Cover.Int(arr[1]);
            Cover.Int(arr[2]);

            var arr2 = list[1].ToObject<JArray>();
            var beri = Cover.Long(arr2[0]);
            var ruby = Cover.Long(arr2[1]);

            if (beri >= 1 && Cache.My.My.tien.beri < beri * soluong)
            {
                CallUI.Notice(Msg.Sub("ghep_nomoney"), true);
                return;
            }

            if (ruby >= 1 && Cache.My.My.tien.ruby < ruby * soluong)
            {
                CallUI.Notice(Msg.Sub("ghep_nomoney"), true);
                return;
            }

            var vp = true;
            var listGhepVP = list[2].ToObject<List<JArray>>();
            for (var i = 0; i < listGhepVP.Count; i++)
            {
                var arrGhepVp = listGhepVP[i];
                var id = Cover.String(arrGhepVp[0]);
                var value = Cover.Int(arrGhepVp[1]);
                // LaySoLuong reads only the first selected stack of this type, so the amount times
                // soluong must fit in that one stack.
                if (Cache.GetItem(id) != null && LaySoLuong(id) < value * soluong)
                {
                    vp = false;
                    break;
                }
            }

            if (!vp)
            {
                CallUI.Notice(Msg.Sub("ghep_notice_err"), true);
                return;
            }

            // Shows a waiting notice, then sends code "-6" with a payload of 2, the pair of recipe
            // index and quantity, and the current selection.
            CallUI.Notice(Msg.Sub("await"), false);
            var a = "-6";
            var data = new JArray { 2 };
            data.Add(new JArray { _indexGhep, soluong });
            var data2 = new JArray();
            data2.Add(_list);
            data.Add(data2);
            Socket.Send(a, data);
        }

        /// <summary>
        /// Rebuilds the whole preview from the selection. Both buttons are hidden and _indexGhep is
        /// cleared first, so an early return (no matching recipe, no player, unknown result item)
        /// leaves the buttons hidden. Only a fully built preview shows both buttons again at the
        /// end.
        /// </summary>
        private void UpdateVp()
        {
            buttonGhep.SetActive(false);
            buttonGhepNhieu.SetActive(false);

            _indexGhep = -1;
            UpdateSelect();
            item.KhongCoItem();
            RemoveText();
            var index = GetIndexByListString();
            if (index == -1)
            {
                return;
            }

            if (!Cache.My)
            {
                return;
            }

            _indexGhep = index;
            var list = Cache.Ghep[index];
            var arr = list[0].ToObject<JArray>();
            var id = Cover.String(arr[0]);
            var soluong = Cover.Int(arr[1]);
            var tile = Cover.Int(arr[2]);
            // An unknown result id ends the preview here, leaving both buttons hidden.
            var itemVp = Cache.GetItem(id);
            if (itemVp == null)
            {
                return;
            }

            // The id, item and soluong fields are written onto the Cover.Clone result, not onto
            // the catalog entry returned by Cache.GetItem.
            var item2 = Cover.Clone(itemVp);
            item2["id"] = id;
            item2["item"] = id;
            item2["soluong"] = soluong;
            item.View(item2, "t");

            var arr2 = list[1].ToObject<JArray>();
            var beri = Cover.Long(arr2[0]);
            var ruby = Cover.Long(arr2[1]);
            // Cost lines compare the player's money with the price of a single combine. When the
            // player is short, the line turns red and appends the formatted amount held and the
            // price, separated by a slash.
            if (beri >= 1)
            {
                var txt = Msg.Sub("ghep_beri");
                txt = txt.Replace("xvalue", Cover.NumberFormat(beri));
                if (Cache.My.My.tien.beri < beri)
                {
                    AddTxt(txt + " (" + Cover.NumberFormat(Cache.My.My.tien.beri) + "/" +
                           Cover.NumberFormat(beri) + ")", "#9f0010");
                }
                else
                {
                    AddTxt(txt);
                }
            }

            if (ruby >= 1)
            {
                var txt = Msg.Sub("ghep_ruby");
                txt = txt.Replace("xvalue", Cover.NumberFormat(ruby));
                if (Cache.My.My.tien.ruby < ruby)
                {
                    AddTxt(txt + " (" + Cover.NumberFormat(Cache.My.My.tien.ruby) + "/" +
                           Cover.NumberFormat(ruby) + ")", "#9f0010");
                }
                else
                {
                    AddTxt(txt);
                }
            }

            AddTxt(Msg.Sub("ghep_notice"));

            // Each ingredient line shows the amount and the translated name; ingredients missing
            // from the catalog get no line. A shortage against the selected stack turns the line
            // red and appends have/need.
            var listGhepVP = list[2].ToObject<List<JArray>>();
            for (var i = 0; i < listGhepVP.Count; i++)
            {
                var arrGhepVp = listGhepVP[i];
                var id_itemVP = Cover.String(arrGhepVp[0]);
                var value = Cover.Int(arrGhepVp[1]);
                var itemVP = Cache.GetItem(id_itemVP);
                if (itemVP == null)
                {
                    continue;
                }

                var txt = Msg.Sub("ghep_item");
                txt = txt.Replace("xvp1", Cover.String(value));
                txt = txt.Replace("xvp2", Msg.Sub(Cover.String(itemVP["name"])));
                var laysoluong = LaySoLuong(id_itemVP);
                if (laysoluong < value)
                {
                    AddTxt(txt + " (" + Cover.String(laysoluong) + "/" + Cover.String(value) + ")",
                        "#9f0010");
                }
                else
                {
                    AddTxt(txt);
                }
            }

            // The rate line appears only when the rate differs from 100, and it is shown in blue.
            if (tile != 100)
            {
                var txt = Msg.Sub("ghep_tile");
                txt = txt.Replace("xvalue", Cover.String(tile));
                AddTxt(txt, "#0072ff");
            }

            buttonGhep.SetActive(true);
            buttonGhepNhieu.SetActive(true);
        }

        /// <summary>
        /// Clones the hidden text template into the scroll list. An empty color keeps the
        /// template's color; otherwise the hex string goes through Cover.Color.
        /// </summary>
        private void AddTxt(string txt, string color = "")
        {
            var obj = Instantiate(text, listText.content);
            obj.gameObject.SetActive(true);
            obj.text = txt;
            if (color != "")
            {
                obj.color = Cover.Color(color);
            }
        }

        /// <summary>
        /// Returns the quantity of the first selected bag item whose item type equals idItem.
        /// Returns 0 when none matches or there is no player. Other stacks of the same type are not
        /// added.
        /// </summary>
        private int LaySoLuong(string idItem)
        {
            if (!Cache.My)
            {
                return 0;
            }

            for (var i = 0; i < _list.Count; i++)
            {
                var a = Cache.My.GetItem(_list[i], "hanhtrang");
                if (a != null && Cover.String(a["item"]) == idItem)
                {
                    return Cover.Int(a["soluong"]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the first recipe whose ingredient count equals the selection size and where
        /// every selected id is still in the bag with an item type listed among the ingredients.
        /// Example: two selected stacks of types A and B match a recipe listing [A, 3] and [B, 1];
        /// a third pick fails the count check. A selected id no longer in the bag breaks the inner
        /// loop, so sl falls short.
        /// </summary>
        private int GetIndexByListString()
        {
            if (!Cache.My)
            {
                return -1;
            }

            for (var i = 0; i < Cache.Ghep.Count; i++)
            {
                var gg = Cache.Ghep[i];
                var listGhep = gg[2].ToObject<List<JArray>>();
                if (_list.Count != listGhep.Count)
                {
                    continue;
                }

                var sl = 0;
                for (var j = 0; j < _list.Count; j++)
                {
                    var itemCache = Cache.My.GetItem(_list[j], "hanhtrang");
                    if (itemCache == null)
                    {
                        break;
                    }

                    var ee = Cover.String(itemCache["item"]);
                    var co = false;
                    for (var k = 0; k < listGhep.Count; k++)
                    {
                        if (Cover.String(listGhep[k][0]) != ee)
                        {
                            continue;
                        }

                        co = true;
                        break;
                    }

                    if (!co)
                    {
                        break;
                    }

                    sl++;
                }

                if (sl != _list.Count)
                {
                    continue;
                }

                return i;
            }

            return -1;
        }

        /// <summary>
        /// Destroys the generated text lines but keeps the template named demo_text, so AddTxt can
        /// clone it again.
        /// </summary>
        private void RemoveText()
        {
            foreach (Transform item in listText.content)
            {
                if (item.name != "demo_text")
                {
                    Destroy(item.gameObject);
                }
            }
        }

        /// <summary>
        /// Toggles an id in the selection and refreshes the preview.
        /// </summary>
        public void InsertItemOrRemove(string id)
        {
            if (_list.Contains(id))
            {
                _list.Remove(id);
            }
            else
            {
                _list.Add(id);
            }

            UpdateVp();
        }

        /// <summary>
        /// Resets the panel on open: the list scrolls to the top, keyboard focus goes to the slot
        /// grid, the tab is set to 1, the selection is emptied and both sub-panels are closed.
        /// </summary>
        public override void Open()
        {
            View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
            _isBag = true;
            _numberTab = 1;
            _list.Clear();
            CloseGhepNhieu();
            CloseInfo();
            UpdateVp();
        }


        /// <summary>
        /// Slot that has keyboard focus; -1 means no slot has focus.
        /// </summary>
        private sbyte _index = -1;

        /// <summary>
        /// The parameter is ignored.
        /// </summary>
        public override void Open(string parma)
        {
            Open();
        }

        /// <summary>
        /// Finds a slot by its generated name; returns null when no child matches, such as for
        /// index -1.
        /// </summary>
        private GameObject GetItem(sbyte index)
        {
            return Content.transform.Find("item_button_" + index)?.gameObject;
        }

        /// <summary>
        /// Turns a slot's focus highlight on or off, scrolling the slot into view only when turning
        /// it on.
        /// </summary>
        private void Active(sbyte index, bool status = true)
        {
            var obj = GetItem(index);
            if (!obj)
            {
                return;
            }

            obj.GetComponent<BoxItemShow>().Active(status);
            if (status)
            {
                var view = Content.transform.parent.transform.parent.GetComponent<ScrollRect>();
                View.Move(obj, view);
            }
        }

        private byte _count = 0;

        /// <summary>
        /// Destroys all slots except the demo_item template, then creates _valueBox slots named
        /// item_button_i with action "ghep", so GetItem can find them by index.
        /// </summary>
        private void Create()
        {
            _count = 0;
            foreach (Transform item in Content.transform)
            {
                if (item.name == "demo_item")
                {
                    continue;
                }

                Destroy(item.gameObject);
            }

            _listItem.Clear();

            for (var i = 0; i < _valueBox; i++)
            {
                var obj = Instantiate(demo, Content.transform);
                obj.name = "item_button_" + i;
                obj.SetActive(true);
                obj.GetComponent<BoxItemShow>().uid = Cache.Id;
                obj.GetComponent<BoxItemShow>().index = i;
                obj.GetComponent<BoxItemShow>().UpdateIndexItem((short)i);
                obj.GetComponent<BoxItemShow>().action = "ghep";
                _count++;
                _listItem.Add(obj.GetComponent<BoxItemShow>());
            }
        }

        /// <summary>
        /// Called by a slot when it is clicked: clears the previous focus highlight, then focuses
        /// slot t and returns keyboard control to the grid.
        /// </summary>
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

        private bool _isBag = true;

        /// <summary>
        /// Moves focus in a grid four slots wide, where up and down step by 4. Going below 0 hands
        /// focus to the tab column: from slot 2, pressing up gives -2, so _isBag turns false and
        /// _index becomes -1. Overshooting the end clamps to the last slot: with 12 slots, slot 10
        /// plus down gives 14, clamped to 11.
        /// </summary>
        private void KeyBoardIsBag()
        {
            if (Cache.CheckKeyDown("bag"))
            {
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
        }

        private int _numberTab = 0;

        /// <summary>
        /// In the tab column, right returns focus to the grid at slot 0. Up and down move the tab,
        /// clamped to 0..GetNumberTab()-1.
        /// </summary>
        private void KeyBoardIsTab()
        {
            if (Cache.CheckKeyDown("bag"))
            {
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
                    if (Key.Down("up")) _numberTab--;

                    if (Key.Down("down")) _numberTab++;

                    if (_numberTab < 0) _numberTab = 0;

                    if (_numberTab >= GetNumberTab()) _numberTab = GetNumberTab() - 1;

                    ActiveTab(_numberTab);
                }
            }
        }

        /// <summary>
        /// Bag capacity the grid was last built for; it starts at 0, so the grid is built on the
        /// first frame with a non-zero capacity.
        /// </summary>
        private int _valueBox;

        private void Update()
        {
            if (Cache.Id == null || !Cache.My)
            {
                return;
            }

            // Rebuilds the grid whenever the bag capacity changes.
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

            // Enter clicks the focused slot, or presses the current tab button, but only when
            // Cache.CheckKeyDown("bag") passes.
            if (_isBag)
            {
                if (Key.Down("enter"))
                {
                    if (!Cache.CheckKeyDown("bag"))
                    {
                        return;
                    }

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
                    if (!Cache.CheckKeyDown("bag"))
                    {
                        return;
                    }

                    Find.SendButton(tab, _numberTab);
                }
            }
        }

        /// <summary>
        /// Handles the combine result: hides both buttons, then plays the success or failure
        /// animation and refreshes the preview. The refresh shows the buttons again only if the
        /// selection still matches a recipe.
        /// </summary>
        public void CallStatus(bool success = false)
        {
            buttonGhep.SetActive(false);
            buttonGhepNhieu.SetActive(false);
            ChayHieuUng(success);
        }

        private async void ChayHieuUng(bool status = false)
        {
            if (status)
            {
                animator.RunThanhCong();
            }
            else
            {
                animator.RunThatBai();
            }

            UpdateVp();
        }
    }
}
