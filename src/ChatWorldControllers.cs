using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel.JSON;
using TMPro;
using UnityEngine;

/// <summary>
/// World chat line: paid messages sent from the world chat input queue up and scroll across the top
/// of the screen at the "speedChat" setting. Ruby messages get their own colour.
/// </summary>
public class ChatWorldControllers : MonoBehaviour
{
    public static ChatWorldControllers Instance;

    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private RectTransform rectTransform;

    private readonly List<string> _list = new List<string>();
    private bool _run;

    private void Awake()
    {
        // Hidden until the first message; Next turns it on before this can run for that message.
        if (!_run)
        {
            gameObject.SetActive(false);
        }
    }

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
        _list.Add("<color=" + color + ">" + name + "</color>: " + content);
        if (!_run)
        {
            Next();
        }
    }

    private void Next()
    {
        if (_list.Count <= 0)
        {
            _run = false;
            text.text = "";
            gameObject.SetActive(false);
            return;
        }

        _run = true;
        text.text = _list[0];
        _list.RemoveAt(0);
        gameObject.SetActive(true);
        // Starts just outside the right edge.
        Vector2 position = rectTransform.anchoredPosition;
        position.x = gameObject.GetComponent<RectTransform>().sizeDelta.x;
        rectTransform.anchoredPosition = position;
    }

    private void Update()
    {
        if (!_run)
        {
            return;
        }

        if (CallUI.UI("LoadingUI"))
        {
            return;
        }

        // A speed stored as 0 or below would never move the text, so 10 is the least.
        float speed = Setting.Int("speedChat");
        if (speed < 10)
        {
            speed = 10;
        }

        Vector2 position = rectTransform.anchoredPosition;
        position.x -= speed * Time.deltaTime;
        rectTransform.anchoredPosition = position;
        if (position.x + text.preferredWidth < 0)
        {
            Next();
        }
    }
}
