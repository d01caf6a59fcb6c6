/*
 * Shows one shop's stock as a grid of slots, previews equipment on the player's character sprite,
 * and moves a keyboard highlight across the grid and the tab column. Open rebuilds the grid from
 * the cached shop list when the requested shop differs from _old, then resets the preview to the
 * player's current skin. Moving the highlight calls Active, which scrolls to the slot and, for
 * equipment slots, lays the item's skin parts over the preview. Arrow, Enter and click handling
 * follow the bag grid's rules: seven slots per row, and moving above the first row hands focus to
 * the tabs.
 */
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.Shop
{
    public class ShopShopControllers : BoxBase
    {
        [SerializeField]
        private GameObject Content;
        [SerializeField]
        private GameObject demo;
        public static ShopShopControllers Instance;
        /// <summary>
        /// Slot components in grid order; GetItem and Active index into this list directly.
        /// </summary>
        private List<BoxItemShow> _list= new List<BoxItemShow>();
        private string _old = "";
        [SerializeField]
        ShowSpriteUI spriteUI;
        [SerializeField]
        private ScrollRect ContentRect;
        /// <summary>
        /// Skin parts shown on the preview sprite: the player's own skin plus overrides from the
        /// highlighted equipment.
        /// </summary>
        Dictionary<string, string> _newSkin = new Dictionary<string, string>();
        private sbyte _index = -1;
        private bool _isBag = true;
        private byte _count;
        private int _valueBox;
        private int _numberTab;

        private void Awake()
        {
            Instance = this;
        }
        public override void Open(string data)
        {
            View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
            _isBag = true;
            _numberTab = 0;
            if (_old != data)
            {
                Create(data);
            }
            SetDefaultSkin();
        }
       

        /// <summary>
        /// Copies the player's skin parts into _newSkin and redraws. Keys the player's skin lacks
        /// keep whatever an earlier preview set.
        /// </summary>
        private void SetDefaultSkin()
        {
            if (Cache.My == null) return;
            var skin = Cache.My.My.skin;
            foreach (var item in skin)
            {
                _newSkin[item.Key] = item.Value;
            }
            UpdatePreview();
        }

        void UpdatePreview()
        {
            spriteUI.UpdateSkin(_newSkin);
            // After every skin update the preview plays the "dungyen" action.
            spriteUI.UpdateAction("dungyen");
        }

        private void PreviewItem(string id)
        {
            if (Cache.My == null) return;
            var invItem = Cache.GetItem(id);
            if (invItem == null) return;
            // Only equipment is previewed, and only when its class is 0 or equals the player's he
            // value.
            if (Cover.String(invItem["type"]) != "trangbi") return;
            byte _class = Cover.Byte(invItem["class"]);
            if (_class != 0 && _class!= Cache.My.My.info.coban.he)
            {
                return;
            }
            // The item's script map supplies skin part overrides, keyed like the player's skin.
            if (invItem["script"] != null)
            {
                var script = invItem["script"].ToObject<Dictionary<string, string>>();
                    foreach (var sc in script)
                    {
                        _newSkin[sc.Key] = sc.Value;
                    }
                    UpdatePreview();

            }
        }

        private GameObject GetItem(sbyte index)
        {
            if (index < 0 || index >= _list.Count) return null;
            return _list[index].gameObject;
        }

        private void Active(sbyte index, bool status = true)
        {
            // The bounds check uses _count, not _list.Count, so slots past _count are ignored.
            if (index < 0 || index >= _count) return;
            _list[index].Active(status);
            if (status)
            {
                View.Move(_list[index].gameObject, ContentRect);
            }

            // Create renames only equipment slots from "null" to their item id, so only those
            // slots trigger a preview. This also runs when a slot is cleared, but the navigation
            // handlers activate the new slot last, so its preview is the one that stays.
            if (_list[index].gameObject.name != "null")
            {
                PreviewItem(_list[index].gameObject.name);
            }
            
        }

        private void Create(string t)
        {
            _count = 0;
            foreach (var child in _list)
            {
                    Destroy(child.gameObject);
            }
            _list.Clear();
            // If there is no shop data, or no entry whose first element equals t, the grid stays
            // empty and _count stays 0.
            if (Cache.Shop["shop"] == null) return;
            var data = Cache.Shop["shop"].ToObject<JArray>().FirstOrDefault(p => p[0].ToObject<string>() == t);
            if (data == null || data[1] == null) return;
            var pack=data[1].ToObject<JArray>();
            // Adds one extra row of seven empty slots: a pack of 10 ids gives 17 slots, and the
            // last 7 show as empty.
            _valueBox = pack.Count + 7;
            for (int i = 0; i < _valueBox; i++)
            {
                GameObject clone = Instantiate(demo, Content.transform);
                clone.name = "null";
                clone.SetActive(true);
                var item=clone.GetComponent<BoxItemShow>();
                _list.Add(item);
                if(i < pack.Count)
                {
                    var id=pack[i].ToObject<string>();
					var invItem = Cache.GetItem(id);
					// An id missing from the item cache shows as an empty slot with index -1.
					if (invItem == null)
					{
						item.KhongCoItem();
						item.index = -1;
						continue;
					}
					var data2 = new JObject();
                    
                    if (Cover.String(invItem["type"]) == "item")
                    {
                        data2["item"] = Cover.String(invItem["id"]);
                        data2["id"] = id;
                    } else if(Cover.String(invItem["type"])=="trangbi")
                    {
                        
                        // Naming the clone after the id is what lets Active preview this slot.
                        clone.name = id;
                        if(Cover.String(invItem["type2"])=="skin")
                        {
                            // Skin equipment also passes its quality value to the slot view.
                            data2["phamchat"] = Cover.Sbyte(invItem["phamchat"]);
						}
                    }
					data2["item"] = Cover.String(invItem["id"]);
					data2["id"] = id;
					item.View(data2, "shop");
					item.UpdateIndexItem((short)i);
					item.HideSoLuong();
				}
				else
				{
					
					item.KhongCoItem();
					item.index = -1;
				}

				_count ++;
			}
		}

		public void CallFromChild(short t)
		{
			if (_index >= 0 && _index < _count)
			{
				Active(_index, false);
			}
			_isBag = true;
			_index = (sbyte)t;
			Active(_index, true);
		}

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
			if (_index < 0)
			{
				_isBag = false;
				_index = -1;
			}
			// Stops at the last slot. With _count 0 this gives -1, which Active ignores.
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
				ActiveTab(_numberTab, true);
			}
		}

		private void Update()
		{
			// Unlike the bag grid, this grid is rebuilt only by Open, not by polling each frame.
			if (Cache.Id == null || !Cache.My) return;
			if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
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
					if (!Cache.CheckKeyDown("bag")) return;
					GameObject item = GetItem(_index);
					if (item)
					{
						item.GetComponent<BoxItemShow>().ClickBtn();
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
