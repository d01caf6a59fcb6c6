/*
 * Skill that starts hidden at the caller's ao position and plays an Action sequence from Evtavel.
 * After 0.1 seconds it moves 1 unit toward the side chosen by comparing LayViTri with
 * LayViTri(false), shows itself and runs frames a9, a10 and a8. It then spawns bum, applies MauBan
 * and finishes.
 */
using DG.Tweening;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.DauBep
{
    public class ReSkill1 : SkillBase
    {
        protected override void Run()
        {
            Pos ao2T = LayViTriTrangBi("ao");
            SetX(ao2T.x);
            SetY(ao2T.y);
            // Evtavel runs until its first await, then Run hides the object, so it stays hidden for
            // the first 0.1 s.
            Evtavel();

            gameObject.SetActive(false);
        }

        async void Evtavel()
        {
            CamDiChuyen();
            Action("a8");
            await Sleep(0.1f);

            Vector2 v1 = LayViTri();
            Vector2 v2 = LayViTri(false);
            float set = 0;
            // When LayViTri() is right of LayViTri(false), the sprite flips and steps 1 to the
            // left; otherwise it steps 1 to the right.
            if (v1.x > v2.x)
            {
                FlipX(true);
                set = -1;
            }
            else set = 1;

            AddX(set);
            gameObject.SetActive(true);

            Action("a9");
            await Sleep(0.1f);
            Action("a10");
            await Sleep(0.1f);
            Action("a8");
            await Sleep(0.1f);
            Action("dungyen");
            Token();
            PlaySound("vut", LayViTriNhanVat());
            AddSkill("bum", "db", ToID(), FromID());
            MauBan(0, ToID());
            Finish();
            DuocDiChuyen();
        }
    }
}
