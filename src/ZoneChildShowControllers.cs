using TMPro;
using UnityEngine;

/// <summary>
/// One zone in the zone chooser: its number and how full it is. Choosing it moves the player to that
/// zone of the same map, at the same spot.
/// </summary>
public class ZoneChildShowControllers : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textZone;
    [SerializeField] private TextMeshProUGUI textPlayers;
    [SerializeField] private GameObject active;
    [SerializeField] private GameObject here;

    private short _zone;

    /// <summary>
    /// min is the players in the zone and max its room. The count is green below 70% full, yellow
    /// from there and red once full; e.g. 7 of 10 shows yellow.
    /// </summary>
    public void UpdateContent(short zone, byte min, byte max)
    {
        _zone = zone;
        textZone.text = Msg.Sub("zone") + " " + zone;
        textPlayers.text = min + "/" + max;
        string color = "green";
        if (max > 0 && min * 10 >= max * 7)
        {
            color = "yellow";
        }

        if (min >= max)
        {
            color = "red";
        }

        textPlayers.color = Cover.Color(color);
        // The mark for the player's own zone is optional in the row.
        if (here)
        {
            here.SetActive(Cache.My != null && zone.ToString() == Cache.My.My.pos.zone);
        }

        Active(false);
    }

    public void Active(bool status)
    {
        active.SetActive(status);
    }

    /// <summary>
    /// The current zone just closes the chooser. A move is refused at 0 HP, as the zone button
    /// does; the server answers with the usual "map" message.
    /// </summary>
    public void Submit()
    {
        if (Cache.My == null)
        {
            return;
        }

        if (_zone.ToString() == Cache.My.My.pos.zone)
        {
            CallUI.CloseSetting();
            return;
        }

        if (MyAction.HP() <= 0)
        {
            CallUI.Notice(Msg.Sub("doikhu_hp_bar"), true);
            return;
        }

        CallUI.CloseSetting();
        Vector3 pos = Cache.My.transform.position;
        CallUI.Goto(Cache.My.My.pos.map, _zone.ToString(), pos.x, pos.y);
    }
}
