/*
 * Drives a boxed menu panel whose body holds one child per menu plus a "head". OpenMenu shows the
 * named menu, lights the chosen tab button and opens the matching content page through its
 * BoxBase. Close hides the panel and every menu. Independently, each FixedUpdate compares the
 * shown beri and ruby amounts with the player's cached money and tweens the displayed numbers
 * toward the new value. Each currency has its own running flag, so only one tween per currency
 * runs at a time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Script.Main.BoxUI
{
    public class BoxUiController : MonoBehaviour
    {
        [SerializeField] private GameObject body;
        [SerializeField] private TextMeshProUGUI textMenu;
        [SerializeField] private TextMeshProUGUI textRuby;
        [SerializeField] private TextMeshProUGUI textBeri;
        /// <summary>
        /// Starts at 9999 rather than the real amount, so the first step with a loaded player
        /// usually sees a difference and tweens the text to the actual value.
        /// </summary>
        private long _beri = 9999;
        private long _ruby = 9999;
        private bool _run_beri = false;
        private bool _run_ruby = false;

        public void Close() {
            this.gameObject.SetActive(false);
            CallUI.UI("BoxUI", false);
            Sound.PlayClose();
            this.CloseAllNow();
        }

        /// <summary>
        /// Hides every menu except "head", and inside each one hides every child except "tab", so
        /// content pages start off on the next OpenMenu.
        /// </summary>
        private void CloseAllNow() {
            foreach (Transform a in body.transform) {
                if (a.name != "head") {
                    a.gameObject.SetActive(false);

                    foreach (Transform b in a.transform) {
                        if (b.name != "tab") {
                            b.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        private void UpdateName(string nameMenu) {
            textMenu.text = Msg.Sub(nameMenu);
        }

        /// <summary>
        /// Hides only the menus themselves; their children keep their state, and OpenMenu sets
        /// those itself.
        /// </summary>
        private void ResetAll() {
            foreach (Transform a in body.transform) {
                if (a.name != "head") {
                    a.gameObject.SetActive(false);
                }
            }
        }

        public void OpenMenu(string nameMenu, string tabMenu, string dataString = "") {
            Sound.PlayButton();
            // Direct children of body are the menus, looked up by the name passed in.
            GameObject findObj = body.transform.Find(nameMenu).gameObject;
            if (!findObj) {
                return;
            }

            gameObject.SetActive(true);
            this.ResetAll();
            findObj.SetActive(true);
            CallUI.UI("BoxUI", true);

            // Inside the menu, the child named "tab" is the tab bar and every other child is a
            // content page; only the page named tabMenu stays visible.
            foreach (Transform childrenTab in findObj.transform) {
                if (childrenTab.name == "tab") {
                    childrenTab.gameObject.SetActive(true);
                    TabBoxUI t = childrenTab.GetComponent<TabBoxUI>();
                    // Stores the box name and data so TabBoxUI.ClickTab can reopen this same box
                    // on another tab.
                    t.Data = dataString;
                    t.Box = nameMenu;
                    t.UpdateTitle();

                    // Each tab button has a "click" highlight; all are turned off and only the
                    // button whose name equals tabMenu is lit.
                    foreach (Transform nameTab in childrenTab.transform) {
                        GameObject b = nameTab.transform.Find("click").gameObject;
                        b.SetActive(false);
                        b.gameObject.SetActive(false);
                        if (nameTab.name == tabMenu) {
                            b.SetActive(true);
                        }
                    }
                }
                else {
                    childrenTab.gameObject.SetActive(false);
                    if (childrenTab.name == tabMenu) {
                        childrenTab.gameObject.SetActive(true);

                        // Non-empty data selects the Open(string) overload of the page's BoxBase;
                        // an empty string calls the parameterless Open.
                        if (dataString.Length >= 1)
                        {
                            childrenTab.GetComponent<BoxBase>().Open(dataString);
                        }
                        else
                        {
                            childrenTab.GetComponent<BoxBase>().Open();
                        }
                        // The header shows the localized text keyed by the tab's name.
                        UpdateName(tabMenu);
                    }
                }
            }
        }

        private void FixedUpdate() {
            // Nothing is animated until the player cache is set.
            if (!Cache.My) {
                return;
            }

            if (!this._run_beri) {
                if (this._beri != Cache.My.My.tien.beri) {
                    // Example: display 100, player now has 400. The coin sound plays once, and
                    // over 0.5 s the tween raises _beri from 100 to 400, rewriting textBeri on
                    // each update. OnComplete clears the flag and resets _beri to the current
                    // amount, so a change made during the tween starts a new one on a later step.
                    Sound.PlayUI("c_coin", "scene");
                    this._run_beri = true;
                    DOTween.To(() => this._beri, x => this._beri = x, Cache.My.My.tien.beri, 0.5f)
                        .OnUpdate(() => { this.textBeri.text = Cover.NumberFormat(this._beri); }).OnComplete(() => {
                            this._run_beri = false;
                            this._beri = Cache.My.My.tien.beri;
                        });
                }
            }

            if (!this._run_ruby) {
                // Same scheme for ruby with its own flag, so both currencies can animate at the
                // same time.
                if (this._ruby != Cache.My.My.tien.ruby) {
                    Sound.PlayUI("c_coin", "scene");
                    this._run_ruby = true;
                    DOTween.To(() => this._ruby, x => this._ruby = x, Cache.My.My.tien.ruby, 0.5f)
                        .OnUpdate(() => { this.textRuby.text = Cover.NumberFormat(this._ruby); }).OnComplete(() => {
                            this._run_ruby = false;
                            this._ruby = Cache.My.My.tien.ruby;
                        });
                }
            }
        }
    }
}
