/*
 * Lightning skill placed 2 above the dau position, at the ao x. Three rounds of frames a13, a12
 * and a11, each about 0.4 seconds, spawn a bongset that Q flies at speed 15 to the skill's
 * position and then finishes. After 0.3 seconds more, a tiaset aimed at the target is placed 2
 * below the skill's position, then the skill finishes and applies MauBan.
 */
using Script.Main;
using Script.Main.SkillScript;
using DG.Tweening;
using Script.Main.MapGame;
using Script.Main.Player;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.nami
{
    public class nami_3 : SkillBase
    {
        protected override void Run()
        {
            start();
        }

        async void Q(SkillBase tk)
        {
            // The destination is read when Q starts, so it is wherever the skill is at that
            // moment.
            Vector2 vec = ChuyenDoiPosSangVector2(LayViTriKiNang());
            await Move.AwaitPositionBySpeed(tk.gameObject, vec, 15);
            tk.Finish();
        }

        protected override void NhanData(string tj)
        {
        }

        async void start()
        {
            Pos aoT = LayViTriTrangBi("ao", false);
            Pos ao2T = LayViTriTrangBi("dau", true);
            ao2T.y += 2;
            ao2T.x = aoT.x;
            CapNhatViTriKiNangTheoTrangBi(ao2T);

            CamDiChuyen();
            PlaySound("namihet", LayViTriNhanVat());

            for (int i = 0; i < 3; i++)
            {
                A("a13");
                await Sleep(.15f);
                A("a12");
                await Sleep(.15f);
                A("a11");

                PlaySound("gay", LayViTriNhanVat());
                Q(AddSkill("bongset", "bongset"));
                await Sleep(.1f);
            }

            PlaySound("xet", ChuyenDoiPosSangVector2(LayViTriKiNang()));

            await Sleep(.3f);
            SkillBase tk = AddSkill("tiaset", "tiaset", null, ToID());
            Pos voV = LayViTriKiNang();
            voV.y -= 2; //chinh
            tk.CapNhatViTriKiNangTheoTrangBi(voV);

            PlaySound("sam", ChuyenDoiPosSangVector2(LayViTriKiNang()));
            Finish();
            MauBan(0, ToID());

            A("dungyen");
            DuocDiChuyen();
        }
    }
}
