/*
 * Turns skill descriptions into live skill instances. Play reuses an instance registered in
 * SkillCaching under the same id; otherwise it loads the prefab through LoadSkill, instantiates
 * and registers it, then calls Constructor. In the editor, LoadSkill searches Resources "Bundles".
 * Elsewhere it reads asset bundles from Cache, caches prefabs by "path/name" and calls
 * Evtavel.GetBundleFromServer once per missing path. Add, AddMove, AddMovePlayer and Listen only
 * build the JObject that Play reads.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;

public class SkillCollider : MonoBehaviour
{
    /// <summary>
    /// Prefabs keyed "path/name"; for example, AddMovePlayer's skill is keyed "eff/movesrka". This
    /// class only adds entries and never removes them.
    /// </summary>
    private static Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>();
    /// <summary>
    /// Paths already passed to Evtavel; since nothing removes them, each missing bundle is
    /// requested at most once.
    /// </summary>
    private static List<string> _loading = new List<string>();

    private static GameObject FindInResources(string namepth)
    {
        // Every call loads all GameObjects under Resources "Bundles" and returns the first whose
        // name matches exactly, else null.
        GameObject[] resources = Resources.LoadAll<GameObject>("Bundles");
        foreach (GameObject Res in resources)
        {
            if (Res.name == namepth)
            {
                return Res;
            }
        }

        return null;
    }
    public static GameObject LoadSkill(string name, string path)
    {
        var UUID = path + "/" + name;
        // Editor lookups skip _cache and bundles and ignore path.
        if (Application.isEditor)
        {
            var res = FindInResources(name);
            if (!res) return null;
            return res;
        }

        if (_cache.ContainsKey(UUID))
        {
            return _cache[UUID];
        }

        var bundle = Cache.GetBundle(path);
        if (!bundle)
        {
          if (!_loading.Contains(path))
          {
            _loading.Add(path);
            Evtavel.GetBundleFromServer(path);
          }
            Debug.Log("Không tìm thấy bundle: " + path);
            return null;
        }

        var skill = bundle.LoadAsset<GameObject>(name);
        if (skill)
        {
            // Unload(false) releases the bundle but keeps already loaded assets, so the cached
            // prefab stays usable.
            bundle.Unload(false);
            _cache.Add(UUID, skill);
            return skill;
        }

        return null;
    }

  public static SkillParent Play(JObject t, bool run = true)
  {
    // Nếu kĩ năng đang tồn neej
    string IdSkill = t["id"].ToObject<string>();
    // Reuse returns the existing instance without calling Constructor, so the other fields of t
    // are ignored; t must contain "id".
    if (SkillCaching.ExistId(IdSkill))
    {
      return SkillCaching.GetSkill(IdSkill);
    }
        if (t["script"] == null) return null;
        string name = Cover.String(t["script"]);
        // The bundle defaults to the script name.
        string path = name;
        if (t["bundle"] != null)
        {
            path = Cover.String(t["bundle"]);
        }

        GameObject skill = LoadSkill(name, path);
        if (skill == null) return null;
        skill = GameObject.Instantiate(skill);
        skill.transform.SetParent(CacheGameObject.LopChuaKiNang.transform);
        // Naming the object with the id keeps its name equal to its SkillCaching key.
        skill.name = t["id"].ToObject<string>();
        skill.transform.position = new Vector3(0f, 0f, 1f);
        SkillParent parent = skill.GetComponent<SkillParent>();
    SkillCaching.AddSkillToDictionary(skill.name,parent);
        parent.Constructor(t, run);
    return parent;
    }

    public static void Add(string from, string nameScript, string nameBundle = null, string nameId = null, string level = null)
    {
    // An active instance with this id blocks the add; an inactive one is deleted and then rebuilt.
    if (nameId != null && SkillCaching.ExistId(nameId))
    {
      SkillParent skillParent = SkillCaching.GetSkill(nameId);
      if (skillParent.gameObject.activeSelf)
      {
        return;
      }
      else
      {
        SkillCaching.DeleteNow(nameId);
        Debug.Log("Xóa luôn");
      }

    }
        if (nameBundle == null) nameBundle = nameScript;
        JObject completeSkill = new JObject();
        completeSkill["script"] = nameScript;
        completeSkill["bundle"] = nameBundle;

        if (level != null)
        {
            completeSkill["level"] = level;
        }

        // A random 15-character id is used unless nameId was given.
        string id = Function.RandomString(15);
        if (nameId != null)
        {
            id = nameId;
        }

        completeSkill["id"] = id;
        completeSkill["from"] = from;
        Play(completeSkill);
    }

    public static void AddMove(string uid, string nameScrip, string bundles, float x, float y)
    {

        if (bundles == null) bundles = nameScrip;
        JObject completeSkill = new JObject();
        completeSkill["script"] = nameScrip;
        completeSkill["bundle"] = bundles;

        string _id = Function.RandomString(15);

        completeSkill["id"] = _id;
        completeSkill["from"] = uid;
        completeSkill["x"] = x;
        completeSkill["y"] = y;
        Play(completeSkill);
    }

    public static void AddMovePlayer(string uid, float x, float y, float xnew, float ynew)
    {
        JObject completeSkill = new JObject();
        completeSkill["script"] = "movesrka";
        completeSkill["bundle"] = "eff";

        string _id = Function.RandomString(15);

        completeSkill["id"] = _id;
        completeSkill["from"] = uid;
        completeSkill["x"] = x;
        completeSkill["y"] = y;
        completeSkill["xnew"] = xnew;
        completeSkill["ynew"] = ynew;
        Play(completeSkill);
    }
    public static void Listen(JArray t)
    {
        byte move = 0;
        // t holds [from, level, skill index, direction flag, keyCode]; a flag of 1 means "right",
        // and any other value means "left".
        if (t[3].ToObject<byte>() == byte.Parse("1"))
        {
            move = 1;
        }
        JObject res = new JObject();
        // từ id
        res["from"] = t[0].ToObject<string>();
        sbyte bac = t[1].ToObject<sbyte>();
        res["level"] = bac;
        string moveStr = "left";
        if (move == 1) moveStr = "right";
        //  Chuyển hướng
        int index = Cover.Int(t[2], 0);
        // An index at or beyond Cache.Skill.Count drops the message without playing anything.
        if (Cache.Skill.Count <= index)
        {
            return;
        }

        JObject skillData = Cache.Skill[index];

        res["script"] = Cover.String(skillData["script"]);
        if (skillData["bundle"] != null)
        {
            res["bundle"] = Cover.String(skillData["bundle"]);
        }

        if (skillData["skin"] != null)
        {
            List<JArray> allCache = skillData["skin"].ToObject<List<JArray>>();
            if (allCache.Count >= 1)
            {
                // Levels 0 to 4 give 0, 5 to 9 give 1, 10 to 14 give 2 and 15 to 19 give 3;
                // negative levels and levels of 20 or more keep 0. Example: level 12 gives 2,
                // which is clamped to 1 if only two skins exist.
                sbyte typeSkin = 0;
                if (bac < 5)
                {
                    typeSkin = 0;
                }

                if (bac >= 5 && bac < 10)
                {
                    typeSkin = 1;
                }

                if (bac >= 10 && bac < 15)
                {
                    typeSkin = 2;
                }

                if (bac >= 15 && bac < 20)
                {
                    typeSkin = 3;
                }

                if (typeSkin > allCache.Count - 1)
                {
                    typeSkin = (sbyte)(allCache.Count - 1);
                }

                // Each skin entry is [script, bundle] and overrides the base script and bundle.
                JArray skin = allCache[typeSkin];
                res["script"] = Cover.String(skin[0]);
                res["bundle"] = Cover.String(skin[1]);
            }
        }

        if (skillData["type"] != null)
        {
            res["type"] = Cover.String(skillData["type"]);
        }

        if (skillData["collider"] != null)
        {
            res["collider"] = Cover.String(skillData["collider"]);
        }

        res["move"] = moveStr;
        res["keyCode"] = t[4].ToObject<int>();
        // A new random id per message, so repeated messages each create their own instance unless
        // ids collide.
        res["id"] = Function.RandomString(15);
        Play(res);
    }
}
