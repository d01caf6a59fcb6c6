/*
 * Builds the settings menus. Click opens a menu whose entries are ArrayLists holding a label
 * translated by Msg.Sub and an Action run when the entry is chosen. One entry opens a second menu
 * built by CaiDatGame, with sound, FPS and camera settings. Other entries open password input, the
 * auto and setgame settings, the language picker and object hiding.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Script.Main.Screen.TabMenuLeft;
using Script.Main.Screen.TabMenuLeft.submit;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class CaiDat : BaseSubmit
    {
        private void CaiDatGame()
        {
            // Each entry is [label, action]. The cast to System.Action is needed to store a lambda
            // in an untyped ArrayList.
            List<ArrayList> list = new List<ArrayList>();
            list.Add(new ArrayList() {
                Msg.Sub("menu_music"), (System.Action) (() => {
                    CallUI.Setting("amthanh");
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("setting_fps_title"), (System.Action) (() => {
                    CallUI.Setting("FPS");
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("setting_camera"), (System.Action) (() => {
                    CallUI.Setting("camera");
                })
            });
            // The submenu title uses the same text key as the entry that opened it.
            CallUI.OpenMenu(Msg.Sub("tabMenu_auto_setting"), list);
        }
        public override void Click()
        {
            List<ArrayList> list = new List<ArrayList>();
            list.Add(new ArrayList() {
                Msg.Sub("passbutton"), (System.Action) (() => {
                    CallUI.OpenInput("password");
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("tabMenu_auto_setting"), (System.Action) (() => {
                    // Opens the nested game-settings menu instead of applying a setting.
                    CaiDatGame();
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("setting_auto"), (System.Action) (() => {
                    CallUI.Setting("auto");
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("setgame"), (System.Action) (() => {
                    CallUI.Setting("setgame");
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("Languages"), (System.Action) (() => {
                    // The language picker is shown by activating its singleton's object, not
                    // through CallUI.
                    LanguagesControllers.Instance.gameObject.SetActive(true);
                })
            });
            list.Add(new ArrayList() {
                Msg.Sub("setting_show_object"), (System.Action) (() => {
                    CallUI.Setting("hideObject");
                })
            });
            // Entries appear in the order they were added to the list.
            CallUI.OpenMenu(Msg.Sub("tabMenu_auto"), list);
        }
    }
}
