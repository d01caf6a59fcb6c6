using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// One request to join the clan: the player's look, name, level and online state, with accept and
/// refuse buttons for deputies and the captain.
/// </summary>
public class ClanIndexMenberXinChild : MonoBehaviour
{
    [SerializeField] private ShowSpriteUI sprite;
    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private TextMeshProUGUI textLevel;
    [SerializeField] private TextMeshProUGUI textOnline;

    private int _id = -1;

    public int GetID()
    {
        return _id;
    }

    public void UpdateData(ClanDataXinVao t)
    {
        _id = t.id;
        sprite.UpdateSkin(t.skin);
        sprite.UpdateAction("dungyen");
        textName.text = t.name;
        textLevel.text = t.level.ToString();
        textOnline.text = t.online ? Msg.Sub("fri_on") : Msg.Sub("fri_off");
    }

    /// <summary>
    /// Payload [7, request id, 1 to accept or 2 to refuse]; the server answers "clan_duyet_del",
    /// which removes the row.
    /// </summary>
    private void Duyet(bool agree)
    {
        if (Clan.GetRole() <= 1)
        {
            CallUI.Notice(Msg.Sub("clan_duyet_tv"));
            return;
        }

        CallUI.Wait();
        Socket.Send("-7", new JArray { 7, _id, agree ? 1 : 2, Encode.AesEncode(Cover.RandomAz(10), Cover.RandomAz(30)) });
    }

    public void ButtonAcp()
    {
        Duyet(true);
    }

    public void ButtonNo()
    {
        Duyet(false);
    }
}
