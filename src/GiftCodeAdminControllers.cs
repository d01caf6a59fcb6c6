using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Admin panel that makes gift codes: items picked from the catalogue become ItemAddInGift rows
/// with their own quantity, expiry and quality; the code the server made ("ad_subcode") is shown.
/// </summary>
public class GiftCodeAdminControllers : MonoBehaviour
{
    public static GiftCodeAdminControllers Static;

    [SerializeField] private ItemAddInGift prefab;
    [SerializeField] private ScrollRect content;
    [SerializeField] private TMP_InputField textResult;

    private readonly List<ItemAddInGift> _list = new List<ItemAddInGift>();

    private void Awake()
    {
        prefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by a catalogue row; the same item may be added more than once, each row with its own
    /// settings.
    /// </summary>
    public void AddItem(JObject item)
    {
        ItemAddInGift row = Instantiate(prefab, content.content);
        row.gameObject.SetActive(true);
        row.UpdateAvatar(item);
        _list.Add(row);
    }

    /// <summary>
    /// Removes the row whose key matches; the name says the row asks to be emptied.
    /// </summary>
    public void CallIsNull(string key)
    {
        ItemAddInGift row = _list.Find(e => e.GetKey() == key);
        if (row == null)
        {
            return;
        }

        _list.Remove(row);
        Destroy(row.gameObject);
    }

    /// <summary>
    /// Payload [code]: shown in a field so the admin can copy it.
    /// </summary>
    public void ReviceCode(JArray t)
    {
        CallUI.CloseNotice();
        textResult.text = Cover.String(t[0]);
    }
}
