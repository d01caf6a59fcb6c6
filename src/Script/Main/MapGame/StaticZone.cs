/*
 * ResetZone destroys every child of the object that CallUI.FindObjectByName("lopzone") returns;
 * Object.Destroy defers the removal to the end of the frame.
 */
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.MapGame {
    public class StaticZone {
        public static void ResetZone()
        {
            foreach (Transform mon in CallUI.FindObjectByName("lopzone").transform)
            {
                Object.Destroy(mon.gameObject);
            }
        }

        public static void CreateZone(string data, float x, float y, sbyte scale = 1)
        {
        }
    }
}
