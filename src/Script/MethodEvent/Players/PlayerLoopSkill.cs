/*
 * Applies a server-sent skin change to a player. The new assets are loaded first; then the skin is
 * stored and the action, ground position, name, collider and speed are refreshed.
 */
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using System.Collections.Generic;
using UnityEngine;

namespace Script.MethodEvent.Players
{
    public class PlayerLoopSkill
    {
        /// <summary>
        /// Being async void, any exception from the awaited load does not reach the caller.
        /// </summary>
        public async static void UpdateSkinFromSkill(JArray t)
        {
            string id = Cover.String(t[0]);
            Dictionary<string, string> skin = t[1].ToObject<Dictionary<string, string>>();
            PlayerBase player = CallUI.GetMy(id);
            if (player)
            {
                await player.LoadAsset(skin);
                player.My.skin = skin;
                player.LoadAsset();
                player.UpdateAction(player.My.action.action);
                if (player.CheckChamDatz())
                {
                    float y = player.GetYDat();
                    player.SetY(y);
                }
                player.CallUpdateName();
                player.UpdateSizeCollider();
                player.UpdateSpeed();
            }
        }
    }
}
