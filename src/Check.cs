/*
 * Decides whether the local player, or a given player, may move or be attacked. It checks in turn
 * that a session Id exists, that the player object exists, the player's camDiChuyen flag, the
 * "move" key state and the player's active effects. Effects are [skillId, buffIndex] pairs
 * resolved through Cache.GetSkill. A buff entry blocks movement when the first flag in its seventh
 * element is 1, and blocks being attacked when the second flag is 1.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using Script.Evtavel.JSON;

public class Check
{
    /// <summary>
    /// True whenever Cache.CheckKeyDown("move") reports false, which the callers below treat as a
    /// UI being open.
    /// </summary>
    private static bool OpeningUI()
    {
        return !Cache.CheckKeyDown("move");
    }

    public static bool BeEffected(List<JArray> eff)
    {
        if (eff.Count == 0)
        {
            return false;
        }

        foreach (var p in eff)
        {
            string id = p[0].ToObject<string>();
            int index = p[1].ToObject<int>();

            var skill_center = Cache.GetSkill(id);
            if (skill_center != null && skill_center["buff"] != null)
            {
                JArray buff = skill_center["buff"].ToObject<JArray>();

                // Pairs whose index falls outside the skill's buff array, or whose skill has no
                // "buff" key, are skipped rather than failing.
                if (index >= 0 && index < buff.Count)
                {
                    JArray onExcute = buff[index].ToObject<JArray>();
                    // Example: buff[index] = [a,b,c,d,e,f,[1,0]] makes this true, while [0,1] at
                    // position 6 is caught only by BeEffectAttacked; entries with six or fewer
                    // elements never match.
                    if (onExcute.Count > 6 && onExcute[6].ToObject<JArray>()[0].ToObject<byte>() == 1)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static bool BeEffectAttacked(List<JArray> eff)
    {
        if (eff.Count == 0)
        {
            return false;
        }

        foreach (var p in eff)
        {
            string id = p[0].ToObject<string>();
            int index = p[1].ToObject<int>();

            var skillCenter = Cache.GetSkill(id);
            if (skillCenter != null && skillCenter["buff"] != null)
            {
                JArray buff = skillCenter["buff"].ToObject<JArray>();

                if (index >= 0 && index < buff.Count)
                {
                    JArray onExcute = buff[index].ToObject<JArray>();
                    // The same lookup as BeEffected, except that it reads the second flag of
                    // element 6.
                    if (onExcute.Count > 6 && onExcute[6].ToObject<JArray>()[1].ToObject<byte>() == 1)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the local player Cache.My against its own effects; passing check = false skips the
    /// "move" key test.
    /// </summary>
    public static bool BeAttacked(bool check = true)
    {
        if (Cache.Id == null)
        {
            return false;
        }

        if (!Cache.My)
        {
            return false;
        }

        if (Cache.My.camDiChuyen)
        {
            return false;
        }

        if (check)
        {
            if (OpeningUI())
            {
                return false;
            }
        }

        if (BeEffectAttacked(Cache.My.My.eff))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Tests the given player t and its effects, but still requires the local session Id to be set.
    /// </summary>
    public static bool BeMoved(PlayerBase t, bool check = true)
    {
        if (Cache.Id == null)
        {
            return false;
        }

        if (!t)
        {
            return false;
        }

        if (t.camDiChuyen)
        {
            return false;
        }

        if (check)
        {
            if (OpeningUI())
            {
                return false;
            }
        }

        if (BeEffected(t.My.eff))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the local player's flags and the session Id with an effects list supplied by the
    /// caller.
    /// </summary>
    public static bool BeMoved(List<JArray> eff, bool check = true)
    {
        if (Cache.Id == null)
        {
            return false;
        }

        if (!Cache.My)
        {
            return false;
        }

        if (Cache.My.camDiChuyen)
        {
            return false;
        }

        if (check)
        {
            if (OpeningUI())
            {
                return false;
            }
        }

        if (BeEffected(eff))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Skips the session Id and "move" key checks; my must not be null.
    /// </summary>
    public static bool BeMoved(PlayerBase my)
    {
        if (my.camDiChuyen) {
            return false;
        }

        if (BeEffected(my.My.eff))
        {
            return false;
        }

        return true;
    }

}
