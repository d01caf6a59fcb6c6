using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Admin panel that makes gift codes: items picked from the catalogue become ItemAddInGift rows
/// with their own quantity, expiry and quality, and the server answers with the code it made.
/// </summary>
public class GiftCodeAdminControllers : MonoBehaviour
{
    public static GiftCodeAdminControllers Static;

    [SerializeField] private ItemAddInGift prefab;
    [SerializeField] private ScrollRect content;
    [SerializeField] private TMP_InputField inputCode;
    [SerializeField] private TMP_InputField inputSoLuong;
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

    public void DeleteAll()
    {
        foreach (var row in _list)
        {
            Destroy(row.gameObject);
        }

        _list.Clear();
    }

    /// <summary>
    /// Payload [43, code, uses, [[id, quantity, expiry, quality], ...]]. An empty code leaves the
    /// server to make one up. A row with a field that is not a whole number stops the send with a
    /// notice.
    /// </summary>
    public void Submit()
    {
        if (_list.Count <= 0)
        {
            CallUI.Notice("chua co vat pham nao", true);
            return;
        }

        if (!int.TryParse(inputSoLuong.text, out int soluong) || soluong <= 0)
        {
            CallUI.Notice("so lan dung phai la so lon hon 0", true);
            return;
        }

        JArray items = new JArray();
        foreach (var row in _list)
        {
            try
            {
                items.Add(row.ReturnData());
            }
            catch (System.Exception e) when (e is System.FormatException || e is System.OverflowException)
            {
                CallUI.Notice("so luong, hsd, pham chat phai la so", true);
                return;
            }
        }

        CallUI.Wait();
        Socket.Send("-1", new JArray { 43, inputCode.text.Trim(), soluong, items });
    }

    /// <summary>
    /// Payload [code]: shown in a field so the admin can copy it.
    /// </summary>
    public void ReviceCode(JArray t)
    {
        CallUI.CloseNotice();
        textResult.text = Cover.String(t[0]);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
