/*
 * Jump effect that snaps to the caller's position at z 100, slides down 0.5 over 0.1 seconds and
 * plays soundjump; testShow fades it out over 0.2 seconds and then finishes the skill.
 */
using DG.Tweening;
using Script.Main.SkillScript;
using UnityEngine;

namespace Script.Main.SkillScript.Eff
{
    public class NhayLenNao : SkillBase
    {
        protected override void Run()
        {
            Vector3 p1 = From.gameObject.transform.position;
            Vector3 p2 = gameObject.transform.position;
            p2.x = p1.x;
            p2.y = p1.y;
            p2.z = 100;
            gameObject.transform.position = p2;

            Animator ani = gameObject.GetComponent<Animator>();
            Move.Y(gameObject, p2.y - 0.5f, .1f);
            PlaySound("soundjump", LayViTri(false));
        }


        public async void testShow()
        {
            await Move.AwaitFade(gameObject, 0, 0.2f);
            Finish();
        }
    }
}
