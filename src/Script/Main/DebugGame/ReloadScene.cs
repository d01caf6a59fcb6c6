/*
 * Reads debug keys every frame and passes them to the reload, map reset and test handlers.
 */
using System.Dynamic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Script.Evtavel;
using Script.Evtavel.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.Main.DebugGame
{
    public class ReloadScene : MonoBehaviour
    {
        public static string nameSkill = "";
        public static string nameBundle = "";
        public async void ButtonClickReload()
        {
        }


        private void ResetMap()
        {
      
        }
        
        private void TestMap()
        {
        }
        private void Update()
        {
            // Tab reloads and then returns, so F5, B, F12 and F11 are not checked in that frame.
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                print("Chạy nè");
                ButtonClickReload();
                return;
            }

            // F5 fires on release and B fires on press. Both tests share one condition, so the
            // reload runs once even if both happen in the same frame.
            if (Input.GetKeyUp(KeyCode.F5) || Input.GetKeyDown(KeyCode.B))
            {
                ButtonClickReload();
            }

            if (Input.GetKeyDown(KeyCode.F12))
            {
                ResetMap();
            }
            if (Input.GetKeyDown(KeyCode.F11))
            {
                print("hello");
                TestMap();
            }
        }
    }
}
