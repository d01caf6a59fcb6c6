/*
 * Effect that places itself at the caller's ao position.
 */
using UnityEngine;


namespace Script.Main.SkillScript.defaultSkill
{
    public class DefaultAo : SkillBase
    {
        protected override void Run()
        {
            Pos p = PosFrom("ao");
            SetY(p.y);
            SetX(p.x);
        }
    }
}
