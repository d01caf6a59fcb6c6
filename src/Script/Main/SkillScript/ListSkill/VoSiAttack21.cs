/*
 * Run does nothing. Every frame, Update snaps the effect to From's "ao" point, using worldX rather
 * than x for the horizontal position.
 */
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill
{
    public class VoSiAttack21 : SkillBase
    {
        protected override void Run()
        {
        }

        private void Update()
        {
            var pos = PosFrom("ao");
            SetX(pos.worldX);
            SetY(pos.y);
        }
    }
}
