using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;

/// <summary>
/// One catalogue item in the admin item search: icon, id and translated name. Picking it adds the
/// item to the gift code panel it sits in, or else to the reward being edited in the event editor.
/// </summary>
public class BoxItemShowPre : MonoBehaviour
{
    [SerializeField] private BoxItemShow boxItemShow;
    [SerializeField] private TextMeshProUGUI nameItem;
    [SerializeField] private TextMeshProUGUI idItem;

    private JObject _data;

    /// <summary>
    /// item is a catalogue entry; the icon is shown as one unit of it.
    /// </summary>
    public void Show(JObject item)
    {
        _data = item;
        JObject view = Cover.Clone(item);
        view["item"] = item["id"];
        view["soluong"] = 1;
        boxItemShow.View(view);
        nameItem.text = Msg.Sub(Cover.String(item["name"]));
        idItem.text = Cover.String(item["id"]);
    }

    public void Click()
    {
        if (_data == null)
        {
            return;
        }

        GiftCodeAdminControllers gift = GetComponentInParent<GiftCodeAdminControllers>();
        if (gift)
        {
            gift.AddItem(_data);
            return;
        }

        // The event editor adds to the reward chosen with "Them moi", and opens its edit form.
        EventMainControllers.Static.AddItem(Cover.String(_data["id"]));
    }
}
