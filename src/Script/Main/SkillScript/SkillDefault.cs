/*
 * Calls Token and then Finish at once, so the skill completes inside Run.
 */
using UnityEngine;

namespace Script.Main.SkillScript
{
    public class SkillDefault : SkillBase
    {
        protected override void Run()
        {
            Token();
            Finish();
        }
    }
}
