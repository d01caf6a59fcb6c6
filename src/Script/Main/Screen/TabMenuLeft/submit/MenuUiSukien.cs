/*
 * Clicking this entry opens the event menu through EventMainControllers.Static.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class MenuUiSukien : BaseSubmit
    {
        public override void Click()
        {
            EventMainControllers.Static.OpenMenu();
        }
    }
}
