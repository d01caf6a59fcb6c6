/*
 * One selectable option entry. UpdateID sets its id, picks a label key (8 and 9 each have their
 * own, other ids share one) and passes the id to the animator. ClickTn sends the id through
 * MyAction.Pk.
 */
using Script.Main.SettingUI;
using TMPro;
using UnityEngine;

public class UIChildCoDataControllers : MonoBehaviour
{
    [SerializeField] private byte _id;
    [SerializeField] private Animator animator;
    [SerializeField] private TextMeshProUGUI txt;
    [SerializeField] private GameObject acti;

    public void Active(bool t)
    {
        acti.SetActive(t);
    }

    public void ClickTn()
    {
        // Ids from 1 upward ask for confirmation first; id 0 is sent at once.
        if (_id >= 1)
        {
            CallUI.Notice(Msg.Sub("co_use"), () =>
            {
                MyAction.Pk(_id);
            });
        }
        else
        {
            MyAction.Pk(_id);
        }
    }

    public void UpdateID(byte id)
    {
        _id = id;
        if (id == 8)
        {
            UpdateString("co_den");
        }
        else if (id == 9)
        {
            UpdateString("co_super");
        }
        else
        {
            UpdateString("co_cung");
        }

        animator.SetInteger("id", _id);
    }

    public void UpdateString(string t)
    {
        txt.text = Msg.Sub(t);
    }
}
