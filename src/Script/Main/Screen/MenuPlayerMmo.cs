/*
 * Shows the panel for the entity selected in Cache.ClickId. It picks the nearest target
 * automatically when none is selected and cycles through targets with F2. Update applies any
 * pending SetIdClick and the F2 key every frame, and every 0.3 seconds calls Run. Run either picks
 * a target through NoClick or validates the current one through IsClick. The panel box is visible
 * exactly while Cache.ClickId is non-null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.Player;
using Script.Main.Screen.eff;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.Screen
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class MenuPlayerMmo : MonoBehaviour
    {
        [NonSerialized] private PlayerBase _player;
        [SerializeField] private TextMeshProUGUI _namePlayer;
        [SerializeField] private TextMeshProUGUI _levelPlayer;
        [SerializeField] private TextMeshProUGUI _textHpPlayer;
        [SerializeField] private Scrollbar _hpPlayer;
        [SerializeField] private GameObject _box;
        /// <summary>
        /// Any code can set an id here; the next Update selects that entity and clears the field.
        /// </summary>
        public static string SetIdClick = "";
        /// <summary>
        /// Selection range for each entity type, used by auto-pick, cycling and dropping a target;
        /// a type missing here throws in the lookup.
        /// </summary>
        private Dictionary<string, float> _dx = new Dictionary<string, float>
        {
            { "player", 100f },
            { "npc", 5f },
            { "mob", 200f },
            { "pet", 3f },
            { "item", 5f }
        };

        private Tween _hpBarTween;
        private long _hpOld;

        bool _first;

        /// <summary>
        /// Drops the selection when the target is gone, is the local player, or is beyond its
        /// type's range, unless auto attack is on. Items show 1 of 1, pets and NPCs keep the
        /// defaults 1 and 100, and other types read hp and hpmax. A mob at 0 hp is deselected.
        /// </summary>
        private void IsClick()
        {
            if (!_player || _player.My.id == Cache.Id)
            {
                Cache.ClickId = null;
                return;
            }
            
            if (!Cache.My)
            {
                return;
            }

            var distance = Vector2.Distance(Cache.My.transform.position, _player.transform.position);
            var dl = _dx[_player.My.type];
            if (distance > dl && !MenuAutoAttackController.AutoAttack)
            {
                Cache.ClickId = null;
                _player = null;
                return;
            }

            long hp = 1;
            long hpMax = 100;
            if (_player.My.type == "mob" || _player.My.type == "npc" || _player.My.type == "item")
            {
                _namePlayer.text = _player.My.name.Sub();
            }
            else
            {
                _namePlayer.text = _player.My.name;
            }

            if (_player.My.type == "pet")
            {
                _levelPlayer.text = "PET " + _player.My.info.coban.nameChuNhan;
            }
            else if (_player.My.type == "npc")
            {
                _levelPlayer.text = "NPC";
            }
            else if (_player.My.type == "item")
            {
                hp = 1;
                hpMax = 1;
            }
            else
            {
                // The level text is written only for this branch; pets and NPCs replace it with
                // their own labels and items leave it unchanged.
                _levelPlayer.text = _player.My.info.coban.level.ToString() ?? "";

                hp = Cover.Int(_player.My.info.chiso["hp"], 0);
                hp = hp < 0 ? 0 : hp;
                hpMax = Cover.Int(_player.My.info.chiso["hpmax"], 0);
            }

            if(_player.My.type == "mob" && hp <= 0)
            {
                Cache.ClickId = null;
                return;
            }

            // _first is set when a target was just picked, so its bar jumps to the true value
            // instead of tweening from the previous target's fill.
            if (_first || Setting.Bool("graphicsLow"))
            {
                _textHpPlayer.text = hp.NumberFormat() + "/" + hpMax.NumberFormat();
                _hpPlayer.size = (float)hp / hpMax;
                _hpOld = hp;
                _first = false;
            }
            else
            {
                SetHpBar(hp, hpMax);
            }
        }

        /// <summary>
        /// Only a change in hp restarts the tween, which moves the fill from its current size to
        /// hp/hpMax over 0.5 s. The text is written immediately, not animated.
        /// </summary>
        private void SetHpBar(long hp, long hpMax)
        {
            if (_hpOld == hp)
            {
                return;
            }

            _hpOld = hp;

            _hpBarTween?.Kill();
            _hpBarTween = DOTween.To(() => _hpPlayer.size  , x => _hpPlayer.size = x, (float)hp / hpMax, 0.5f);
            _textHpPlayer.text = hp.NumberFormat() + "/" + hpMax.NumberFormat();
        }


        /// <summary>
        /// Picks the nearest candidate, skipping inactive objects, the local player, pets and dead
        /// mobs. A candidate must be strictly closer than the best so far and within its type's
        /// range. For example, a mob at 150 and a player at 80 are both in range, and the player
        /// wins.
        /// </summary>
        private void NoClick()
        {
            if (Cache.Id == null)
            {
                return;
            }

            var vt = (Vector2)Cache.My.transform.position;
            var rd = 9999f;
            // Cleared first so only a fresh pick in this scan sets it.
            _first = false;
            foreach (var t in CacheGameObject.Players)
            {
                var script = t.Value;
                if (!script)
                {
                    continue;
                }

                if (!script.gameObject.activeSelf) continue;
                var p = t.Value;
                if (p.My.id == Cache.Id) continue;
                if (p.My.type == "pet")
                {
                    continue;
                }

                if (p.My.type == "mob" && Cover.Long(p.My.info.chiso["hp"]) <= 0)
                {
                    continue;
                }

                var distance = Vector2.Distance(vt, t.Value.gameObject.transform.position);
                var dl = _dx[p.My.type];
                if (!(distance < rd) || !(distance <= dl)) continue;
                rd = distance;
                _player = p;
                Cache.ClickId = p.My.id;
                _first = true;
            }
        }

        /// <summary>
        /// Ids already visited in the current F2 cycle.
        /// </summary>
        private List<string> _logPlayerClick = new List<string>();


        /// <summary>
        /// Selects the first in-range entity, in dictionary order, that has not been visited in
        /// this cycle; unlike NoClick it includes pets. When none is left, the selection stays, the
        /// log is cleared and it is seeded with the current target, so the next press moves to a
        /// different entity.
        /// </summary>
        public void ButtonClickChangeClick()
        {
            if (Cache.Id == null)
            {
                return;
            }

            var vt = (Vector2)Cache.My.transform.position;
            var pass = false;
            foreach (var t in CacheGameObject.Players)
            {
                var script = t.Value;
                if (!script)
                {
                    continue;
                }

                if (!script.gameObject.activeSelf) continue;
                var p = t.Value;
                if (p.My.id == Cache.Id)
                {
                    continue;
                }

                var distance = Vector2.Distance(vt, t.Value.gameObject.transform.position);
                if (p.My.type == "mob" && Cover.Long(p.My.info.chiso["hp"]) <= 0)
                {
                    continue;
                }

                if (!(distance <= _dx[p.My.type])) continue;
                if (_logPlayerClick.Contains(p.My.id))
                {
                    continue;
                }

                pass = true;
                Cache.ClickId = p.My.id;
                _logPlayerClick.Add(p.My.id);
                _player = p;
                _first = true;
                break;
            }

            if (pass) return;
            _logPlayerClick.Clear();
            if (Cache.ClickId != null)
            {
                _logPlayerClick.Add(Cache.ClickId);
            }
        }

        private void Run()
        {
            if (Cache.ClickId == null)
            {
                _player = null;
                NoClick();
            }
            else
            {
                IsClick();
            }
        }

        private float _time = 0;

        private void Update()
        {
            // Handled before the player check, so an id set before login is applied on the first
            // frame.
            if (SetIdClick != "")
            {
                Cache.ClickId = SetIdClick;
                _player = CallUI.GetPlayer(SetIdClick);
                _first = true;
                SetIdClick = "";
            }

            if (Input.GetKeyUp(KeyCode.F2))
            {
                ButtonClickChangeClick();
            }

            if (Cache.Id == null)
            {
                return;
            }
            
            _time += Time.deltaTime;
            
            // Run is throttled to about every 0.3 seconds, while the box visibility below follows
            // Cache.ClickId every frame.
            if (_time > 0.3f)
            {
                _time = 0;
                Run();
            }

            if (Cache.ClickId == null)
            {
                _box.SetActive(false);
            }
            else
            {
                _box.SetActive(true);
            }
        }
    }
}
