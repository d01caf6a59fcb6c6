/*
 * Aerial skill. After a 0.5 second a1 wind-up, the caller is lifted 2 units, moved to 2 units from
 * the target on its own side and tilted 45 degrees, and the skill is placed 2.3 units out from its
 * quan position. Three frames follow with a Token on each and MauBan on the first and last; then
 * the tilt is reset and RoiTuDo runs before release.
 */
using Script.Main.MapGame;
using Script.Main.SkillScript;
using Script.Main.Player;
using UnityEngine;
using DG.Tweening;

namespace Script.Main.SkillScript.ListSkill.DauBep
{
    public class eDauBep : SkillBase
    {
        protected override void Run()
        {
            RunAsync();
        }

        protected async void RunAsync()
        {
            CamDiChuyen();
            A("a1");
            PlaySound("hetsanji", LayViTriNhanVat());
            await Delay(.5f);
            SkillBase tk = AddSkill("t3", "db", FromID(), ToID());

            QuayGocNhanVat(0f);
            Vector2 v1 = LayViTriNhanVat();
            Vector2 v2 = LayViTriNhanVat(false);
            // With the caller at x 0 and the target at x 5, the caller moves to x 3; from x 8 it
            // would move to x 7.
            if (v1.x < v2.x)
            {
                v1.x = v2.x - 2f;
            } else v1.x = v2.x + 2f;
            v1.y += 2;

            CapNhatViTriNhanVatTheoVector3(v1);

            QuayGocNhanVat(45);

            Pos p = LayViTriTrangBi("quan");
            if (NhanVatDangQuayTrai())
            {
                LatX();
                p.x -= 2.3f;
            }
            else
            {
                p.x += 2.3f;
            }

            p.y -= 0.5f;
            CapNhatViTriKiNangTheoTrangBi(p);
            
            
            State.SetBool("run", true);
            A("a8");
            await Delay(.1f);
            A("a9");
            await Delay(.1f);
            PlaySound("vut", LayViTriNhanVat());
            Token();
            
            MauBan(0, ToID());
            A("a10");
            await Delay(.1f);
            A("a9");
            Token();
            PlaySound("vut", LayViTriNhanVat());
            await Delay(.1f);
            A("a8");
            Token();
            PlaySound("vut", LayViTriNhanVat());
            MauBan(0, ToID());

            await Delay(.1f);
            QuayGocNhanVat(0f);
            RoiTuDo();
            DuocDiChuyen();
            Finish();
        }
    }
}
