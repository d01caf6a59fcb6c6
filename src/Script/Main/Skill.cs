global using Skill = Script.Main.Skill;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main
{
    /// <summary>
    /// Plays the SkillBase effects (text popups, jump and teleport marks) on players, reusing finished
    /// copies from the SkillCaching pool, and sends the skill of a hotbar slot to the server.
    /// </summary>
    public static class Skill
    {
        // cac ban sao da tao, theo "bundle/ten"; ban da Finish thi an di va cho trong SkillCaching
        private static Dictionary<string, List<SkillBase>> _listSkill = new Dictionary<string, List<SkillBase>>();

        // chong gui lien tuc truoc khi server tra ve thoi gian hoi chieu moi
        private static long _timeUse = 0;

        // dung chung bundle va cache voi SkillCollider
        public static GameObject LoadSkill(string name, string path)
        {
            return SkillCollider.LoadSkill(name, path);
        }

        // type la ten hieu ung, bundle mac dinh theo type; ca goi tin thanh Element cua hieu ung
        public static void SetSkill(JObject t)
        {
            var type = Cover.String(t["type"]);
            if (type.Length < 1)
            {
                return;
            }

            var bundle = t["bundle"] != null ? Cover.String(t["bundle"]) : type;
            var to = t["to"] != null ? Cover.String(t["to"]) : null;
            AddOnly(type, bundle, Cover.String(t["from"]), to, t);
        }

        public static void AddOnly(string nameScript, string nameBundle, string from, string to = null,
            JObject data = null)
        {
            if (nameBundle == null)
            {
                nameBundle = nameScript;
            }

            // hieu ung doc From va To trong Run, nen khong co nguoi choi thi bo qua
            if (!CallUI.GetMy(from))
            {
                return;
            }

            if (to != null && to.Length >= 1 && !CallUI.GetMy(to))
            {
                return;
            }

            if (data == null)
            {
                data = new JObject();
            }

            data["from"] = from;
            if (to != null && to.Length >= 1)
            {
                data["to"] = to;
            }

            if (data["id"] == null)
            {
                data["id"] = Function.RandomString(15);
            }

            var skill = GetSkill(nameScript, nameBundle);
            if (!skill)
            {
                return;
            }

            // Play chi tim nguoi choi theo id khi From va To con trong
            skill.ResetFromPolingSKill();
            skill.Play(data);
        }

        // lay ban sao dang an trong pool, neu khong co thi tao moi trong lop ki nang
        private static SkillBase GetSkill(string nameScript, string nameBundle)
        {
            var key = nameBundle + "/" + nameScript;
            if (!_listSkill.ContainsKey(key))
            {
                _listSkill.Add(key, new List<SkillBase>());
            }

            var list = _listSkill[key];
            list.RemoveAll(x => !x);
            foreach (var s in list)
            {
                if (!s.gameObject.activeSelf)
                {
                    // lay lai tu pool, khong cho SkillCaching xoa nua
                    SkillCaching.StopDelete(s.gameObject.name);
                    return s;
                }
            }

            var prefab = LoadSkill(nameScript, nameBundle);
            if (!prefab)
            {
                return null;
            }

            var newOb = GameObject.Instantiate(prefab);
            var skill = newOb.GetComponent<SkillBase>();
            if (!skill)
            {
                GameObject.Destroy(newOb);
                return null;
            }

            if (CacheGameObject.LopChuaKiNang)
            {
                newOb.transform.SetParent(CacheGameObject.LopChuaKiNang.transform);
            }

            // SkillCaching giu ban sao theo ten, nen ten phai khac nhau
            newOb.name = Function.RandomString(15);
            newOb.transform.position = new Vector3(0, 0, 1);
            list.Add(skill);
            return skill;
        }

        // i la o phim tat trong oskill; gui "-4" [2, [id, huong, muc tieu]], server tra ve "ms_i_r" va "-15"
        public static void UseSkill(sbyte i)
        {
            if (!Check.BeAttacked())
            {
                return;
            }

            var my = Cache.My.My;
            if (Cover.Long(my.info.chiso["hp"]) <= 0)
            {
                return;
            }

            if (my.oskill == null || i < 0 || i > my.oskill.Count - 1)
            {
                return;
            }

            var slot = my.oskill[i];
            if (slot == null || slot.Count < 2 || Cover.String(slot[1]) != "skill")
            {
                return;
            }

            var id = Cover.String(slot[0]);
            var skillUser = my.skill.Find(x => Cover.String(x[0]) == id);
            if (skillUser == null)
            {
                return;
            }

            // skillUser[2] la thoi gian het hoi chieu
            if (Cover.Long(skillUser[2]) > Function.DateNow())
            {
                return;
            }

            var skillServer = Cache.GetSkill(id);
            if (skillServer == null)
            {
                return;
            }

            if (!AllowUse(skillServer, Cover.Int(skillUser[1])))
            {
                return;
            }

            var now = Function.GetTimeLocal();
            if (now < _timeUse)
            {
                return;
            }

            _timeUse = now + 300;
            Socket.Send("-4", new JArray
            {
                2,
                new JArray
                {
                    id,
                    my.action.move,
                    Cache.ClickId ?? ""
                }
            });
        }

        // cung dieu kien voi PlayModeAutoForPlayer
        private static bool AllowUse(JObject skillServer, int level)
        {
            var type = Cover.String(skillServer["type"]);
            if (type == "bidong")
            {
                return false;
            }

            if (type == "tancong" && Cache.IndexMap != -1)
            {
                var sea = skillServer["sea"] != null && Cover.Bool(skillServer["sea"]);
                if (Cache.Map[Cache.IndexMap].sea != sea)
                {
                    return false;
                }
            }

            var chiso = Cache.My.My.info.chiso;
            var mp = Cover.Int(skillServer["mp"]) + Cover.Int(skillServer["mp"]) * level / 100;
            if (Cover.Byte(skillServer["typeMp"]) == 1)
            {
                mp = (int)(chiso["mpmax"] * mp / 100f);
            }

            if (mp > chiso["mp"])
            {
                return false;
            }

            // a zoan skill is not used again while in zoan form; its icon shows it blocked
            if (skillServer["zoan"] != null && Cover.Bool(skillServer["zoan"]) && Cache.My.Zoan)
            {
                return false;
            }

            if (skillServer["zoanUse"] != null)
            {
                var zoanUse = skillServer["zoanUse"].ToObject<JArray>();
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
                    return false;
                }
            }

            return true;
        }
    }
}
