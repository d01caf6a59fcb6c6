using TMPro;
using UnityEngine;

/// <summary>
/// One group tab along the top of the event screen; its index is the group's position in the
/// event data.
/// </summary>
public class ButtonEventPanelClass : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private GameObject active;

    private int _index = -1;

    public void SetData(string nameGroup, int index)
    {
        _index = index;
        textName.text = Msg.Sub(nameGroup);
        Active(false);
    }

    public void Active(bool status)
    {
        active.SetActive(status);
    }

    public void Click()
    {
        EventMainControllers.Static.ClickTabPanel(_index);
    }
}
