/*
 * Holds two static stores of skill objects. One is a name-to-SkillParent dictionary used for live
 * lookup. The other is a pool of GameObjects with expiry times, which UpdateLoop destroys once
 * they fall due. Add schedules an object for destruction (60 by default), StopDelete cancels a
 * scheduled entry by name, and DeleteAllFromCache hides every cached skill and then either
 * destroys it at once or schedules it with 5. UpdateLoop must be called by its owner every frame,
 * and it scans the pool at most every half second.
 */
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using System.Collections.Generic;
using UnityEngine;

public class SkillCaching : MonoBehaviour
{
    private static List<CachingSkillClass> _cachingPool = new List<CachingSkillClass>();
    private static Dictionary<string, SkillParent> _cachingSkill = new Dictionary<string, SkillParent>();

    /// <summary>
    /// Accumulates frame time on this instance so the pool scan runs at most every 0.5 s.
    /// </summary>
    private float _time = 0;

    public static bool ExistId(string id)
    {
        return _cachingSkill.ContainsKey(id);
    }

    public static bool Has(string nameSkill)
    {
        // A skill that is stored but inactive counts as absent.
        if (_cachingSkill.ContainsKey(nameSkill) && _cachingSkill[nameSkill].gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    public static SkillParent GetSkill(string name)
    {
        if (_cachingSkill.ContainsKey(name))
        {
            return _cachingSkill[name];
        }
        return null;
    }

    public static void DeleteAllCachingSkill()
    {
        _cachingSkill.Clear();
    }
    public static void AddSkillToDictionary(string name, SkillParent skill)
    {
        // Removing first lets a new skill replace an old one under the same name instead of
        // throwing on a duplicate key.
        if (_cachingSkill.ContainsKey(name))
        {
            _cachingSkill.Remove(name);
        }
        _cachingSkill.Add(name, skill);
    }
    public static void DeleteAllCaching()
    {
        _cachingPool.Clear();
    }

    public static void Add(GameObject skill, int timeSet = 60)
    {
        // The expiry is Function.GetTimeLocal() plus timeSet × 1000, and UpdateLoop compares it
        // against the same clock.
        CachingSkillClass a = new CachingSkillClass()
        {
            Time = Function.GetTimeLocal() + timeSet * 1000,
            Data = skill,
            Name = skill.name
        };
        _cachingPool.Add(a);
    }

    public static void DeleteAllFromCache()
    {
        // Keys are collected and removed after the loop, because changing a Dictionary while
        // enumerating it throws InvalidOperationException.
        List<string> deletes = new List<string>();
        List<string> deletes2 = new List<string>();

        foreach (var x in _cachingSkill)
        {
            var k = x.Key;
            var node = x.Value;
            // Null or destroyed entries are only dropped from the dictionary.
            if (node == null)
            {
                deletes.Add(k);
                continue;
            }

            GameObject item = node.gameObject;
            if (item)
            {
                // When GetRealTime is true, the skill is destroyed at once through DeleteNow.
                // Otherwise it is hidden and pooled with a 5 expiry, and it stays in the
                // dictionary until UpdateLoop removes it by name.
                if (node.GetRealTime())
                {
                    item.SetActive(false);
                    deletes2.Add(k);
                }
                else
                {
                    item.SetActive(false);
                    Add(item, 5);
                }
            }
            else
            {
                deletes.Add(k);
            }
        }

        if (deletes.Count >= 1)
        {
            foreach (var x in deletes)
            {
                _cachingSkill.Remove(x);
            }
        }

        if (deletes2.Count >= 1)
        {
            foreach (var x in deletes2)
            {
                DeleteNow(x);
            }
        }
    }

    /// <summary>
    /// Xóa đi skill đó khi ngay lập tức, chỉ sử dụng trong những trường hợp bất khả kháng
    /// </summary>
    /// <param name="t">Tên</param>
    public static void DeleteNow(string t)
    {
        if (_cachingSkill.ContainsKey(t))
        {
            _cachingSkill[t].gameObject.SetActive(false);
            Destroy(_cachingSkill[t].gameObject);
            _cachingSkill.Remove(t);
        }
    }

    public static void StopDelete(string t)
    {
        // Only the first pool entry with this name is removed; any others still expire.
        var itemFind = _cachingPool.Find(item => item.Name == t);

        if (itemFind != null)
        {
            _cachingPool.Remove(itemFind);
        }
    }


    public void UpdateLoop()
    {
        _time += Time.deltaTime;
        if (_time >= 0.5f)
        {
            _time = 0;
            for (int i = 0; i < _cachingPool.Count; i++)
            {
                if (_cachingPool[i].Time < Function.GetTimeLocal())
                {
                    if (_cachingPool[i].Data != null)
                    {
                        var name = _cachingPool[i].Data.name;
                        // The dictionary entry is removed before Destroy so that lookups stop
                        // returning an object about to be destroyed. An entry whose Data is
                        // already null is dropped from the pool without touching the dictionary.
                        if (_cachingSkill.ContainsKey(name))
                        {
                            _cachingSkill.Remove(name);
                        }
                        if (_cachingPool[i].Data != null)
                        {
                            Destroy(_cachingPool[i].Data);
                        }
                    }
                    _cachingPool.RemoveAt(i);
                    // Stepping back keeps the next element, which shifted into slot i, from being
                    // skipped.
                    i--;
                }
            }
        }
    }
}
