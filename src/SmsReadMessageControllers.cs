/*
 * Shows one conversation as message bubbles and sends what the player types. Open stores the
 * conversation id, then Read rebuilds the bubbles from SmsListControllers and marks them read.
 * While the box is active, SmsListControllers.InsertFromChat checks GetIDView and appends new
 * messages through InsertMessage. Send routes the text to a different socket channel depending on
 * the conversation id.
 */
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using Script.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SmsReadMessageControllers : BoxBase
{
    [SerializeField] private ScrollRect content;
    [SerializeField] private SmsChildViewMessages demoForMe;
    [SerializeField] private SmsChildViewMessages demo;
    [SerializeField] public static SmsReadMessageControllers Instance;
    [SerializeField] private TMP_InputField input;
    private string _id = "";
    private System.Collections.Generic.List<SmsChildViewMessages> _list = new();
    private void Awake()
    {
        Instance = this;
    }
    public string GetIDView()
    {
        return _id;
    }
    public void InsertMessage(SmsClass t)
    {
        SmsChildViewMessages tt;
        // A message counts as the player's own when its id or its name matches the local player;
        // own bubbles use demoForMe and show only the text, while others get "name (time): text".
        if (t.id == Cache.Id || t.name == Cache.My.My.name)
        {
            tt = Instantiate(demoForMe, content.content.transform);
        }
        else
        {
            tt = Instantiate(demo, content.content.transform);
        }
        tt.gameObject.SetActive(true);
        if (t.id == Cache.Id || t.name == Cache.My.My.name)
        {
            tt.UpdateContent(t.content);
        }
        else
        {
            tt.UpdateContent(t.name + " (" + Cover.CoverTime(t.time) + "): " + t.content);
        }
        _list.Add(tt);
        View.MoveBottom(content);
    }
    private void Read()
    {
        ResetData();
        var arr = SmsListControllers.Instance.GetList(_id);
        foreach (var t in arr)
        {
            // Each message read here for the first time lowers the unread counter once.
            if (!t.isRead)
                SmsListControllers.Instance.UpdateCount(-1);
            t.isRead = true;
            InsertMessage(t);
        }
    }
    private void ResetData()
    {
        foreach (var t in _list)
        {
            Destroy(t.gameObject);
        }
        _list.Clear();
    }
    public override void Open(string id)
    {
        tab.SetActive(false);
        _id = id;
        Read();
        // The templates are hidden after Read; each copy made from them is activated on its own in
        // InsertMessage.
        demoForMe.gameObject.SetActive(false);
        demo.gameObject.SetActive(false);
    }
    public void Send()
    {
        if (input.text == "") return;
        // Text longer than 400 characters is rejected and stays in the input field.
        if (input.text.Length <= 0 || input.text.Length > 400) return;
        if (_id == "-2760")
        {
            Socket.Send("-9", new JArray() {
                7,input.text
            });
        }
        else if (_id == "-276")
        {
            Socket.Send("-7", new JArray() {
                6,input.text
            });
        }
        else if (_id == "-999")
        {
            Socket.Send("-2", new JArray()
            {
                4,
                input.text,
            });
        }
        else
        {
            // Direct messages are stored locally first with sendTo set to _id, so they start as
            // read and, with this box active on _id, appear here at once.
            SmsListControllers.Instance.InsertFromChat(Cache.My.My.name, Cache.My.My.id, input.text, _id);
            Socket.Send("-1", new JArray()
            {
                28,
                _id,
                input.text,
            });
        }
        input.text = "";
    }
}
