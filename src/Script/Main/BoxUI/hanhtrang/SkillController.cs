/*
 * Lists the player's skills under headings for three skill types and lets the keyboard move a
 * highlight over them or over the box's tab column. CheckUpdate rebuilds the list when the
 * player's skill count or id differs from what was last built. ResetSkill clears the list, and
 * InsertTypeSkill adds a heading followed by one ItemInfoView row per matching skill. Rows are
 * named "skill_" plus a running number that skips headings, so Update can find them by index. Key
 * handlers act only when Cache.CheckKeyDown("skill") passes.
 */
using System;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Script.Main.BoxUI.hanhtrang
{
    using Script.Main.Player;
    using Script.Main.BoxUI.hanhtrang.SkillItem;

    public class SkillController : BoxBase
    {
        [SerializeField] GameObject textDemo;
        [SerializeField] GameObject skillDemo;
        [SerializeField] GameObject content;
        /// <summary>
        /// True while arrow keys move over skill rows, false while they move over the tab column.
        /// </summary>
        bool _skill = true;
        /// <summary>
        /// Number of skill rows built, not counting headings. It is both the wrap bound for _index
        /// and the number compared in CheckUpdate.
        /// </summary>
        int _count;
        int _index;
        int _number = 3;
        /// <summary>
        /// Player id the list was last built for. Open clears it, so the list is rebuilt every time
        /// the box opens.
        /// </summary>
        string _id = "";

        void Start()
        {
            textDemo.SetActive(false);
            skillDemo.SetActive(false);
        }

        void Update()
        {
            if (_skill)
            {
                if (Key.Down("left") && Cache.CheckKeyDown("skill"))
                {
                    _skill = false;
                    return;
                }

                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    if (!Cache.CheckKeyDown("skill")) return;
                    var before = content.transform.Find("skill_" + _index)?.gameObject;
                    if (before)
                        before.GetComponent<ItemInfoView>().Active(false);
                    

                    // Row moves wrap: with 5 rows, down from 4 gives 0 and up from 0 gives 4.
                    if (Input.GetKeyDown(KeyCode.DownArrow)) _index++;
                    if (Input.GetKeyDown(KeyCode.UpArrow)) _index--;
                    if (_index < 0) _index = _count - 1;
                    if (_index >= _count) _index = 0;

                    var now = content.transform.Find("skill_" + _index)?.gameObject;
                    if (now)
                    {
                        now.GetComponent<ItemInfoView>().Active();
                    }

                    View.Move(now, GetComponent<ScrollRect>());
                }

                if (Input.GetKeyDown(KeyCode.Return) && Cache.CheckKeyDown("skill"))
                {
                    // Enter does nothing while the index is outside the built rows.
                    if (_index >= _count) return;
                    if (_index < 0) return;
                    
                    var find = content.transform.Find("skill_" + _index)?.gameObject;
                    if (find)
                    {
                        find.GetComponent<ItemInfoView>().ClickBtn();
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
                    // Moves along the tab column clamp at both ends.
                    if (_number < 0) _number = 0;
                    if (_number >= GetNumberTab()) _number = GetNumberTab() - 1;
                    ActiveTab(_number);
                }

                if (Key.Down("enter") && Cache.CheckKeyDown("skill"))
                {
                    Find.SendButton(tab, _number);
                }
            }
        }

        void InsertTypeSkill(string typeSkill)
        {
            string typeSkill1 = Msg.Sub(typeSkill);
            var texttype = Instantiate(textDemo, content.transform);
            texttype.name = "text_" + typeSkill;
            texttype.SetActive(true);
            texttype.GetComponent<TextMeshProUGUI>().text = typeSkill1;

            PlayerBase _My = CallUI.GetMy();
            
            // Walks the cached skill definitions of this type and keeps only the ones the player
            // owns, matched by comparing slot 0 of each owned entry with the definition's id.
            foreach (var element in Cache.Skill.FindAll((e) => e["type"].ToString() == typeSkill))
            {
                var skillIndex = _My.My.skill.FindIndex(obb =>
                    (object)obb[0] != null && obb[0].ToObject<string>() == element["id"].ToString());
                // Skills the player does not own get no row.
                if (skillIndex == -1) continue;

                var go = Instantiate(skillDemo, content.transform);
                go.SetActive(true);
                go.name = "skill_" + _count;
                var item = go.GetComponent<ItemInfoView>();
                item.Uid = _My.My.id;
                // The row stores the position in the player's skill list, not the row number, so
                // it can later read level and progress from that entry.
                item.index = skillIndex;
                item.Skill = element;
                item.UpdateAvatar();
                _count++;
            }
        }

        public void CheckUpdate()
        {
            var _my = CallUI.GetMy();
            if (!_my) return;
            // Either a change in the player's skill count or a different player id triggers a full
            // rebuild.
            if (_count != _my.My.skill.Count || _id != _my.My.id)
            {
                _id = _my.My.id;
                ResetSkill();
                InsertTypeSkill("tancong");
                InsertTypeSkill("hotro");
                InsertTypeSkill("bidong");
            }
        }

        void ResetSkill()
        {
            _count = 0;
            var trans = content.transform;
            foreach (Transform t in trans)
            {
                // The two templates are kept by name; everything else, headings included, is
                // removed.
                if (t.name != "text_demo" && t.name != "skill_demo")
                    Destroy(t.gameObject);
            }
        }

        public override void Open()
        {
            _skill = true;
            _number = 3;
            _id = "";
            CheckUpdate();
        }
    }
}
