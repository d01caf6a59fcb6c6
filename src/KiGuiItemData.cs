using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.BoxUI.Preview;
using TMPro;
using UnityEngine;

/// <summary>
/// One consignment row on the buy screen: the item, its name and its price in beri. A click selects
/// the row in its screen and opens the item preview with the buy button.
/// </summary>
public class KiGuiItemData : MonoBehaviour
{
    [SerializeField] protected BoxItemShow boxItemShow;
    [SerializeField] protected TextMeshProUGUI nameItem;
    [SerializeField] protected TextMeshProUGUI textBeri;
    [SerializeField] protected GameObject active;

    protected JObject _data = new JObject();
    protected short _index = -1;

    public JObject GetData()
    {
        return _data;
    }

    /// <summary>
    /// t is one entry of the server's page: the consigned item with its "id" and "beri" price;
    /// index is its position on the page.
    /// </summary>
    public void UpdateEvent(JObject t, int index)
    {
        _data = t;
        _index = (short)index;
        boxItemShow.View(t, GetSource());
        JObject item = Cache.GetItem(Cover.String(t["item"]));
        nameItem.text = item != null ? Msg.Sub(Cover.String(item["name"])) : "";
        textBeri.text = Cover.NumberFormat(Cover.Long(t["beri"])) + " " + Msg.Sub("beri");
        Active(false);
    }

    public void Active(bool status)
    {
        active.SetActive(status);
    }

    /// <summary>
    /// The preview context whose buttons act on this row.
    /// </summary>
    protected virtual string GetSource()
    {
        return "kigui_mua";
    }

    protected virtual void CallParent()
    {
        KiGuiKiGui.Instance.CallFromChild(_index);
    }

    public void ButtonClick()
    {
        if (_data["item"] == null)
        {
            return;
        }

        CallParent();
        ItemPreViewController preview = CallUI.OpenPreviewItem();
        if (!preview)
        {
            return;
        }

        preview.Show(_data, GetSource());
    }
}
