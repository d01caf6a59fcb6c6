/*
 * Builds the right-side menu bar. Start defines eleven entries (label key, icon name, optional
 * shortcut, action), clones the button template for each, applies the sprite pair whose name
 * matches the icon, and keeps the clones in listButton. Other code reaches the bar through the
 * static Static field to refresh labels or shortcut badges, trigger an entry by shortcut, or start
 * and stop the scale pulse on a named entry. The hide and show buttons swap visibility of every
 * listed entry.
 */
using System;
using System.Collections.Generic;
using Script.Evtavel.JSON;
using Script.Main.Screen.TabMenuLeft;
using Script.Main.Screen.TabMenuLeft.submit;
using UnityEngine;

/// <summary>
/// Sprite pair for a menu icon, found by matching nameImg against DefineMenu.icon.
/// </summary>
[Serializable]
public class RefenceImages
{
    public Sprite normal;
    public Sprite hover;
    public string nameImg;
}

/// <summary>
/// One menu entry. An empty key means no keyboard shortcut, which also keeps its key badge hidden.
/// </summary>
public class DefineMenu
{
    public string key = "";
    public string nameText;
    public string icon;
    public Action action;
}

public class RightUIGroup : MonoBehaviour
{
    [SerializeField] private GameObject buttonShowX;
    [SerializeField] private GameObject buttonHideX;

    [SerializeField] private List<RefenceImages> refenceImages = new List<RefenceImages>();
    /// <summary>
    /// Start appends to this list, so any buttons set in the inspector come before the generated
    /// ones.
    /// </summary>
    [SerializeField] private List<RightUIGroupButton> listButton = new List<RightUIGroupButton>();

    [SerializeField] private RightUIGroupButton clone;
    [SerializeField] private ParentMenu parentMenu;
    [SerializeField] private MenuBoxChooseGame menuBoxChooseGame;

    public static RightUIGroup Static;

    public void UpdateTxt()
    {
        foreach (var i in listButton)
        {
            i.SetName();
        }
    }

    public void UpdateKeyBoardIcon()
    {
        foreach (var i in listButton)
        {
            i.GameObjectKeyCode();
        }
    }

    public void CallActionFromKey(string key)
    {
        // Only the first button with a matching shortcut runs. Passing an empty key would match
        // the first entry without a shortcut.
        var ob = listButton.Find(x => x.GetKey() == key);
        if (ob != null)
        {
            ob.ButtonClick();
        }
    }

    public void StartTween(string nameOb)
    {
        var ob = listButton.Find(x => x.GetName() == nameOb);
        if (ob != null)
        {
            ob.StartTween();
        }
    }

    /// <summary>
    /// An empty name stops every button's pulse; otherwise only the first button with that label
    /// key is stopped.
    /// </summary>
    public void StopTween(string ob = "")
    {
        if (ob.Length <= 0)
        {
            foreach (var i in listButton)
            {
                i.StopTween();
            }

            return;
        }

        var ob4 = listButton.Find(x => x.GetName() == ob);
        if (ob4 != null)
        {
            ob4.StopTween();
        }
    }

    /// <summary>
    /// Looks up the player's current map in the cached map list. If that map is marked blocked, a
    /// notice is shown and no zone change is sent. A map not found in the cache is not treated as
    /// blocked.
    /// </summary>
    private void DoiKhu()
    {
        MapClass m = Cache.Map.Find((e =>
        {
            return e.id == Cache.My.My.pos.map;
        }));

        if (m != null)
        {
            if (m.block)
            {
                CallUI.Notice(Msg.Sub("doikhu_block"), true);
                return;
            }
        }


        MyAction.SendChangeZone();
    }

    private void OutGame()
    {
        // The exit runs only from the notice's confirm callback.
        CallUI.Notice(Msg.Sub("out_game_corm"), () =>
        {
            ExitGame.CallOnExit();
        });
    }

    private void Start()
    {
        List<DefineMenu> l = new List<DefineMenu>();

        l.Add(new DefineMenu()
        {
            nameText = "bag",
            icon = "hanhtrang",
            action = () => { CallUI.OpenBox("hanhtrang", "bag", ""); },
            key = "B"
        });
        l.Add(new DefineMenu()
        {
            nameText = "chucnang",
            icon = "chucnang",
            action = () => { parentMenu.Open(); },
            key = "T"
        });
        l.Add(new DefineMenu()
        {
            nameText = "doikhu",
            icon = "doikhu",
            action = DoiKhu,
            key = "Z"
        });
        l.Add(new DefineMenu()
        {
            nameText = "pay_data_oke",
            icon = "naptien",
            action = () =>
            {
                CallUI.OpenInput("napthe");
            },
            key = "P"
        });
        l.Add(new DefineMenu()
        {
            nameText = "sukien_button",
            icon = "sukien",
            action = () => { EventMainControllers.Static.OpenMenu(); },
            key = "E"
        });
        l.Add(new DefineMenu()
        {
            nameText = "tabMenu_pk",
            icon = "deoco",
            action = () => { CallUI.Setting("deoco"); },
            key = "F"
        });
        l.Add(new DefineMenu()
        {
            nameText = "casio_text",
            icon = "game",
            action = () => { menuBoxChooseGame.OpenButton(); },
        });
        l.Add(new DefineMenu()
        {
            nameText = "bang_text",
            icon = "banghoi",
            action = () =>
            {
                CallUI.OpenBox("clanpanel", "clanindex", "");
            },
            key = "C"
        });
        l.Add(new DefineMenu()
        {
            nameText = "listsms",
            icon = "thu",
            action = () =>
            {
                CallUI.OpenBox("sms", "listsms", "");
            },
            key = "M"
        });
        l.Add(new DefineMenu()
        {
            nameText = "theme_text",
            icon = "mobile",
            action = () => { ChangeTheme(); },
        });

        l.Add(new DefineMenu()
        {
            nameText = "tabMenu_thoat", icon = "out",
            action = () => { OutGame(); },
        });

        // Clones are added under the template's parent in list order, so the order of the entries
        // above sets their sibling order.
        foreach (var i in l)
        {
            RightUIGroupButton b = Instantiate(clone, clone.transform.parent);
            b.gameObject.SetActive(true);
            b.UpdateData(i);

            // With no matching sprite pair, the clone keeps the template's sprites.
            var h = refenceImages.Find(x => x.nameImg == i.icon);
            if (h != null)
            {
                b.UpdateImages(h);
            }

            listButton.Add(b);
        }
    }

    private void ChangeTheme()
    {
        // The prompt text names the current theme. The toggle happens only on confirm: 0 becomes
        // 1, and 1 or any other stored value becomes 0. The new theme is then reapplied through
        // LoadTheme.
        CallUI.Notice(Msg.Sub(Setting.Int("theme") == 0 ? "theme_pc" : "theme_mobile"), () =>
        {
            int theme = Setting.Int("theme");
            theme = theme == 0 ? 1 : 0;
            Setting.Int("theme", theme);
            MenuAutoAttackController.Instance.LoadTheme();
        });
    }

    /// <summary>
    /// Swaps the toggle buttons and hides every listed entry; ButtonShow reverses both.
    /// </summary>
    public void ButtonHide()
    {
        buttonHideX.SetActive(false);
        buttonShowX.SetActive(true);
        foreach (var i in listButton)
        {
            i.gameObject.SetActive(false);
        }
    }

    public void ButtonShow()
    {
        buttonHideX.SetActive(true);
        buttonShowX.SetActive(false);

        foreach (var i in listButton)
        {
            i.gameObject.SetActive(true);
        }
    }
}
