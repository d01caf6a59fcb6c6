/*
 * Places the effect on From's "ao" point and hides it, then plays From's action sequence.
 * Meanwhile Ht shows the effect, slides it forward, adds the mau_ban skill and finishes.
 */
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;
using UnityEngine.Serialization;

namespace Script.Main.SkillScript.ListSkill
{
    public class VoSiAttack1 : SkillBase
    {
        protected override void Run()
        {
            Pos _pos = PosFrom("ao");
            SetY(_pos.y);
            SetX(_pos.x);
            PlaySound("hetluffy", LayViTri());
            Hide();
            ChayCtrinh();
        }

        private async void Ht()
        {
            Show();
            FlipX(FromRight() == false);
            var scale = GetSize();
            // The target X is GetSize().x plus 0.5 toward the FromRight side. With a size x of 1.2
            // that gives 1.7 when FromRight() is true and 0.7 otherwise.
            await Move.AwaitX(gameObject, scale.x + 0.5f * (FromRight() ? 1 : -1), 0.5f);
            PlaySound("dam1", LayViTri(false));
            AddSkill("mau_ban", "vangmau", ToID());
            State.StopPlayback();
            Finish();
        }

        public async void ChayCtrinh()
        {
            CamDiChuyen();
            Action("a13");

            await Delay(0.3f);
            Action("a11");
            // Ht is not awaited. Its 0.5 s move overlaps the 0.2 s wait below, so DuocDiChuyen
            // runs before Ht calls Finish.
            Ht();
            await Delay(0.2f);
            Action("dungyen");

            DuocDiChuyen();
        }
    }
}
