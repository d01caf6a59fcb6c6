/*
 * Three-projectile skill. start plays a1 for 0.5 seconds, places itself left of the caller's ao
 * position by the scale, then launches three phiday skills 0.1 seconds apart. Each projectile goes
 * to Call, which is not awaited and runs on its own. Call flies the projectile at speed 15 to the
 * ao position from LayViTriTrangBiVector2 with false, then spawns bum, applies MauBan, plays vut,
 * calls Token and finishes the projectile.
 */
using Script.Main.MapGame;
using Script.Main.SkillScript;
using Script.Main.Player;
using UnityEngine;
using DG.Tweening;

namespace Script.Main.SkillScript.ListSkill.DauBep
{
    public class Skill3DB : SkillBase
    {
        protected override void Run()
        {
            start();
        }

        async void Call(SkillBase tk, string msg)
        {
            if (NhanVatDangQuayPhai()) tk.LatX();

            Vector2 v1 = LayViTriTrangBiVector2("ao", false);
            await Move.AwaitPositionBySpeed(tk.gameObject, v1, 15);
            AddSkill("bum", "db", ToID(), FromID());
            MauBan(0, ToID());
            PlaySound("vut", LayViTriNhanVat(false));
            Token();
            tk.Finish();
        }
        protected override void NhanData(string moi)
        {
            // Only the message "1" triggers a Token; other messages are ignored.
            if (moi == "1") Token();
        }
        async void start()
        {
            CamDiChuyen();
            A("a1");
            PlaySound("hetsanji", LayViTriNhanVat());
            await Delay(.5f);

            Pos p = LayViTriTrangBi("ao");
            Vector2 c = LayKichThuocKiNang();
            if (!NhanVatDangQuayTrai())
            {
                LatX();
            }

            p.x -= LayScaleX();
            CapNhatViTriKiNangTheoTrangBi(p);

            State.SetBool("run", true);
            A("a8");
            Call(AddSkill("phiday","phiday", FromID(), ToID()), "1");
            await Delay(.1f);
            A("a9");
            Call(AddSkill("phiday","phiday", FromID(), ToID()), "2");
            await Delay(.1f);

            A("a10");
            Call(AddSkill("phiday","phiday", FromID(), ToID()), "3");
            State.SetBool("run", false);

            await Delay(.1f);
            A("a8");
            await Delay(.1f);

            A("dungyen");
            Finish();
            DuocDiChuyen();
        }
    }
}
