/*
 * Builds and drives a scrollable pop-up menu whose rows each run an Action. MenuBoxUI.Open clears
 * old rows, clones the hidden template once per (title, Action) pair and registers the menu with
 * CallUI under "menuUI". Update then moves a highlight with the arrow keys, finding rows by their
 * "menu_N" names. Picking a row, by Return or by the row's own button, goes through
 * MenuBoxChildrenUI.ClickBtnChildMenu, which closes the menu through CallUI before it runs the
 * row's Action.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Script.Main.Screen
{
    public class MenuBoxChildrenUI : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI nameString;
        [SerializeField] private GameObject click;
        /// <summary>
        /// Callback run when the row is picked; with null, a click only closes the menu and plays
        /// the sound.
        /// </summary>
        private Action _data;

        public void Active(bool status = true)
        {
            click.SetActive(status);
        }

        public void ClickBtnChildMenu()
        {
            // CloseMenu is called before the Action runs, so anything the Action opens comes after
            // the close request.
            CallUI.CloseMenu();
            Sound.PlayButton();
            if (_data != null)
            {
                _data();
            }
        }

        public void UpdateChild(string title, Action data = null)
        {
            nameString.text = Msg.Sub(title);
            _data = data;
        }
    }

    public class MenuBoxUI : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private GameObject demo;
        [SerializeField] private ScrollRect list;
        [SerializeField] private GameObject clickShow;
        /// <summary>
        /// Highlighted row number; -1 means no row is highlighted, and Return then closes the menu.
        /// </summary>
        sbyte _index = -1;
        void Start()
        {
            demo.SetActive(false);
        }

        void ResetMenu()
        {
            foreach (Transform children in list.content.gameObject.transform)
            {
                // The template named "demo" is kept so later Opens can still clone it; every other
                // child is a row from an earlier Open.
                if (children.name == "demo") continue;
                Destroy(children.gameObject);
            }
        }

        public void Open(string titleSet, List<ArrayList> data = null)
        {
            ResetMenu();
            gameObject.SetActive(true);

            title.text = Msg.Sub(titleSet);
            if (data != null)
            {
                CreateMenu(data);
            }

            View.MoveTop(list);

            CallUI.UI("menuUI", true);
        }

        void CreateMenu(List<ArrayList> data)
        {
            clickShow.SetActive(false);
            _index = -1;
            sbyte i = 0;
            foreach (ArrayList va in data)
            {
                // Each entry must hold the title at [0] and the Action at [1]; a wrong type gives
                // null through as, and a shorter ArrayList throws.
                string strName = va[0] as string;

                Action strData = va[1] as Action;

                GameObject tk = Instantiate(demo, list.content);
                tk.SetActive(true);
                // Rows are named menu_0, menu_1 and so on in list order; UpdateActive and the
                // Return key find them by this name.
                tk.name = "menu_" + i.ToString();
                tk.GetComponent<MenuBoxChildrenUI>().UpdateChild(strName, strData);
                i++;
            }
        }

        public void Close()
        {
            ResetMenu();
            CallUI.UI("menuUI", false);
            gameObject.SetActive(false);
            Sound.PlayClose();
        }

        void UpdateActive(sbyte index, bool status)
        {
            // No row is named for index -1, so Find returns null and the call does nothing.
            GameObject tk = list.content.transform.Find("menu_" + index.ToString())?.gameObject;
            if (tk)
            {
                tk.GetComponent<MenuBoxChildrenUI>().Active(status);
                if (status)
                {
                    View.Move(tk, list);
                }
            }
        }

        void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow) || UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
            {
                UpdateActive(_index, false);

                if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow))
                {
                    _index--;
                }

                if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
                {
                    _index++;
                }

                // Going above the first row parks the index at -1 and shows clickShow, where
                // Return closes the menu.
                if (_index < 0)
                {
                    _index = -1;
                    clickShow.SetActive(true);
                }
                else
                {
                    clickShow.SetActive(false);
                }


                // The clamp leaves one content child, the template, uncounted; with three rows
                // plus the template, childCount is 4 and the index stops at 2.
                if (_index > (list.content.childCount - 2))
                {
                    _index = (sbyte)(list.content.childCount - 2);
                }

                UpdateActive(_index, true);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Return))
            {
                if (_index <= -1)
                {
                    Close();
                    return;
                }

                GameObject tk = list.content.transform.Find("menu_" + _index.ToString())?.gameObject;
                if (tk)
                {
                    tk.GetComponent<MenuBoxChildrenUI>().ClickBtnChildMenu();
                }
            }

            // Either sideways arrow closes the menu whatever row is highlighted.
            if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow) || UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Close();
            }
        }
    }
}
