/*
 * Opens the text input in napthe mode when this entry is clicked.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class NapTien : BaseSubmit
    {
        public override void Click()
        {
            CallUI.OpenInput("napthe");
        }
    }
}
