/*
 * Client handlers for a death event, which gives a mob the "mobdie" skill effect or sends a player
 * into KietSuc, and for re-showing a hidden object by id.
 */
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using UnityEngine;

namespace Script.MethodEvent.MobEvent
{
    public class MobDie : MonoBehaviour
    {
        public static void SetSkillMobDie(string id)
        {
            PlayerBase player = CallUI.GetMy(id);
            if (player.My.type == "mob")
            {
                SkillCollider.Add(player.My.id, "mobdie", "mobdie");
            }
            else if (player.My.type == "player")
            {
                player.KietSuc();
            }
        }

        public static void ShowMob(string id)
        {
            PlayerBase player = CallUI.GetMy(id);
            if (player)
            {
                player.gameObject.SetActive(true);
            }
        }
    }
}
