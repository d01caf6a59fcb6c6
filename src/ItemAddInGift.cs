/*
 * One item row in the gift-code admin form. UpdateAvatar previews the item and assigns a random
 * key, DeleteThis sends that key to GiftCodeAdminControllers, and ReturnData packs the id with the
 * three input values.
 */
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;

public class ItemAddInGift : MonoBehaviour
{
    string _keycode = "";
    string _id = "";

    [SerializeField] BoxItemShow boxItemShow;

    [SerializeField] TMP_InputField soluong;
    [SerializeField] TMP_InputField hsd;
    [SerializeField] TMP_InputField phamchat;

    public void DeleteThis()
    {
        GiftCodeAdminControllers.Static.CallIsNull(_keycode);
    }

    public string GetKey()
    {
        return _keycode;
    }

    public void UpdateAvatar(JObject ty)
    {
        JObject item = Cover.Clone(ty);
        item["item"] = ty["id"];
        item["soluong"] = 1;
        _id = ty["id"].ToObject<string>();
        boxItemShow.View(item);

        this._keycode = Function.RandomString(10);
    }
    public JArray ReturnData()
    {
        // long.Parse throws if any field is empty or not a whole number.
        return new JArray() { this._id, long.Parse(soluong.text), long.Parse(hsd.text), long.Parse(phamchat.text) };
    }
}
