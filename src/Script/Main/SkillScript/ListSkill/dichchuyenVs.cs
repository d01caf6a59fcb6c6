/*
 * Runs only the base SkillBase.Run and adds nothing of its own.
 */
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill
{
    public class dichchuyenVs: SkillBase
    {
        protected override void Run()
        {
            base.Run();
        }
    }
}
