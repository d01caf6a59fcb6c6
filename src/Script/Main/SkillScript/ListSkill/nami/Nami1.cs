/*
 * Plays a13, a12 and a11 0.15 s apart, then places the effect near the "lung" point and sets its
 * run flag. It runs Token and MauBan twice, 0.25 s apart, and finishes after about 0.8 s in all.
 */
using System;
using DG.Tweening;
using Script.Evtavel;
using Script.Main.SkillScript.ListSkill.XaThu;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.nami
{
    public class Nami1 : SkillBase
    {
        protected override void Run()
        {
            IntZeroFour();
        }


        private async void IntZeroFour()
        {
            CamDiChuyen();
            PlaySound("namihet", LayViTriNhanVat(true));
            A("a13");

            await Sleep(0.15f);
            A("a12");

            await Sleep(0.15f);
            A("a11");
            Pos _pos = LayViTriTrangBi("lung", true);
            _pos.y += 0.5f;
            _pos.x -= 0.3f;
            
            // The net x offset is -0.3 when NhanVatDangQuayPhai(true) is false and +1.5 when it
            // holds. From an anchor x of 2 that gives 1.7 or 3.5.
            if (NhanVatDangQuayPhai(true))
            {
                _pos.x += 0.3f;
                _pos.x += 1.5f;
            }
            
            CapNhatViTriKiNangTheoTrangBi(_pos);
            State.SetBool("run", true);

            PlaySound("gay", LayViTriNhanVat(true));
            Token();
            MauBan(0,ToID());
            await Sleep(0.25f);
            Token();
            MauBan(0,ToID());
            await Sleep(0.25f);
            A("dungyen");
            Finish();

            DuocDiChuyen();
        }
    }
}
