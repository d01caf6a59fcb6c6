/*
 * Option picker panel that rebuilds ten entries on every Open. Slot 0 is cloned from the thao
 * template and slots 1–9 from prefab with their ids. The entry equal to the player's current
 * coban.co value is highlighted. Update moves the highlight with the arrow keys on a grid of five
 * per row, wrapping at the ends, and Enter triggers the highlighted entry; input is ignored while
 * the notice UI is open.
 */
using System.Collections.Generic;
using Script.Main.SettingUI;
using UnityEngine;
using UnityEngine.UI;

public class SetiingUIDeoCo : SettingBase
{
    [SerializeField] private ScrollRect tdata;
    [SerializeField] private UIChildCoDataControllers prefab;
    [SerializeField] private UIChildCoDataControllers thao;

    private List<UIChildCoDataControllers> list = new List<UIChildCoDataControllers>();
    private sbyte _index = -1;

    public override void Open()
    {
        base.Open();
        UpdateTitle("deoco");

        RunHihi();
    }

    void Awake()
    {
        prefab.gameObject.SetActive(false);
        thao.gameObject.SetActive(false);
    }

    private void RunHihi()
    {
        _index = -1;
        foreach (var i in list)
        {
            Destroy(i.gameObject);
        }

        list.Clear();
        for (byte i = 0; i < 10; i++)
        {
            UIChildCoDataControllers c =
                Instantiate(i == 0 ? thao : prefab, prefab.transform.parent);
            c.gameObject.SetActive(true);
            if (i >= 1)
            {
                c.UpdateID(i);
            }

            if (Cache.My != null)
            {
                // If no slot matches, _index stays -1 and nothing is highlighted until an arrow
                // key is pressed.
                if (Cache.My.My.info.coban.co == i)
                {
                    _index = (sbyte)i;
                    c.Active(true);
                }
            }


            list.Add(c);
        }
    }

    void Update()
    {
        if (CallUI.UI("noticeUI")) return;

        if (Key.Down("right") || Key.Down("up") || Key.Down("left") || Key.Down("down"))
        {
            if (_index >= 0 && _index < list.Count) list[_index].Active(false);

            if (Key.Down("left")) _index--;
            if (Key.Down("right")) _index++;
            if (Key.Down("up")) _index -= 5;
            if (Key.Down("down")) _index += 5;

            // Wrapping jumps to the far end rather than the same column. From index 2, up gives
            // -3, which resets to 9; from 7, down gives 12, which resets to 0.
            if (_index < 0) _index = (sbyte)(list.Count - 1);
            if (_index >= list.Count) _index = 0;

            list[_index].Active(true);
        }

        if (Key.Down("enter"))
        {
            if (_index >= 0 && _index < list.Count) list[_index].ClickTn();
        }
    }
}
