/*
 * Spawns three bongbong skills, one every 0.45 s. R flies each one at speed 10 to the "ao" point
 * LayViTriTrangBiVector2 gives for false, then sets its run flag and calls Token.
 */
using System;
using DG.Tweening;
using Script.Evtavel;
using Script.Main.SkillScript.ListSkill.XaThu;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.nami
{
    public class Nami2 : SkillBase
    {


        protected override void Run()
        {
            IntZeroFour();
        }

        private async void R(SkillBase t)
        {
            Vector2 _pos = LayViTriTrangBiVector2("ao",false);
            
            await Move.AwaitPositionBySpeed(t.gameObject, _pos, 10);
            t.State.SetBool("run",true);
            Token();
        }
        private async void IntZeroFour()
        {
            CamDiChuyen();
            
            PlaySound("namihet", LayViTriNhanVat(true));
            A("a13");
            byte i = 0;
            while (i < 3)
            {
                await Sleep(.15f);
                A("a12");
                await Sleep(.15f);
                A("a11");
                PlaySound("gay", LayViTriNhanVat(true));
                // R is not awaited, so each Token comes when its bubble lands, which can be after
                // the Finish below.
                R(AddSkill("bongbong", "bongbong", FromID()));
                await Sleep(.15f);
                i++;
            }
            A("dungyen");
            Finish();
            DuocDiChuyen();
        }
    }
}
