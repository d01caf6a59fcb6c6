using TMPro;
using UnityEngine;

/// <summary>
/// One event button in the left column of the event screen; its index is the event's position in
/// the chosen group.
/// </summary>
public class ButtonEventMainLeft : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private GameObject active;

    private int _index = -1;

    public void UpdateContent(int index, string nameEvent)
    {
        _index = index;
        textName.text = Msg.Sub(nameEvent);
        Active(false);
    }

    public void Active(bool status)
    {
        active.SetActive(status);
    }

    public void Click()
    {
        EventMainControllers.Static.ClickLeftBtn(_index);
    }
}
