/*
 * Binds one wheel slot's UI to its index: clicks pass the index to the wheel controller, and the
 * count shows how many of the slot's item the player's chest holds.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class LuckWheelPanelChild : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until UpdateIndex is called; ClickBtnZ and UpdateSoLuong pass it on unchecked.
    /// </summary>
    private int _index = -1; // vị trí quay
    [SerializeField] private TMPro.TextMeshProUGUI textName; // tên
    [SerializeField] private TMPro.TextMeshProUGUI textCount; // số lượng
    [SerializeField] private GameObject active; // Object Active
    public void Active(bool t) { active.SetActive(t); }

    public void ClickBtnZ()
    {
        LuckyWheelScriptControllers.Static.ClickBtn(_index);
    }

    public void UpdateIndex(int t) { _index = t; }

    public void UpdateName(string k)
    {
        textName.text = Msg.Sub(k);
    }

    public void UpdateSoLuong()
    {
        if (Cache.My == null)
        {
            textCount.text = "0";
            return;
        }
        LuckyWheelDefine dataIndex = LuckyWheelScriptControllers.Static.GetData(_index);
        string idItem = dataIndex.item;
        // Takes the first chest entry whose item matches and whose active field is "hanhtrang";
        // with no match the count shows 0.
        JObject slot = Cache.My.My.ruong.data.Find((dataCheck) => { return (Cover.String(dataCheck["item"]) == idItem && Cover.String(dataCheck["active"]) == "hanhtrang"); });
        if (slot != null)
        {
            textCount.text = Cover.NumberFormat(Cover.Int(slot["soluong"], 0));
        }
        else
        {
            textCount.text = "0";
        }

    }
}
