/*
 * Builds a keyboard-driven list of a player's skills and lets the user move between that list and
 * the base box's tabs. CheckUpdate clears the content container. Then, for three skill types in a
 * fixed order, it adds a header copied from textDemo and one row copied from skillDemo for each
 * cached skill the player owns. Rows are named skill_0, skill_1 and so on, which is how Update
 * finds them by index. In skill mode the arrow keys move a wrapping highlight and Return clicks
 * the highlighted row. In tab mode up and down move a clamped tab highlight and enter sends that
 * tab's button. Left and right switch between the two modes, and every key action is gated by
 * Cache.CheckKeyDown("skill").
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using Newtonsoft.Json.Linq;
using UnityEngine.SocialPlatforms;
using Newtonsoft.Json;
using Script.Evtavel;
using DG.Tweening;
using UnityEngine.UI;
using Script.Main.BoxUI.hanhtrang.BagItem;
using System.Security.Cryptography.X509Certificates;
using Script.Main.BoxUI.hanhtrang.SkillItem;

namespace Script.Main.BoxUI
{
    public class ViewInfoPlayersSkillControllers : BoxBase
    {
        /// <summary>
        /// Tab index used while _skill is false; Open resets it to 3, and it is clamped to 0 ..
        /// GetNumberTab()-1 rather than wrapped.
        /// </summary>
        private int _number = 3;
        /// <summary>
        /// True while the keys act on the skill rows, false while they act on the tabs.
        /// </summary>
        private bool _skill = true;
        [SerializeField] private GameObject textDemo;
        [SerializeField] private GameObject skillDemo;
        [SerializeField] private GameObject content;

        private void Update()
        {
            if (_skill)
            {
                if (Key.Down("left") && Cache.CheckKeyDown("skill"))
                {
                    _skill = false;
                    return;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    if (!Cache.CheckKeyDown("skill")) return;
                    // The old row is un-highlighted before _index changes; if no row has that
                    // name, for example when the list is empty, the lookup gives null and the step
                    // is skipped.
                    GameObject skillGameObject = content.transform.Find("skill_" + _index)?.gameObject;
                    if (skillGameObject)
                    {
                        skillGameObject.GetComponent<ItemInfoView>().Active(false);
                    }
                    if(Input.GetKeyDown(KeyCode.DownArrow)) _index++;
                    if(Input.GetKeyDown(KeyCode.UpArrow))  _index--;
                    // Wraps around: with _count 5, up from 0 gives 4 and down from 4 gives 0.
                    if (_index < 0) _index = _count - 1;
                    if (_index >= _count) _index = 0;
                    skillGameObject = content.transform.Find("skill_" + _index)?.gameObject;
                    if (skillGameObject)
                    {
                        skillGameObject.GetComponent<ItemInfoView>().Active(true);
                    }
                    View.Move(skillGameObject, GetComponent<ScrollRect>());
                }
                if (Input.GetKeyDown(KeyCode.Return) && Cache.CheckKeyDown("skill"))
                {
                    // _index is not reset when the list is rebuilt, so it can point past a shorter
                    // new list; these guards stop Return from acting on it.
                    if (_index >= _count) return;
                    if (_index < 0) return;
                    GameObject skillGameObject = content.transform.Find("skill_" + _index)?.gameObject;
                    if (skillGameObject)
                    {
                        skillGameObject.GetComponent<ItemInfoView>().ClickBtn();
                    }
                }
            }
            else
            {
                if (Key.Down("right") && Cache.CheckKeyDown("skill"))
                {
                    _skill = true;
                    return;
                }
                if (Key.Down("up") || Key.Down("down"))
                {
                    if (!Cache.CheckKeyDown("skill")) return;
                    ActiveTab(_number, false);
                    if (Key.Down("up")) _number--;
                    if (Key.Down("down")) _number++;
                    // Unlike the skill rows, the tab selection stops at the first and last tab
                    // instead of wrapping.
                    if (_number < 0) _number = 0;
                    if (_number >= GetNumberTab()) _number = GetNumberTab()- 1;
                    ActiveTab(_number, true);
                }
                if (Key.Down("enter") && Cache.CheckKeyDown("skill"))
                {
                    Find.SendButton(tab, _number);
                }
            }
        }

        /// <summary>
        /// _count is both the number of rows built so far and the suffix for the next row's name;
        /// _index is the highlighted row.
        /// </summary>
        private int _count;
        private int _index;
        /// <summary>
        /// Adds a header whose text is Msg.Sub(typeSkill), then a row for each Cache.Skill entry of
        /// that type whose id matches element 0 of an entry in player.My.skill. The row keeps the
        /// position of that entry in player.My.skill, not its own row number.
        /// </summary>
        void InsertTypeSkill(String typeSkill , Player.PlayerBase player)
        {
            String s = Msg.Sub(typeSkill);
            var text = Instantiate(textDemo, content.transform);
            text.name = "text_" + typeSkill;
            text.SetActive(true);
            text.GetComponent<TextMeshProUGUI>().text = s;
            List<JObject> listSkill = Cache.Skill.FindAll(e => e["type"].ToString() == typeSkill);
            foreach (var element in listSkill)
            {
                // Entries with a null first element never match; a cached skill the player lacks
                // gives -1 and gets no row.
                int index = player.My.skill.FindIndex(e => e[0] != null && e[0].ToObject<string>() == element["id"].ToString());
                if (index != -1)
                {
                    
                                var skill = Instantiate(skillDemo, content.transform);
                                skill.SetActive(true);
                                skill.name = "skill_" + _count;
                                var info = skill.GetComponent<ItemInfoView>();
                                info.Uid = player.My.id;
                                info.index = index;
                                info.Skill = element;
                                info.UpdateAvatar();
                                _count++;

                }
            }
        }
        /// <summary>
        /// When CallUI.GetMy finds no player, the list is left as it was. Otherwise the order
        /// tancong, hotro, bidong fixes the display order, and row numbering runs on across all
        /// three groups.
        /// </summary>
        public void CheckUpdate(string id)
        {
            Player.PlayerBase player = CallUI.GetMy(id);
            if (!player) return;
            ResetSkill();
            InsertTypeSkill("tancong" ,player);
            InsertTypeSkill("hotro" , player);
            InsertTypeSkill("bidong" , player);
        }

        /// <summary>
        /// Destroys every child except those named text_demo and skill_demo, so the templates
        /// survive only while they carry exactly these names.
        /// </summary>
        void ResetSkill()
        {
            _count = 0;
            foreach (Transform skill in content.transform)
            {
                if (skill.name != "text_demo" && skill.name != "skill_demo")
                {
                    Destroy(skill.gameObject);
                }
            }
        }

        /// <summary>
        /// Every open puts the keys back on the skill list and the tab selection back to 3 before
        /// the list is rebuilt for id.
        /// </summary>
        public override void Open(string id)
        {
            _skill = true;
            _number = 3;
            CheckUpdate(id);
        }

        /// <summary>
        /// Hides the templates; only the copies, which are activated one by one, become visible.
        /// </summary>
        void Start()
        {
            textDemo.SetActive(false);
            skillDemo.SetActive(false);
        }
    }
}
