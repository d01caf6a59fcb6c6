/*
 * Takes the player from the game back to the login screen. Click runs CallOnExit. CallOnExit first
 * runs ThoatGame, which clears the cached id and the world objects, turns auto attack off, closes
 * in-game panels and shows loginUI. It then stops the right-group tweens, sends message "-1" with
 * [5] over the socket, and runs the login controller's UI. LoginGame resets player actions and
 * reopens the auto-attack menu.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Guest;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft;
using Script.Main.Screen.TabMenuLeft;
using Newtonsoft.Json.Linq;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class ExitGame : BaseSubmit
    {
        public static void ThoatGame()
        {
            ResetData();
            MenuAutoAttackController.Instance.TatAuto();
            // These UI objects are hidden by name through CallUI.ActiveUI.
            string[] objectHides = { "joymove", "leftMenu", "buttonUI", "buttonTabMenu", "xy", "playerUI", "LoadingUI" };
            foreach (string objectName in objectHides)
            {
                CallUI.ActiveUI(objectName, false);
            }
            // These two panels are closed only if their static instance exists. PvpInputUI and
            // MenuAutoAttackController are called directly.
            if (MenuBoxChooseGame.Static)
            {
                MenuBoxChooseGame.Static.CloseAllMenu();
            }
            if (LuckyWheelScriptControllers.Static)
            {
                LuckyWheelScriptControllers.Static.CloseT();
            }
            PvpInputUI.Static.TatBatPk();
            MenuAutoAttackController.Instance.CloseMenu();
            CallUI.ActiveUI("loginUI");
        }
        public static void LoginGame()
        {
            MyAction.ResetWhenLogin();
            MenuAutoAttackController.Instance.OpenMenu();
        }
        private static void ResetData()
        {
            // Cache.Id is cleared before the world objects are destroyed.
            Cache.Id = null;
            // For each container found by name, every child is destroyed while the container
            // itself is kept.
            string[] list = new string[] { "caibong", "skill_back", "player",  "ChatMap", "skill_font" };
            foreach (var item in list)
            {
                var gameObject = CallUI.FindObjectByName(item);
                if (gameObject != null)
                {
                    foreach (Transform childTransform in gameObject.transform)
                    {
                        // Tweens on the child are killed first so DOTween stops animating a
                        // transform that is being destroyed.
                        childTransform.gameObject.transform.DOKill();
                        Destroy(childTransform.gameObject);
                    }
                }
            }
        }
        public static void CallOnExit()
        {
            ThoatGame();
            RightUIGroup.Static.StopTween("");
            // Sent only after the local UI has been reset by ThoatGame.
            Socket.Send("-1", new JArray() { 5 });
            var gameObject = CallUI.FindObjectByName("loginUI");
            if (gameObject)
            {
                gameObject.GetComponent<MainLoginController>().RunUI();
            }
        }
        public override void Click()
        {
            CallOnExit();
        }
    }
}
