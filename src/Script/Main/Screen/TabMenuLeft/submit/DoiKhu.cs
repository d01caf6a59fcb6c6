/*
 * Requests a zone change for the player. If the current map is marked as blocked, it shows the
 * doikhu_block notice instead.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Screen.TabMenuLeft;
using Script.Evtavel.JSON;
using Script.Main.Player;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class DoiKhu : BaseSubmit
    {
        public override void Click()
        {
            // The current map is looked up by id in Cache.Map. A map that isn't found does not
            // block the change.
            MapClass map = Cache.Map.Find((e) =>
            {
                return e.id == Cache.My.My.pos.map;
            });
            if (map != null && map.block == true)
            {
                CallUI.Notice(Msg.Sub("doikhu_block"), true);
                return;
            }
            MyAction.SendChangeZone();
        }
    }
}
