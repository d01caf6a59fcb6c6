/*
 * Slash skill set 1 unit out from the caller's ao position, flipped and to the right when the
 * caller is on the right. It plays a2 then a3, spawns a slash and a blood effect, holds 0.23
 * seconds, then finishes and calls DuocDiChuyen.
 */
using System;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.kiemkhach
{
    public class skill1 : SkillBase
    {
        protected override void Run()
        {
            Pos p = PosFrom("ao");
            SetY(p.y);

            if (FromRight())
            {
                FlipX();
                SetX(p.x + 1);
            }
            else
            {
                SetX(p.x - 1);
            }

            CamDiChuyen();
            Int();
        }

        async void Int()
        {
            Action("a2");
            await Sleep(.1f);
            Action("a3");
            PlaySound("tiengchem", LayViTri(false));
            AddSkill("chem", "kk1", ToID(), null);
            AddSkill("mau_ban", "vangmau", ToID(), null);
            State.SetFloat("change", 2);
            await Sleep(.23f);
            Finish();
            Action("dungyen");
            DuocDiChuyen();
        }
    }
}
