/*
 * Shows the co_use notice with a callback that calls MyAction.Pk with argument 9.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Screen.TabMenuLeft;
using Script.Main.Player;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class DoSat : BaseSubmit
    {
        public override void Click()
        {
            CallUI.Notice(Msg.Sub("co_use"), () =>
                {
                    MyAction.Pk(9);
                });
        }
    }
}
