/*
 * The shot flies at speed 15 to the "ao" point LayViTriTrangBi gives for false, calls Token and
 * spawns xtbum there. It then climbs three units, calls Finish and spawns phaohoaxt at its final
 * position. Messages from children are ignored.
 */
using System;
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.XaThu
{
    public class XaThu3 : SkillBase
    {
        protected override void Run()
        {
            IntZeroFour();
        }

        private async void HandleMessageFromChildSendToParent(string t)
        {
        }

        private async void DanBan()
        {
            Pos endPos = LayViTriTrangBi("ao", false); //Lấy vị trí hiện tại - vị trí gốc
            await Move.AwaitPositionBySpeed(gameObject, ChuyenDoiPosSangVector2(endPos), 15, Ease.Linear);
            Token();
            SkillBase _xthuBum = AddSkill("xtbum", "xtbum", FromID(), FromID());
            Pos endPos2 = LayViTriTrangBi("ao", false); //Lấy vị trí hiện tại - vị trí gốc
            _xthuBum.CapNhatViTriKiNangTheoTrangBi(endPos2);
            // The climb starts from the arrival point and ends 3 units above it, using the first
            // point read rather than the re-read one.
            endPos.y += 3;
            await Move.AwaitPositionBySpeed(gameObject, ChuyenDoiPosSangVector2(endPos), 15, Ease.Linear);
            Finish();
            // LayViTriKiNang is read after the climb, so phaohoaxt appears at its top.
            AddSkill("phaohoaxt", "phaohoaxt", FromID(), FromID()).CapNhatViTriKiNangTheoVector2(
                ChuyenDoiPosSangVector2(LayViTriKiNang()));
        }

        private async void IntZeroFour()
        {
            CamDiChuyen();
            Pos _pos = LayViTriTrangBi("ao", true);
            // Adds 1.2 to x when NhanVatDangQuayPhai(true) holds and subtracts it otherwise, and
            // adds 0.2 to y.
            _pos.x -= 1.2f * (NhanVatDangQuayPhai(true) ? -1 : 1);
            _pos.y += 0.2f;

            CapNhatViTriKiNangTheoTrangBi(_pos);
            Hide();
            A("a1");
            await Sleep(0.2f);
            A("a13");
            Show();
            PlaySound("dan", LayViTriNhanVat(true));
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
