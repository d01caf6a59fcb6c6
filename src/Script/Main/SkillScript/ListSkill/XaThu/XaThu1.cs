/*
 * Places the shot on the "ao" point from LayViTriTrangBi(true), shifted by LayScaleX. It then
 * plays a13 and a14 with the shot sound and calls Finish and MauBan. After 0.15 s it returns to
 * dungyen.
 */
using System;
using DG.Tweening;
using Script;
using Script.Evtavel;
using Script.Main;
using Script.Main.SkillScript.ListSkill.XaThu;
using UnityEngine;
namespace Script.Main.SkillScript.ListSkill.XaThu
{
    public class XaThu1 : SkillBase
    {
        protected override void Run()
        {
            IntZeroFour();
        }

        private async void IntZeroFour()
        {
            CamDiChuyen();
            Pos _pos = LayViTriTrangBi("ao", true);


            
            
            
            if (NhanVatDangQuayPhai(true))
            {
                LatX();
            }

            // With LayScaleX at 0.8 and an anchor x of 2, the shot sits at x 1.2, raised by 0.25.
            _pos.x -= LayScaleX();
            _pos.y += 0.25f;
            
            
            CapNhatViTriKiNangTheoTrangBi(_pos);

            A("a13");

            await Sleep(0.3f);
            A("a14");
            PlaySound("dan_nhanh",LayViTriNhanVat(false));
            Finish();
            MauBan(0,ToID());
           
            await Sleep(0.15f);
            
            DuocDiChuyen();
            A("dungyen");
        }
    }
}
