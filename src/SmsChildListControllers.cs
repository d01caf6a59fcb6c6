/*
 * Drives one conversation row in the SMS list: it holds a conversation id, shows the display name
 * with an unread count, and previews the latest message taken from SmsListControllers.Instance.
 * SmsListControllers.UpdateList creates each row and calls UpdateId before UpdateName, and that
 * order matters because UpdateName at once reads messages by the stored id. Clicking opens the
 * read box for that id, and deleting removes the conversation's messages from the shared list and
 * rebuilds the rows.
 */
using Script.Main.Player;
using TMPro;
using UnityEngine;

public class SmsChildListControllers : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameSend;
    [SerializeField] private TextMeshProUGUI count;
    private string _id = "";
    private string nameShow = "";
    /// <summary>
    /// Truncates to max characters plus "...": a 40-character text with max 30 becomes its first 30
    /// characters followed by "...", while a 30-character text is returned unchanged.
    /// </summary>
    private string CutSms(string content, int max)
    {
        string re = "";
        if (content.Length > max)
        {
            re = content.Substring(0, max) + "...";
        }
        else
        {
            re = content;
        }
        return re;
    }
    public void UpdateId(string id)
    {
        _id = id;
    }
    public void UpdateName(string nameOb)
    {
        nameShow = nameOb;
        UpdatePreviewText();
    }
    public void UpdatePreviewText()
    {
        var listCustom = SmsListControllers.Instance.GetList(_id);
        if (listCustom.Count >= 1)
        {
            SmsClass t = listCustom[listCustom.Count - 1];
            count.text = t.name + ": " + CutSms(t.content, 30);
        }
        else
        {
            string sub = Msg.Sub("sms_empty");
            count.text = sub;
        }
        // Counts unread messages in this conversation; with two unread the name shows as "name
        // (2)", and with none the suffix is empty.
        int lengthChuaDoc = listCustom.FindAll(e => e.isRead == false).Count;
        nameSend.text = nameShow + (lengthChuaDoc > 0 ? " (" + lengthChuaDoc + ")" : "");
    }
    public void Button()
    {
        CallUI.OpenBox("sms", "viewsms", _id);
    }
    public void DeleteSms()
    {
        // Indices are collected first and removed afterwards in descending order, so each RemoveAt
        // leaves the indices still waiting valid; e.g. [1, 3] removes 3, then 1.
        System.Collections.Generic.List<int> index = new();
        for (int i = 0; i < SmsListControllers.Instance.GetList().Count; i++)
        {
            if (SmsListControllers.Instance.GetList()[i].id == _id || SmsListControllers.Instance.GetList()[i].to == _id)
            {
                // Unread messages are marked read before removal so the shared unread counter
                // drops once for each of them.
                if (!SmsListControllers.Instance.GetList()[i].isRead)
                {
                    SmsListControllers.Instance.GetList()[i].isRead = true;
                    SmsListControllers.Instance.UpdateCount(-1);
                }
                index.Add(i);
            }
        }
        for (int i = index.Count - 1; i >= 0; i--)
        {
            SmsListControllers.Instance.GetList().RemoveAt(index[i]);
        }
        SmsListControllers.Instance.UpdateList();
    }
}
