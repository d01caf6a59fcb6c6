/*
 * Places the effect on the "ao" point from LayViTriTrangBi(true) and plays a1. Finish comes after
 * 0.5 s, then dungyen and DuocDiChuyen follow 0.3 s later. Messages are ignored.
 */
using UnityEngine;

namespace Script.Main.SkillScript
{
    public class ZoanBienHinh : SkillBase
    {
        protected override void Run()
        {
            IntZeroFour();
        }

        private async void HandleMessageFromChildSendToParent(string t)
        {
        }

        private async void IntZeroFour()
        {
            Pos _pos = LayViTriTrangBi("ao",true);


            CapNhatViTriKiNangTheoTrangBi(_pos);
            CamDiChuyen();
            Action("a1");
            await Sleep(0.5f);
            // Finish comes before the last 0.3 s wait, so the a1 action continues past it.
            Finish();
            await Sleep(0.3f);
            Action("dungyen");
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
