/*
 * Runs the bag grid on the shop screen. It builds one slot per unit of bag capacity from a
 * template and moves a keyboard highlight through the slots or the tab column. Update rebuilds the
 * slots whenever the cached bag maximum changes. It sends arrow keys to the bag or tab handler
 * depending on _isBag, and sends Enter to the highlighted slot or tab. Clicks on a slot come back
 * through CallFromChild, which moves the highlight there. GetItem finds slots by the names Create
 * gives them, so the two must agree.
 */
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using UnityEngine;

namespace Script.Main.BoxUI.Shop
{
	public class BagShopController : BoxBase
    {
        [SerializeField]
        private GameObject Content;
        [SerializeField]
        private GameObject demo;

        public static BagShopController Instance;
        /// <summary>
        /// _index is the highlighted slot; -1 means no slot is highlighted and focus is in the tab
        /// column.
        /// </summary>
        private sbyte _index=-1;
        private bool _isBag=true;
        private byte _count;
        private int _valueBox;
        private int _numberTab;
     

        public override void Open()
        {
            // Each time the box opens, the view scrolls to the top and focus returns to the bag
            // grid.
            View.MoveTop(Content.transform.parent.transform.parent.GetComponent<UnityEngine.UI.ScrollRect>());
			_isBag = true;
			_numberTab = 1;
		}

        private void Awake()
        {
            Instance = this;
        }
        public override void Open(string parma)
        {
            Open();
        }

        private GameObject GetItem(sbyte index)
        {
            // Returns null when no child has that name, for example for index -1, so callers must
            // check the result.
            return Content.transform.Find("item_button_" + index)?.gameObject;
        }

        private void Active(sbyte index, bool status = true)
        {
            GameObject item = GetItem(index);
            if (!item) return;
            item.GetComponent<BoxItemShow>().Active(status);
            if (status)
            {
                var scroll = Content.transform.parent.transform.parent.GetComponent<UnityEngine.UI.ScrollRect>();
                View.Move(item, scroll);
            }
		}

        private void Create()
        {
            _count = 0;
            foreach (Transform child in Content.transform)
            {
                // The template child is kept so that later rebuilds can still clone it.
                if (child.name != "demo_item")
                {
                    Destroy(child.gameObject);
                }
            }
            for (int i = 0; i < _valueBox; i++)
            {
                GameObject clone = Instantiate(demo, Content.transform);
                clone.name = "item_button_" + i;
				clone.SetActive(true);
				clone.GetComponent<BoxItemShow>().uid = Cache.Id;
                clone.GetComponent<BoxItemShow>().index = i;
                clone.GetComponent<BoxItemShow>().UpdateIndexItem((short)i);
                clone.GetComponent<BoxItemShow>().action = "sell";
                _count++;
			}
		}

		public void CallFromChild(short t)
		{
			// Clears the old highlight only if it points at a real slot, then makes the clicked
			// slot the new focus.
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
			// Rows hold seven slots. From slot 3, Up gives -4, which leaves the grid for the tab
			// column. From slot 10 with 12 slots, Down gives 17, which is clamped to 11.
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
			if (!Cache.CheckKeyDown("bag")) return;
			// Right from the tab column enters the grid at slot 0, then runs the grid handler with
			// the same key press.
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
				// Keeps the tab index within 0 to GetNumberTab()-1.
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
			if (Cache.Id == null || !Cache.My) return;
			// _valueBox starts at 0, so the first frame with a loaded bag builds the slots, and
			// any later capacity change rebuilds them.
			if (Cache.My.My.ruong.max != _valueBox)
			{
				_valueBox = Cache.My.My.ruong.max;
				Create();
			}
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
