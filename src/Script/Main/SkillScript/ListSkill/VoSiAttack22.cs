/*
 * Runs a dash on To. H plays a1, moves From four units away on its own side and then onto To's X.
 * ChayNao then places the effect on From's "ao" point, sets the run flag and adds mau_ban2.
 */
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill
{
    public class VoSiAttack22 : SkillBase
    {
        protected override void Run()
        {
            // The scale is negated when FromRight() is false, so 0.8 becomes -0.8 and the effect
            // is mirrored.
            scaleX = FromRight() ? scaleX : -scaleX;
            AddSkill("vosi_1", "vosi2", add: true);
            SetScale(scaleX, scaleY);
            // H runs synchronously up to its first await, so a1 and the sound start before the
            // CamDiChuyen call below.
            H();
            CamDiChuyen();
        }

        private void ChayNao()
        {
            Pos _pos = PosFrom("ao");
            SetX(_pos.x);
            SetY(_pos.y);
            State.SetBool("run", true);
            PlaySound("dam2", LayViTri());
            AddSkill("mau_ban2", "vangmau", ToID());
        }


        private void DuocRoi()
        {
            Action("dungyen");
            DuocDiChuyen();
        }

        private async void H()
        {
            // Without To the skill finishes at once and none of the dash runs.
            if (!To)
            {
                Finish();
                return;
            }

            Action("a1");
            PlaySound("hetluffy", LayViTri());
            await Delay(0.3f);

            DeleteSkill("vosi_1");
            AddSkill("dctt", "vosi2", add: true);

            // The destination is To's X at this moment. If To moves during the 0.3 s move, the
            // destination does not follow it.
            float to = To.X();
            From.AddX(FromRight() ? -4 : 4);
            Action("a6");
            await Move.AwaitX(From.gameObject, to, 0.3f);
            Action("a7");

            ChayNao();
        }

        private float scaleX = 0.8f;
        private float scaleY = 0.8f;
    }
}
