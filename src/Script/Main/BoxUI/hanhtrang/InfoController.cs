/*
 * Shows the player's stats as a scrolling list of text lines and refreshes their values every
 * frame. Open builds the list once through Create, with one line per key in _chiSo, and names each
 * line after its key. UpdateRealTime later reads the key back from the line's name to fetch the
 * current value and its label config from Cache.GetThuocTinh. Update splits keyboard handling
 * between scrolling the list and moving along the tab column, with left and right switching
 * between the two.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Script.Evtavel;
using Newtonsoft.Json.Linq;
using Script.Main.Player;

namespace Script.Main.BoxUI.hanhtrang
{
    public class InfoController : BoxBase
    {
        /// <summary>
        /// Stat keys in display order. A leading underscore marks a bonus stat, whose line is
        /// prefixed with the up or down message depending on the sign of its value.
        /// </summary>
        string[] _chiSo = {
            "haki", "_haki","hpmax", "mpmax", "sat_thuong_vat_ly", "sat_thuong_phep", "khang_vat_ly",
            "khang_phep", "_hpmax", "_mpmax", "_hut_mau", "_hut_mp", "_phandon",
            "_chi_mang", "_sat_thuong_chi_mang", "_giam_sat_thuong_chi_mang",
            "_hoi_mau", "_hoi_mp", "_sat_thuong_vat_ly", "_sat_thuong_phep", "_khang_vat_ly",
            "_khang_phep", "hoi_chieu",
            "speed", "_speed", "_hoichieu",
            "_nuocuong", "_thucan"
        };

        [SerializeField] GameObject content;
        [SerializeField] GameObject textDemo;

        int _count;
        int _index;
        /// <summary>
        /// Lines built by Create. Their order matches _chiSo, and _index points into this list.
        /// </summary>
        private List<TextMeshProUGUI> _texts = new List<TextMeshProUGUI>();

        /// <summary>
        /// Highlighted tab while the tab column has focus; Open resets it to 2.
        /// </summary>
        private int _number = 2;
        /// <summary>
        /// True while arrow keys move along the tabs rather than the stat list.
        /// </summary>
        private bool _tab;

        public void Start()
        {
            textDemo.SetActive(false);
        }

        void ResetInfo()
        {
            foreach (var text in _texts)
            {
                Destroy(text.gameObject);
            }

            _texts.Clear();
        }

        public void Update()
        {
            if (!_tab)
            {
                if (Key.Down("left"))
                {
                    _tab = true;
                    return;
                }

                bool check = false;
                // The list moves on key release and wraps at both ends: down from the last line
                // goes to 0, and up from 0 goes to _count - 1.
                if (Input.GetKeyUp(KeyCode.DownArrow))
                {
                    _index++;
                    check = true;
                    if (_index >= _count) _index = 0;
                }

                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    _index--;
                    check = true;
                    if (_index < 0) _index = _count - 1;
                }

                if (check)
                {
                    View.Move(_texts[_index].gameObject, gameObject.GetComponent<ScrollRect>());
                }
            }

            else
            {
                if (Key.Down("right"))
                {
                    _tab = false;
                    return;
                }

                if (Key.Down("up") || Key.Down("down"))
                {
                    ActiveTab(_number, false);
                    if (Key.Down("down")) _number++;
                    if (Key.Down("up")) _number--;
                    // Moves along the tab column wrap at both ends, unlike the clamping used in
                    // the bag and skill boxes.
                    if (_number < 0) _number = GetNumberTab() - 1;
                    if (_number >= GetNumberTab()) _number = 0;
                    ActiveTab(_number);
                }

                if (Key.Down("enter"))
                {
                    Find.SendButton(tab, _number);
                }
            }

            // Runs every frame whichever part has focus, so the values follow the player as they
            // change.
            UpdateRealTime();
        }

        void UpdateRealTime()
        {
            PlayerBase _my = CallUI.GetMy();
            if (!_my) return;

            foreach (TextMeshProUGUI text in _texts)
            {
                string textName = text.name;
                int data_text = 0;
                // The line's object name is the stat key that Create assigned.
                data_text = _my.My.info.chiso[textName];
                JObject config = Cache.GetThuocTinh(textName);

                string s = "";
                s += config["name"] + ": ";
                // HP and MP lines show the current value over the maximum. For example, hp 50 and
                // hpmax 120 give "name: 50/120" followed by the unit from config.
                if (textName == "hpmax")
                    s += $"{_my.My.info.chiso["hp"].NumberFormat()}/";
                if (textName == "mpmax")
                    s += $"{_my.My.info.chiso["mp"].NumberFormat()}/";
                
                s += data_text.NumberFormat();
                s += Cover.String(config["value"]);
                // Bonus stats get the up message when their value is zero or above, and the down
                // message when it is negative.
                if (textName.StartsWith("_"))
                {
                    if (data_text < 0)
                        s = $"{Msg.Sub("down")} {s}";
                    else s = $"{Msg.Sub("up")} {s}";
                }

                text.text = s;
            }
        }

        void Create()
        {
            // Clears the old lines first. If no player is available it returns with an empty list,
            // and the next Open tries to build it again.
            ResetInfo();
            
            PlayerBase _my = CallUI.GetMy();
            if (!_my) return;


            int i = 0;
            foreach (string s in _chiSo)
            {
                string data = "0";
                data = _my.My.info.chiso[s].ToString();

                JObject config = Cache.GetThuocTinh(s);
                string s1 = "";
                s1 += config["name"] + ": ";
                s1 += data;
                s1 += config["value"].ToObject<string>();
                if (s.StartsWith("_"))
                {
                    if (float.Parse(data) < 0)
                        s1 = $"{Msg.Sub("down")} {s1}";
                    else
                        s1 = $"{Msg.Sub("up")} {s1}";
                }

                var obb = Instantiate(textDemo, content.transform);
                obb.SetActive(true);
                obb.GetComponent<TextMeshProUGUI>().text = s1;
                obb.name = s;

                _texts.Add(obb.GetComponent<TextMeshProUGUI>());

                i++;
            }

            _count = i;
        }

        /// <summary>
        /// Builds the list only when it is still empty, then refreshes the values at once so they
        /// are current before the first Update.
        /// </summary>
        public override void Open()
        {
            _number = 2;
            _tab = false;
            if (_texts.Count == 0)
                Create();
            UpdateRealTime();
        }
    }
}
