/*
 * Drives one numbered slot of the skill bar, which shows either an inventory item or a skill bound
 * through the pair stored in Cache.My.My.oskill at this slot's number. Start parses the slot
 * number from the GameObject name and registers the slot with the center or the left menu.
 * FixedUpdate polls at a per-slot interval. While nothing is bound, FindUpdate reads the pair and
 * CapNhatThongTin resolves it into list indices, an icon and flags. Once bound, UpdateItem or
 * UpdateSkill refreshes the count, the cooldown and the block overlay each tick. When the stored
 * id no longer matches, HideAll resets the state so the slot rebinds.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.Screen
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class
        IconSkillController : MonoBehaviour
    {
        [SerializeField] private GameObject avatar;
        [SerializeField] private TextMeshProUGUI text;
        /// <summary>
        /// Start replaces this with the Image on avatar, so the serialized value is not used at
        /// runtime.
        /// </summary>
        [SerializeField] private Image image;
        /// <summary>
        /// Awake overwrites this with the child named "click"; the menus toggle it through SetClick
        /// to mark the selected slot.
        /// </summary>
        [SerializeField] private GameObject click;
        /// <summary>
        /// Awake overwrites this with the Image of the child named "block"; the overlay is shown
        /// while the slot can't be used.
        /// </summary>
        [SerializeField] private Image block;

        /// <summary>
        /// Slot number parsed from the GameObject name, 0 to 11 once Start succeeds. It indexes
        /// oskill and is the key under which the menus store this slot.
        /// </summary>
        private sbyte _i = -1;
        /// <summary>
        /// Position of the bound entry in the player's skill list or in ruong.data; -1 means
        /// nothing is bound.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// Accumulates FixedUpdate time. It starts at 27, and CapNhatThongTin resets it to 27, so
        /// the next tick always exceeds _randInt (at most 0.5) and refreshes at once.
        /// </summary>
        private float _time = 27;
        /// <summary>
        /// False makes FixedUpdate call FindUpdate to bind; true makes it call UpdateRealTime.
        /// HideAll clears it.
        /// </summary>
        private bool _run;
        /// <summary>
        /// FindUpdate sets 0 when the stored type string is "item" and 1 for any other type.
        /// </summary>
        private byte _type; //0 là túi, 1 là chiêu 
        /// <summary>
        /// True while avatar carries an AnimationScript added for a multi-frame item icon;
        /// CapNhatThongTin destroys it before rebinding.
        /// </summary>
        private bool _animation;
        /// <summary>
        /// Id from oskill[_i][0] that the slot is bound to; each refresh compares it against the
        /// slot and the entry to detect changes.
        /// </summary>
        private string _id = "";
        /// <summary>
        /// Index of the bound entry in the global Cache.Item or Cache.Skill table; used for the
        /// zoanUse lookup.
        /// </summary>
        private int _indexData = -1;
        private bool _zoan;
        /// <summary>
        /// True only for skills that have a "sea" field and type "tancong". UpdateSkill blocks
        /// these on maps whose sea flag is false, and blocks every other skill on sea maps.
        /// </summary>
        private bool _sea;
        /// <summary>
        /// Set for skills of type "hotro"; once off cooldown they are unblocked unless the zoan
        /// check has already blocked them.
        /// </summary>
        private bool _buff;

        //0 không phải, 1 là hp, 2 là mp
        private byte _isHpMp;

        /// <summary>
        /// With nothing bound it calls Skill.UseSkill(0). Otherwise an item slot uses the item by
        /// id and a skill slot uses the skill by slot number. Then it marks this slot as selected
        /// in the menu it registered with in Start.
        /// </summary>
        public void ClickEvent()
        {
            if (_index == -1)
            {
                Skill.UseSkill(0);
                return;
            }

            if (_type == 0)
            {
                SocketItem.UsedItem(_id);
            }
            else
            {
                Skill.UseSkill(_i);
            }

            if (_isPc)
            {
                CenterMenuAllSkill.Instance.UpdateClickI(_i);
            }
            else
            {
                LeftMenuAllSkill.Instance.UpdateClickI(_i);
            }
        }

        /// <summary>
        /// Writes a into the icon's alpha channel and keeps its RGB; UpdateSkill passes 255 once a
        /// cooldown has ended.
        /// </summary>
        private void UpdateColorImages(byte a = 0)
        {
            var color = image.color;
            color.a = a;
            image.color = color;
        }

        /// <summary>
        /// Clears the binding so that, with _run false, the next FixedUpdate tick calls FindUpdate.
        /// It leaves the block overlay as it was.
        /// </summary>
        private void HideAll()
        {
            avatar.SetActive(false);
            text.gameObject.SetActive(false);
            _run = false;
            _index = -1;
            _id = "";
            _indexData = -1;
            _isHpMp = 0;
            _zoan = false;
            _buff = false;
            _sea = false;
            // Puts a ["-1","-1"] pair into an empty slot, so later reads of oskill[_i][0] find a
            // value, and FindUpdate treats the pair as empty.
            if (Cache.My.My.oskill[_i] == null)
            {
                Cache.My.My.oskill[_i] = new JArray()
                {
                    "-1",
                    "-1"
                };
            }
        }

        /// <summary>
        /// Checks run in order and each failure returns: index in range, slot still holding _id,
        /// entry present with a matching id. After that come the cooldown, then the block rules in
        /// a fixed priority.
        /// </summary>
        private void UpdateSkill()
        {
            if (_index < 0 || _index > Cache.My.My.skill.Count - 1)
            {
                HideAll();
                return;
            }

            // The slot was reassigned. HideAll resets and FindUpdate rebinds in the same tick
            // instead of waiting for the next poll.
            if (Cache.My.My.oskill[_i] == null || Cache.My.My.oskill[_i][0].ToObject<string>() != _id)
            {
                HideAll();
                FindUpdate();
                return;
            }


            var dulieu = Cache.My.My.skill[_index];
            if (dulieu == null)
            {
                HideAll();
                return;
            }

            if (_id != dulieu[0].String())
            {
                HideAll();
                return;
            }

            // Element 2 of the entry is an end time compared with Function.DateNow. The remaining
            // difference is shown divided by 1000, so 1530 displays as "1.53".
            var time = dulieu[2].Long();


            // While on cooldown it returns before the alpha is restored and before any other block
            // rule runs.
            if (time > Function.DateNow())
            {
                text.gameObject.SetActive(true);
                text.text = Math.Round((double)((time - Function.DateNow()) / 1000f), 2).ToString();
                block.gameObject.SetActive(true);
                return;
            }

            UpdateColorImages(255);
            text.gameObject.SetActive(false);
            // The zoan check comes first, so a zoan skill stays blocked even if it is also a
            // support skill.
            if (Cache.My.Zoan && _zoan)
            {
                block.gameObject.SetActive(true);
                return;
            }

            if (_buff)
            {
                block.gameObject.SetActive(false);
                return;
            }

            // A map index of -1 skips both sea checks. Otherwise a sea map blocks non-sea skills
            // and a land map blocks sea skills.
            if (Cache.IndexMap != -1 && Cache.Map[Cache.IndexMap].sea && !_sea)
            {
                block.gameObject.SetActive(true);
                return;
            }

            if (Cache.IndexMap != -1 && !Cache.Map[Cache.IndexMap].sea && _sea)
            {
                block.gameObject.SetActive(true);
                return;
            }


            // When the skill lists "zoanUse" skin ids, it is usable only while the current skin id
            // is one of them; without the list it is never blocked here.
            if (Cache.Skill[_indexData]["zoanUse"] != null)
            {
                var zoanUse = Cache.Skill[_indexData]["zoanUse"].ToObject<JArray>();
                var pass = false;
                foreach (var z in zoanUse)
                {
                    if ((string)z == Cache.My.My.skin["id"])
                    {
                        pass = true;
                        break;
                    }
                }

                if (!pass)
                {
                    block.gameObject.SetActive(true);
                }
                else
                {
                    block.gameObject.SetActive(false);
                }
            }
            else
            {
                block.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Mirrors UpdateSkill for inventory entries. It shows the "soluong" count. For HP or MP
        /// items, while Cache.TimeHp or Cache.TimeMp is still ahead of now, the remaining time
        /// replaces the count and the block is shown.
        /// </summary>
        private void UpdateItem()
        {
            if (_index < 0 || _index > Cache.My.My.ruong.data.Count - 1)
            {
                HideAll();
                return;
            }

            if (Cache.My.My.oskill[_i] == null || Cache.My.My.oskill[_i][0].ToObject<string>() != _id)
            {
                HideAll();
                FindUpdate();
                return;
            }

            var dulieu = Cache.My.My.ruong.data[_index];
            if (dulieu == null)
            {
                HideAll();
                return;
            }

            if (dulieu["id"].String() != _id)
            {
                HideAll();
                return;
            }

            text.text = dulieu["soluong"].String();
            text.gameObject.SetActive(true);
            // The count written above is overwritten by the remaining time only during the
            // cooldown, for example 2500 left shows "2.5".
            if (_isHpMp == 1)
            {
                var dlm = Cache.TimeHp - Function.DateNow();
                if (dlm > 0)
                {
                    block.gameObject.SetActive(true);
                    text.text = Math.Round((double)(dlm / 1000f), 2).ToString();
                }
                else
                {
                    block.gameObject.SetActive(false);
                }
            }
            else if (_isHpMp == 2)
            {
                var dlm = Cache.TimeMp - Function.DateNow();
                if (dlm > 0)
                {
                    block.gameObject.SetActive(true);
                    text.text = Math.Round((double)(dlm / 1000f), 2).ToString();
                }
                else
                {
                    block.gameObject.SetActive(false);
                }
            }
            else
            {
                block.gameObject.SetActive(false);
            }
        }

        private void UpdateRealTime()
        {
            if (_type == 0)
            {
                UpdateItem();
            }
            else
            {
                UpdateSkill();
            }
        }

        /// <summary>
        /// Binds the slot to an id. The method is async void and FindUpdate does not await it, so
        /// the sprite may load after _run is already true.
        /// </summary>
        private async void CapNhatThongTin(string id)
        {
            _id = id;
            if (_animation)
            {
                _animation = false;
                var play = avatar.GetComponent<AnimationScript>();

                if (play)
                {
                    Destroy(play);
                }
            }

            if (_type == 0)
            {
                // Inventory entries are matched on their own "id"; their "item" field then locates
                // the definition in Cache.Item.
                var myItem = Cache.My.My.ruong.data.Find(x => x["id"].ToString() == id);
                if (myItem == null)
                {
                    HideAll();
                    return;
                }

                _index = Cache.My.My.ruong.data.IndexOf(myItem);

                _indexData = Cache.Item.FindIndex(x => x["id"].ToString() == myItem["item"].String());

                var item = Cache.Item[_indexData];
                if (item == null)
                {
                    return;
                }

                if (item["thuoctinh"] != null)
                {
                    var thuocTinh = item["thuoctinh"].ToObject<JObject>();
                    // The "mp" check runs after "hp", so an item with both attributes is treated
                    // as an MP item.
                    if (thuocTinh["hp"] != null)
                    {
                        _isHpMp = 1;
                    }

                    if (thuocTinh["mp"] != null)
                    {
                        _isHpMp = 2;
                    }
                }

                var _img = item["img"].JObject();

                var _num = _img["num"].Byte();
                var _src = _img["src"].String();
                // "num" is the frame count: 0 or 1 gives a static sprite, more builds a looping UI
                // animation.
                if (_num <= 1)
                {
                    image.sprite = await _src.GetSprite();
                    avatar.SetActive(true);
                    text.gameObject.SetActive(true);
                    UpdateItem();
                }
                else
                {
                    _animation = true;
                    var play = avatar.AddComponent<AnimationScript>();
                    play.UI(true);
                    var name = _src + "_ItemUI";
                    // Clips are named after the source plus "_ItemUI" and are reused when DrawUI
                    // already has one. Otherwise _num sprites are cut from the texture.
                    if (DrawUI.CheckClip(name))
                    {
                        play.AddClip(name);
                        play.Play(name);
                    }
                    else
                    {
                        var listSprite = DrawUI.CreateListSpriteY((await _src.GetTexture()), _num);
                        play.CreateClip(name, listSprite);
                        play.Play(name);
                    }

                    avatar.SetActive(true);
                    text.gameObject.SetActive(true);
                    UpdateItem();
                }
            }
            else
            {
                var data = Cache.My.My.skill.Find(x => x[0].ToString() == id);

                if (data == null)
                {
                    HideAll();
                    return;
                }

                _index = Cache.My.My.skill.IndexOf(data);

                _indexData = Cache.Skill.FindIndex(x => x["id"].ToString() == data[0].String());

                var skill = Cache.Skill[_indexData];

                if (skill == null)
                {
                    return;
                }

                if (skill["zoan"] != null)
                {
                    _zoan = skill["zoan"].Bool();
                }

                // Clears the flags left from a previous binding before recomputing them; _zoan is
                // only cleared by HideAll.
                _sea = false;
                _buff = false;
                if (skill["sea"] != null)
                {
                    if (skill["type"] != null && skill["type"].String() == "tancong")
                    {
                        _sea = true;
                    }
                }
                else
                {
                    _sea = false;
                }

                if (skill["type"] != null && skill["type"].String() == "hotro")
                {
                    _buff = true;
                }

                var _avatar = skill["avatar"].String();
                image.sprite = await _avatar.GetSprite();
                avatar.SetActive(true);
                UpdateSkill();
            }

            _time = 27;
        }

        /// <summary>
        /// Reads the [id, type] pair for this slot. An empty string, "0" or "-1" in either element
        /// means an empty slot and calls HideAll; for example, the ["-1","-1"] placeholder stays
        /// hidden.
        /// </summary>
        private void FindUpdate()
        {
            // Unity's bool check fails when the player object is missing or destroyed; nothing is
            // reset in that case.
            if (!Cache.My)
            {
                return;
            }

            if (_i < 0 || _i > Cache.My.My.oskill.Count - 1)
            {
                HideAll();
                return;
            }

            var _oSkillI = Cache.My.My.oskill[_i];
            if (_oSkillI == null)
            {
                HideAll();
                return;
            }

            if (_oSkillI.Count < 2)
            {
                HideAll();
                return;
            }

            var id = _oSkillI[0].String();
            var type = _oSkillI[1].String();
            if (id.Length >= 1 && type.Length >= 1 && id != "0" && type != "0" && id != "-1" && type != "-1")
            {
                if (type == "item")
                {
                    _type = 0;
                }
                else
                {
                    _type = 1;
                }

                CapNhatThongTin(id);

                // Set right after starting the async bind, so the next ticks call UpdateRealTime
                // even while the icon is still loading.
                _run = true;
            }
            else
            {
                HideAll();
            }
        }

        /// <summary>
        /// Poll interval chosen once in Start, between 0.3 and 0.5 seconds, separately for each
        /// slot.
        /// </summary>
        private float _randInt;
        /// <summary>
        /// True when the slot has a "pctext" child. Clicks and registration then go to
        /// CenterMenuAllSkill instead of LeftMenuAllSkill.
        /// </summary>
        private bool _isPc;

        private void FixedUpdate()
        {
            // Nothing polls until a player id exists, and _time doesn't accumulate in the
            // meantime.
            if (Cache.Id == null) return;
            _time += Time.deltaTime;

            if (_time < _randInt) return;
            _time = 0;
            if (!_run)
            {
                FindUpdate();
            }
            else
            {
                UpdateRealTime();
            }
        }

        private void Awake()
        {
            click = transform.Find("click").gameObject;
            block = transform.Find("block").GetComponent<Image>();
        }

        private void Start()
        {
            image = avatar.GetComponent<Image>();
            // A non-numeric name or a number outside 0 to 11 destroys the slot. Valid slots label
            // their key as 1 to 9, then "/", "*" and "-" for slots 9, 10 and 11.
            if (sbyte.TryParse(name, out _i))
            {
                if (_i < 0 || _i > 11)
                {
                    Destroy(gameObject);
                    return;
                }


                GameObject pcText = Find.ByName(gameObject, "pctext");

                if (pcText != null)
                {
                    _isPc = true;
                    GameObject pcText2 = Find.ByName(pcText, "number");

                    if (pcText2 != null)
                    {
                        string text = (_i + 1).ToString();
                        if (_i + 1 == 10)
                        {
                            text = "/";
                        }

                        if (_i + 1 == 11)
                        {
                            text = "*";
                        }

                        if (_i + 1 == 12)
                        {
                            text = "-";
                        }

                        pcText2.GetComponent<TextMeshProUGUI>().text = text;
                    }
                }

                // Registration uses Dictionary.Add in the menu, so two slots with the same name in
                // one menu throw.
                if (_isPc)
                {
                    CenterMenuAllSkill.Instance.AddChild(_i, this);
                }
                else
                {
                    LeftMenuAllSkill.Instance.AddChild(_i, this);
                }

                _randInt = Function.RandomFloat(0.3f, 0.5f);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public sbyte GetI()
        {
            return _i;
        }

        public void SetClick(bool p)
        {
            click.SetActive(p);
        }
    }
}
