/*
 * Footstep effect placed at the bottom of the caller's quan position at 1.5 scale, and flipped
 * when the caller is on the right; Promise fades it over 2 seconds and then finishes.
 */
using DG.Tweening;
using UnityEngine;


namespace Script.Main.SkillScript.Eff
{
    public class BuocChanDiChuyen : SkillBase
    {
        protected override void Run()
        {
            float scale = 1.5f;
            Pos p = LayViTriTrangBi("quan");
            SetX(p.x);
            // Bottom edge plus 0.1: with y 2 and height 1, y becomes 1.6.
            SetY(p.y - p.height / 2 + .1f);
            SetScale(scale, scale);
            if (FromRight()) FlipX();
        }

        async void Promise()
        {
            await Move.AwaitFade(gameObject, 0, 2);
            Finish();
        }
    }
}
