using Newtonsoft.Json.Linq;
using Script.Evtavel.JSON;
using UnityEngine;

/// <summary>
/// World chat line: paid messages sent from the world chat input queue up and scroll across the top
/// of the screen like the bottom notices, at the "speedChat" setting. Ruby messages get their own colour.
/// </summary>
public class ChatWorldControllers : NoticeBottom
{
    public new static ChatWorldControllers Instance;

    /// <summary>
    /// Payload [money]: the sender's balance after paying for a world message.
    /// </summary>
    public void UpdateMoneyWhenChat(JArray t)
    {
        if (Cache.My == null)
        {
            return;
        }

        Cache.My.My.tien = t[0].ToObject<UsersTienClas>();
    }

    /// <summary>
    /// Payload is a list of messages, each [name, text, mode] with mode 1 paid in beri and 2 in
    /// ruby, as the input sends it; the server resends recent ones this way too.
    /// </summary>
    public void SetDataFromServer(JArray t)
    {
        foreach (JToken row in t)
        {
            if (!(row is JArray item) || item.Count < 2)
            {
                continue;
            }

            string name = Cover.String(item[0]);
            string content = Cover.String(item[1]);
            byte mode = item.Count > 2 ? Cover.Byte(item[2]) : (byte)1;
            Add(name, content, mode);
        }
    }

    private void Add(string name, string content, byte mode)
    {
        if (content.Trim().Length <= 0)
        {
            return;
        }

        string color = mode == 2 ? "#FF2C25" : "#FFD700";
        Add("<color=" + color + ">" + name + "</color>: " + content);
    }

    protected override string SpeedSetting => "speedChat";
}
