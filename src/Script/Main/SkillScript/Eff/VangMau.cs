/*
 * Effect that moves itself onto the caller's x and y, with z fixed at 100.
 */
using Script.Main.SkillScript;
using UnityEngine;

namespace Script.Main.SkillScript.Eff
{
    public class VangMau : SkillBase
    {
        protected override void Run()
        {
            Vector3 p1 = From.gameObject.transform.position;
            Vector3 p2 = gameObject.transform.position;
            p2.x = p1.x;
            p2.y = p1.y;
            p2.z = 100;
            gameObject.transform.position = p2;
        }

        public void testShow()
        {
        }
    }
}
