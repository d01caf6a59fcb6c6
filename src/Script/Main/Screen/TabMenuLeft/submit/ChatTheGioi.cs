/*
 * Opens the text input in chatWorld mode when this left-menu entry is clicked.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class ChatTheGioi : BaseSubmit
    {
        public override void Click()
        {
            CallUI.OpenInput("chatWorld");
        }
    }
}
