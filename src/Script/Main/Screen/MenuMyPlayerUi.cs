/*
 * Draws the local player's HP, MP and EXP bars and the row of active effect icons. FixedUpdate
 * keeps one cloned icon per entry of Cache.My.My.eff and drops entries whose object was destroyed.
 * Update writes the bars directly when the "graphicsLow" setting is on; otherwise it starts
 * DOTween tweens that animate the number and the fill toward each new value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.Screen.eff;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.Screen
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class MenuMyPlayerUi : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI TextHp;
        [SerializeField] private TextMeshProUGUI TextMp;
        [SerializeField] private TextMeshProUGUI TextExp;
        [SerializeField] private Scrollbar BarHp;
        [SerializeField] private Scrollbar BarMp;
        [SerializeField] private Scrollbar BarExp;
        [SerializeField] private GameObject listEff;
        [SerializeField] private Script.Main.Screen.eff.EffUiScreen EffUiScreen;
        [SerializeField] private ContentSizeFitter ContentSizeFitter;
        [SerializeField] private RectTransform listEffRectTransform;

        /// <summary>
        /// Keyed by the effect id concatenated with its second element, so id "a" with 3 gives
        /// "a3".
        /// </summary>
        private Dictionary<string, Script.Main.Screen.eff.EffUiScreen> _effs = new Dictionary<string, Script.Main.Screen.eff.EffUiScreen>();

        public void OpenBag()
        {
            CallUI.OpenBox( "hanhtrang", "bag");
        }

        private void UpdateEffIcon()
        {
            if (Cache.Id == null || !Cache.My)
            {
                return;
            }

            var listDelete = new List<string>();
            foreach (var eff in _effs)
            {
                // Unity's null check also catches destroyed icons. Keys are collected first
                // because removing inside the foreach would throw.
                if (!eff.Value)
                {
                    listDelete.Add(eff.Key);
                    continue;
                }

                eff.Value.UpdateDuLieu();
            }


            if (listDelete.Count > 0)
            {
                foreach (var key in listDelete)
                {
                    _effs.Remove(key);
                }
            }

            var index = 0;
            foreach (JArray data in Cache.My.My.eff)
            {
                var id = data[0].ToObject<string>();
                var i = data[1].ToObject<int>();
                var text = id + i;
                if (!_effs.ContainsKey(text))
                {
                    var obj = Instantiate(EffUiScreen);
                    obj.transform.SetParent(listEff.transform);
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.name = text;
                    obj.i = i;
                    // index is the position in the eff list when the icon is created; existing
                    // icons keep their original value.
                    obj.index = index;
                    obj.id = id;
                    obj.UpdateAvatar();
                    _effs.Add(text, obj);
                    // The fitter is disabled while the container grows 50 units taller for each
                    // new icon, then re-enabled.
                    ContentSizeFitter.enabled = false;
                    listEffRectTransform.sizeDelta =
                        new Vector2(listEffRectTransform.sizeDelta.x, listEffRectTransform.sizeDelta.y + 50);
                    ContentSizeFitter.enabled = true;
                }

                index++;
            }
        }

        private void Awake()
        {
            // Hides the template, which exists only to be cloned.
            EffUiScreen.gameObject.SetActive(false);
        }
        
        private void FixedUpdate() {
            UpdateEffIcon();
        }

        /// <summary>
        /// Value the tween is currently displaying; _hpOld below holds the last target, which
        /// decides whether a new tween starts.
        /// </summary>
        private long _oldHp;
        private long _oldMp;

        private Tween _hpBarTween;
        private Tween _mpBarTween;

        private long _hpOld;
        private long _mpOld;

        private long _hpMaxOld;
        private long _mpMaxOld;

        /// <summary>
        /// Starts a new tween only when hp or hpMax changes, and clamps a negative hp to 0. It
        /// kills any running tween and animates from the displayed value to the target over 0.7 s.
        /// For example, showing 400 of 1000 and dropping to 200 moves the text 400 to 200 and the
        /// fill 0.4 to 0.2.
        /// </summary>
        private void SetHpBar(long hp, long hpMax)
        {
            if (_hpOld == hp && _hpMaxOld == hpMax)
            {
                return;
            }

            if(hp < 0){
                hp = 0;
            }

            _hpOld = hp;
            _hpMaxOld = hpMax;

            _hpBarTween?.Kill();
            _hpBarTween = DOTween.To(() => _oldHp, x => _oldHp = x, hp, 0.7f).OnUpdate(() =>
            {
                TextHp.text = _oldHp.NumberFormat() + "/" + hpMax.NumberFormat();
                BarHp.size = (float)_oldHp / hpMax;
            });
        }

        /// <summary>
        /// Same scheme as SetHpBar for MP, with its own displayed value, target and tween.
        /// </summary>
        private void SetMpBar(long mp, long mpMax)
        {
            if (_mpOld == mp && _mpMaxOld == mpMax)
            {
                return;
            }
            
            if(mp < 0){
                mp = 0;
            }

            _mpOld = mp;
            _mpMaxOld = mpMax;

            _mpBarTween?.Kill();
            _mpBarTween = DOTween.To(() => _oldMp, x => _oldMp = x, mp, 0.7f).OnUpdate(() =>
            {
                TextMp.text = _oldMp.NumberFormat() + "/" + mpMax.NumberFormat();
                BarMp.size = (float)_oldMp / mpMax;
            });
        }

        private void Update()
        {
            if (Cache.Id == null || !Cache.My)
            {
                return;
            }

            if (Setting.Bool("graphicsLow"))
            {
                // On this path negative values are clamped in the cached stats themselves, not
                // just for display.
                if (Cache.My.My.info.chiso["hp"] < 0)
                {
                    Cache.My.My.info.chiso["hp"] = 0;
                }

                if (Cache.My.My.info.chiso["mp"] < 0)
                {
                    Cache.My.My.info.chiso["mp"] = 0;
                }

                TextHp.text = Cache.My.My.info.chiso["hp"].NumberFormat() + "/" +
                              Cache.My.My.info.chiso["hpmax"].NumberFormat();
                TextMp.text = Cache.My.My.info.chiso["mp"].NumberFormat() + "/" +
                              Cache.My.My.info.chiso["mpmax"].NumberFormat();
                BarHp.size =  (float)Cache.My.My.info.chiso["hp"] / Cache.My.My.info.chiso["hpmax"];
                BarMp.size = (float)Cache.My.My.info.chiso["mp"] / Cache.My.My.info.chiso["mpmax"];
            }
            else
            {
                SetHpBar(Cache.My.My.info.chiso["hp"], Cache.My.My.info.chiso["hpmax"]);
                SetMpBar(Cache.My.My.info.chiso["mp"], Cache.My.My.info.chiso["mpmax"]);
            }

            var level = Cache.My.My.info.coban.level;
            var exp = Cache.My.My.info.coban.exp;
            long maxExp = 0;
            // The Exp table is indexed by level. Levels past its end use the last entry, so with
            // 50 entries level 60 reads Exp[49], and exp is capped so the bar never exceeds 1.
            if (Cache.Exp.Count > level)
            {
                maxExp = Cache.Exp[level];
            }
            else
            {
                maxExp = Cache.Exp[Cache.Exp.Count - 1];
            }

            if (exp > maxExp)
            {
                exp = maxExp;
            }

            // The percentage is formatted with the format string stored in the "percent" setting.
            TextExp.text = level + " + " + ((float)exp / maxExp * 100).ToString(Setting.String("percent")) + "%";
            BarExp.size = (float)exp / maxExp;
        }
    }
}
