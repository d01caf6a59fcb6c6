/*
 * Shows one player's skin, equipped items and activity counters in a box navigated with up/down
 * and enter. Open looks up the player, draws its skin and fills the item slots under the left and
 * right containers. It then stores the id, which Update uses every frame to refresh the counters.
 * Each counter label is matched by its GameObject name to fields of UsersInfoActiveClass through
 * reflection. A timer makes the labels alternate between a value/max reading and a remaining time.
 */
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Script.Main.BoxUI
{
    public class ViewInfoPlayersUseControllers : BoxBase
    {
        [SerializeField] private GameObject left;
        [SerializeField] private GameObject right;
        [SerializeField] private GameObject Sprite;
        [SerializeField] private GameObject center;
        [SerializeField] private TextMeshProUGUI namePlayer;
        

        /// <summary>
        /// Each label's name must equal a field of UsersInfoActiveClass; the label is updated only
        /// when a field with the same name plus "Time" also exists, and it then reads the field
        /// with "Max" appended as well.
        /// </summary>
        [SerializeField] private TextMeshProUGUI[] listActive;

        [SerializeField] private TextMeshProUGUI tPk;
        [SerializeField] private TextMeshProUGUI tX2;
        private void UpdateActive()
        {
            // Stays empty until an Open succeeds, so no counters are refreshed before a player has
            // been shown.
            if (_uid == "") return;
            Player.PlayerBase player = CallUI.GetMy(_uid);
            if (!player) return;
            tPk.text = player.My.info.active.pk.ToString();
            tX2.text = Cover.CoverTimeHave(player.My.info.active.x2Time);
            foreach (TextMeshProUGUI element in listActive)
            {
                string e = element.name;
                System.Reflection.FieldInfo f2 =
                    typeof(Evtavel.JSON.UsersInfoActiveClass).GetField(e + "Max");
                System.Reflection.FieldInfo f = typeof(Evtavel.JSON.UsersInfoActiveClass).GetField(e);
                System.Reflection.FieldInfo f3 = typeof(Evtavel.JSON.UsersInfoActiveClass).GetField(e+'T' + "ime");
                
                if (f3 != null)
                {
                    // The value and max fields are unboxed as byte and the Time field as long, so
                    // those fields must have exactly those types. A counter at or above its max
                    // always shows value/max; below it, the time text replaces it while _showTime
                    // is true, so 2 of 5 alternates between "2/5" and the time.
                    if((byte)f.GetValue(player.My.info.active) >= (byte)f2.GetValue(player.My.info.active) || !_showTime)
                        element.text =
                            f.GetValue(player.My.info.active)
                                ?.ToString() + "/" + f2.GetValue(player.My.info.active)
                            ?.ToString();
                    else
                        element.text = Cover.CoverTimeHave((long)f3.GetValue(player.My.info.active));
                    
                }
            }

            // Phase timer: the value/max phase lasts 1.5 seconds and the time phase 3 seconds
            // before _showTime flips.
            _timeFloat += Time.deltaTime;
            if (_timeFloat > 3f && _showTime)
            {
                _timeFloat = 0f;
                _showTime = !_showTime;
            }else if (_timeFloat > 1.5f && !_showTime)
            {
                _timeFloat = 0f;
                _showTime = !_showTime;
            }

        }

        private float _timeFloat = 0;
        private bool _showTime = false;
        private void Update()
        {
            if (Key.Down("up") || Key.Down("down"))
            {
                ActiveTab(_index, false);
                if (Key.Down("up")) _index--;
                if (Key.Down("down")) _index++;
                // Wraps at both ends: up from the first tab goes to the last.
                if (_index < 0) _index = GetNumberTab()-1;
                if (_index >= GetNumberTab()) _index = 0;
                ActiveTab(_index, true);
            }
            if (Key.Down("enter"))
            {
                Find.SendButton(tab, _index);
            }
            UpdateActive();
        }

        /// <summary>
        /// Starts on tab 1 and goes back to it on every Open.
        /// </summary>
        private int _index = 1;
        private string _uid = "";
        

        /// <summary>
        /// If no player is found, the box keeps its previous contents and _uid.
        /// </summary>
        public override void Open(string id)
        {
            _index = 1;

            var player = CallUI.GetMy(id);
            if (!player) return;
            Sprite.GetComponent<playerUI.SpriteUI>().UpdateSprite(player.My.skin);
            CapNhatTrangBi(left, player);
            CapNhatTrangBi(right, player);
            CapNhatThongTin(player);
            namePlayer.text = player.My.name;
            _uid = id;
        }

        void CapNhatThongTin(Player.PlayerBase player)
        {
        }


        /// <summary>
        /// Each child of the container is a slot whose name is looked up as a key in
        /// player.My.trangbi, whose value is an item id in player.My.ruong.data. Slots without a
        /// key are left untouched; a key whose item is missing empties the slot through
        /// KhongCoItem.
        /// </summary>
        void CapNhatTrangBi(GameObject type, Player.PlayerBase player)
        {
            var info = player.My.trangbi;
            foreach (Transform slot in type.transform)
            {
                var obTag = slot.name;
                if (info.ContainsKey(obTag))
                {
                    JObject data = player.My.ruong.data.Find(e => e["id"].ToString() == info[obTag]);
                    if (data == null)
                    {
                        slot.GetComponent<hanhtrang.BagItem.BoxItemShow>().KhongCoItem();
                    }
                    else
                    {
                        slot.GetComponent<hanhtrang.BagItem.BoxItemShow>().View(data,"view");
                    }
                }
            }
        }
    }
}
