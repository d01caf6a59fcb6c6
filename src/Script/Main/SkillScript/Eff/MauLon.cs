/*
 * Places a blood effect at the caller's ao position, then shifts and flips it according to the
 * clone name in Element and the caller's side.
 */
using Script.Main.SkillScript;
using UnityEngine;

namespace Script.Main.SkillScript.Eff
{
    public class MauLon : SkillBase
    {
        protected override void Run()
        {
            Pos p = PosFrom("ao");
            SetY(p.y);
            SetX(p.x);
            string clone = Cover.String(Element["clone"]);


            float x = 0;
            bool flip = false;
            // For mau_chem2 from a caller on the right, x is -0.4 and the sprite flips; from the
            // left, x is 0.4 with no flip.
            if (clone == "mau_chem2")
            {
                x = 0.4f * (FromRight() ? -1 : 1);
                flip = FromRight() ? true : false;
            }

            if ((clone == "mau_chem") && (!FromRight()))
            {
                flip = true;
            }

            // For mau_ban2 from a caller on the left, x is 0.2 and the sprite flips; from the
            // right, x is -0.2 with no flip.
            if (clone == "mau_ban2")
            {
                flip = FromRight() ? false : true;
                x = 0.2f * (!FromRight() ? 1 : -1);
            }

            AddX(x);

            if (flip) FlipX();
        }
    }
}
