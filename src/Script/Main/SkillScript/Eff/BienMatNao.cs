/*
 * Effect that, when run, moves itself to the caller's ao equipment position, and passes incoming
 * data to HandleMessage. DeletePlayer ends the skill and removes the caller's player object, found
 * by FromID.
 */
using Script.Main.SkillScript;
using Script.Main.Player;
using UnityEngine;

namespace Script.Main.SkillScript.Eff
{
    public class BienMatNao : SkillBase
    {
        protected override void Run()
        {
            start();
        }

        async void HandleMessage(string tj)
        {
        }

        async void start()
        {
            Pos p = LayViTriTrangBi("ao");
            CapNhatViTriKiNangTheoTrangBi(p);
        }

        public void DeletePlayer()
        {
            // Finish runs before the player is looked up; the player's whole GameObject is
            // destroyed.
            Finish();
            PlayerBase pl = CallUI.GetPlayer(FromID());
            // Skipped when no player is found for FromID.
            if (pl)
            {
                Destroy(pl.gameObject);
            }
        }

        async void Call(SkillBase tk)
        {
        }

        protected override void NhanData(string s)
        {
            HandleMessage(s);
        }
    }
}
