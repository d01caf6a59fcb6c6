/*
 * The shot flies at speed 7 to the "ao" point LayViTriTrangBi gives for false, then hides and
 * spawns an xathu2a123 child there. Messages arriving through NhanData run MauBan and Token, and
 * "done" also calls Finish.
 */
using System;
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.XaThu
{
    public class XaThu2 : SkillBase
    {
        protected override void Run()
        {
            IntZeroFour();
        }

        private async void HandleMessageFromChildSendToParent(string t)
        {
            if (t == "done")
            {
                Finish();
            }

            // Every message, "done" included, runs MauBan and Token once.
            MauBan(0, ToID());

            Token();
        }

        private async void DanBan()
        {
            Pos endPos = LayViTriTrangBi("ao", false); //Lấy vị trí hiện tại - vị trí gốc

            await Move.AwaitPositionBySpeed(gameObject, ChuyenDoiPosSangVector2(endPos), 7f);

            Hide();

            var a2 = AddSkill("xathu2a123", "xathu2a123", FromID(), FromID());
            // The point is read again after the flight, so the child is placed at that point's
            // position when the shot lands.
            Pos endPos2 = LayViTriTrangBi("ao", false); //Lấy vị trí hiện tại - vị trí gốc
            a2.CapNhatViTriKiNangTheoTrangBi(endPos2);
        }

        private async void IntZeroFour()
        {
            CamDiChuyen();
            Pos _pos = LayViTriTrangBi("ao", true);
            // The shot is offset 1.2 units against the NhanVatDangQuayPhai side: 1.2 is added to x
            // when it holds and subtracted otherwise.
            _pos.x -= 1.2f * (NhanVatDangQuayPhai(true) ? -1 : 1);
            _pos.y += 0.2f;

            CapNhatViTriKiNangTheoTrangBi(_pos);
            Hide();
            A("a1");
            await Sleep(0.2f);
            A("a13");
            Show();
            PlaySound("dan", LayViTriNhanVat(true));
            // DanBan is not awaited, so a14 and dungyen play while the shot is still flying.
            DanBan();
            await Sleep(0.15f);

            A("a14");
            await Sleep(0.1f);
            A("dungyen");
            DuocDiChuyen();
        }

        private async void Call(SkillBase t)
        {
        }

        protected override void NhanData(string s)
        {
            HandleMessageFromChildSendToParent(s);
        }
    }
}
