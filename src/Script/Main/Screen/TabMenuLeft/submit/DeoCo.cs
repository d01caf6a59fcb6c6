/*
 * Clicking this left-menu entry applies the deoco setting through CallUI.Setting.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class DeoCo : BaseSubmit
    {
        public override void Click()
        {
            CallUI.Setting("deoco");
        }
    }
}
