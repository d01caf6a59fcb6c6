/*
 * Shows the local player's equipped items, skin and name, plus a set of counters with refill
 * timers. Open fills the equipment slots and the sprite once. Update refreshes the counter texts
 * every frame through UpdateActive and moves the highlight along the tab column, wrapping at both
 * ends.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
namespace Script.Main.BoxUI.hanhtrang
{
    using Script.Main.playerUI;

    public class UseController : BoxBase
    {
        [SerializeField] GameObject left;
        [SerializeField] GameObject right;
        [SerializeField] GameObject Sprite;
        [SerializeField] GameObject center;

        [SerializeField] TextMeshProUGUI namePlayer;
        /// <summary>
        /// Each text's object name selects fields of UsersInfoActiveClass by reflection.
        /// </summary>
        [SerializeField] TextMeshProUGUI[] listActive;
        [SerializeField] TextMeshProUGUI tPk, tX2;

        private int _index = 1;
        private float _timeFloat = 0;
        private bool _showTime = false;

        private void UpdateActive()
        {
            tPk.text = Cache.My.My.info.active.pk.ToString();
            tX2.text = Cover.CoverTimeHave(Cache.My.My.info.active.x2Time);
            foreach (TextMeshProUGUI text in listActive)
            {
                string name = text.name;
                string timeName = name + "Time";
                // For a text named X, field X is read as the current count, XMax as its cap and
                // XTime as the time value. Texts with no XTime field are skipped. The unboxing
                // casts require X and XMax to be byte fields and XTime to be a long.
                var maxField = typeof(Script.Evtavel.JSON.UsersInfoActiveClass).GetField(name + "Max");
                var dataField = typeof(Script.Evtavel.JSON.UsersInfoActiveClass).GetField(name);
                var timeField = typeof(Script.Evtavel.JSON.UsersInfoActiveClass).GetField(timeName);

                if (timeField == null) continue;
                // A full counter always shows count over cap; otherwise the text alternates
                // between the count and the remaining time.
                if ((byte)dataField.GetValue(Cache.My.My.info.active) >= (byte)maxField.GetValue(Cache.My.My.info.active) ||
                    !_showTime)
                {
                    text.text = dataField.GetValue(Cache.My.My.info.active) + "/" +
                                maxField.GetValue(Cache.My.My.info.active);
                }
                else
                {
                    long timeT = (long)timeField.GetValue(Cache.My.My.info.active);
                    text.text = Cover.CoverTimeHave(timeT);
                }
            }

            // The count phase lasts 1.5 seconds and the time phase 3 seconds before each switch.
            _timeFloat += Time.deltaTime;
            if (_timeFloat > 3 && _showTime)
            {
                _timeFloat = 0;
                _showTime = !_showTime;
            }
            else if (_timeFloat > 1.5f && !_showTime)
            {
                _timeFloat = 0;
                _showTime = !_showTime;
            }
        }

        void Update()
        {
            if (Cache.My == null) return;

            UpdateActive();

            if (Key.Down("up") || Key.Down("down"))
            {
                ActiveTab(_index, false);
                if (Key.Down("up")) _index--;
                if (Key.Down("down")) _index++;
                if (_index < 0)
                    _index = GetNumberTab() - 1;
                if (_index >= GetNumberTab())
                    _index = 0;
                ActiveTab(_index);
            }

            if (Key.Down("enter")) Find.SendButton(tab, _index);
        }

        public override void Open()
        {
            // The highlight starts on tab 1 each time the box opens.
            _index = 1;

            var _My = CallUI.GetMy();
            if (!_My) return;
          
            Sprite.GetComponent<SpriteUI>().UpdateSprite(_My.My.skin);
            CapNhatTrangBi(left);
            CapNhatTrangBi(right);
            CapNhatTrangBi(center);
            namePlayer.text = _My.My.name;
        }

        void CapNhatTrangBi(GameObject type)
        {
            var _My = CallUI.GetMy();
            var trangbi = _My.My.trangbi;
            // Each child under a slot group is named after an equipment slot key; children with no
            // entry in trangbi are left unchanged.
            foreach (Transform element in type.transform)
            {
                var nameOb = element.name;
                if (trangbi.ContainsKey(nameOb))
                {
                    // The equipped id is looked up among the bag items; an id that is not found
                    // there shows the slot as empty.
                    var find = _My.My.ruong.data.Find(e => e["id"].ToString() == trangbi[nameOb]);
                    if (find == null)
                    {
                        element.GetComponent<BagItem.BoxItemShow>().KhongCoItem();
                    }
                    else
                        element.GetComponent<BagItem.BoxItemShow>().View(find, "bag_equip");
                }
            }
        }
    }
}
