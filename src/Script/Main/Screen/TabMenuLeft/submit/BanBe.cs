/*
 * Opens the friends box on its listfriend view when this left-menu entry is clicked.
 */
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class BanBe : BaseSubmit
    {
        public override void Click()
        {
            CallUI.OpenBox("friends", "listfriend", "");
        }
    }
}
