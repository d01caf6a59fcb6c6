/*
 * Stores every SMS message in memory, groups them into conversations and rebuilds the list of
 * conversation rows. Messages enter through InsertFromChat, either directly, through Add, or from
 * socket arrays in InsertFromSocketIO. Each insert may mark the message read, raise the shared
 * unread counter, feed the open read box and show the popup. UpdateList then destroys the old rows
 * and instantiates one SmsChildListControllers per conversation from the demo template. The unread
 * counter is shared with the row and read-box controllers through UpdateCount, which toggles the
 * "listsms" tween on RightUIGroup.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.BoxUI;
using Script.Main.Player;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a player id with a display name; kept in _nameUid so rows for outgoing conversations can
/// be labelled.
/// </summary>
public class SmsPlayersInfomation
{
    public string name;
    public string id;
}
public class SmsListControllers : BoxBase
{
    [SerializeField] private GameObject Content;
    [SerializeField] private GameObject demo;
    public static SmsListControllers Instance;
    /// <summary>
    /// Number of unread messages, kept at zero or above by UpdateCount.
    /// </summary>
    private short _count;
    private List<SmsClass> _smsClasses = new();
    private List<SmsPlayersInfomation> _nameUid = new();
    private List<SmsChildListControllers> _list = new();

    /// <summary>
    /// FindAll builds a new list, but its elements are the stored SmsClass objects, so callers that
    /// set isRead change the stored messages.
    /// </summary>
    public List<SmsClass> GetList(string id)
    {
        return _smsClasses.FindAll(e => e.id == id || e.to == id);
    }
    /// <summary>
    /// Returns the backing list itself; DeleteSms removes from it directly.
    /// </summary>
    public List<SmsClass> GetList()
    {
        return _smsClasses;
    }
    public void ResetDataSMS()
    {
        _smsClasses.Clear();
        // Setting 1 and then subtracting 1 leaves the counter at 0 while going through
        // UpdateCount, so the "listsms" tween is stopped.
        _count = 1;
        UpdateCount(-1);
    }
    public void UpdateCount(short t)
    {
        // Negative totals are clamped to 0; any count of 1 or more keeps the tween running.
        _count += t;
        if (_count < 0) _count = 0;
        if (_count >= 1)
        {
            RightUIGroup.Static.StartTween("listsms");
        }
        else
        {
            RightUIGroup.Static.StopTween("listsms");
        }
    }
    public void Add(string namePlayer, string uid, string content, string sendTo = "")
    {
        InsertFromChat(namePlayer, uid, content, sendTo);
    }
    /// <summary>
    /// Content arrives as fields separated by '|': the first field picks a localized template and
    /// the others fill its placeholders, e.g. "kick|A|B" gives the clan_kick_chat text with "%"
    /// replaced by A and "$" by B. Text with fewer than two fields, or with an unmatched first
    /// field, is returned as given.
    /// </summary>
    private string HanleContentClan(string content)
    {
        string[] ss = content.Split('|');
        if (ss.Length < 2) return content;
        string ten = ss[1];
        if (ss[0] == "xin")
        {
            content = Msg.Sub("clan_chat_xinvao");
            content = content.Replace("TEN", ten);
        }
        if (ss[0] == "duyet")
        {
            content = Msg.Sub("clan_chat_duyet");
            content = content.Replace("$", ten);
            content = content.Replace("%", ss[2]);
        }
        if (ss[0] == "kick")
        {
            content = Msg.Sub("clan_kick_chat");
            content = content.Replace("%", ten);
            content = content.Replace("$", ss[2]);
        }
        if (ss[0] == "out")
        {
            content = Msg.Sub("clan_out_chat");
            content = content.Replace("%", ten);
        }
        if (ss[0] == "moi")
        {
            content = Msg.Sub("clan_moi_chat");
            content = content.Replace("$", ten);
            content = content.Replace("%", ss[2]);
        }
        if (ss[0] == "moi_no")
        {
            content = Msg.Sub("clan_moi_tuchoi_chat");
            content = content.Replace("@", ten);
        }
        if (ss[0] == "moi_ok")
        {
            content = Msg.Sub("clan_moi_dongY_chat");
            content = content.Replace("@", ten);
        }
        if (ss[0] == "set_mem")
        {
            content = Msg.Sub("clan_set_mem_chat");
            content = content.Replace("$", ss[2]);
            content = content.Replace("%", ss[1]);
        }
        if (ss[0] == "set_hoatieu")
        {
            content = Msg.Sub("clan_set_ht_chat");
            content = content.Replace("$", ss[2]);
            content = content.Replace("%", ss[1]);
        }
        if (ss[0] == "set_tp")
        {
            content = Msg.Sub("clan_set_tp_chat");
            content = content.Replace("$", ss[2]);
            content = content.Replace("%", ss[1]);
        }
        if (ss[0] == "set_tt")
        {
            content = Msg.Sub("clan_set_tt_chat");
            content = content.Replace("$", ss[2]);
            content = content.Replace("%", ss[1]);
        }
        return content;
    }
    public void InsertFromChat(string namePlayer, string uid, string content, string sendTo = "", long time = 0, bool view = false)
    {
        // Only messages carrying this uid together with the "ADMIN" name are rewritten through
        // HanleContentClan.
        if (uid == "-276" && namePlayer == "ADMIN")
        {
            content = HanleContentClan(content);
        }
        // The first name seen for a uid is kept; later names for the same uid are ignored.
        if (_nameUid.Find(x => x.id == uid) == null)
        {
            _nameUid.Add(new() { id = uid, name = namePlayer });
        }
        SmsClass t = new()
        {
            name = namePlayer,
            id = uid,
            content = content,
            time = time == 0 ? Function.DateNow() : time,
            to = sendTo,
            isRead = false
        };
        // Outgoing messages (non-empty sendTo) and those inserted with view set start as read.
        if (sendTo != "" | view)
        {
            t.isRead = true;
        }
        // If the read box is open on this conversation, the message is shown there at once and
        // counts as read, so it does not raise the unread counter.
        if (SmsReadMessageControllers.Instance.gameObject.activeSelf)
        {
            if (SmsReadMessageControllers.Instance.GetIDView() == uid || SmsReadMessageControllers.Instance.GetIDView() == sendTo)
            {
                SmsReadMessageControllers.Instance.InsertMessage(t);
                t.isRead = true;
            }
        }
        // Unread messages other than those under uid "-999" raise the counter and show the popup
        // through SmsShowNewData.
        if (uid != "-999" && !t.isRead)
        {
            UpdateCount(1);
            SmsShowNewData.Static.UpdateContent(namePlayer, content, uid);
        }
        _smsClasses.Add(t);
        // Rows are rebuilt here only while the list box is visible; Open rebuilds them when it is
        // shown.
        if (gameObject.activeSelf)
        {
            UpdateList();
        }
    }
    /// <summary>
    /// Expects [name, uid, content, time]; sendTo is empty, so the message is treated as incoming.
    /// </summary>
    public void InsertFromSocketIO(JArray t)
    {
        string name = Cover.String(t[0]);
        string uid = Cover.String(t[1]);
        string content = Cover.String(t[2]);
        long time = Cover.Long(t[3]);
        InsertFromChat(name, uid, content, "", time);
    }
    /// <summary>
    /// Expects t[0] to be an array of [uid, name] pairs; uids already known keep their existing
    /// name, then the rows are rebuilt so placeholder names can be replaced.
    /// </summary>
    public void InsertPlayerFromSocketIO(JArray t)
    {
        List<JArray> arr = t[0].ToObject<List<JArray>>();
        foreach (JArray item in arr)
        {
            string uid = Cover.String(item[0]);
            string name = Cover.String(item[1]);
            if (_nameUid.Find(x => x.id == uid) == null)
            {
                _nameUid.Add(new() { id = uid, name = name });
            }
        }
        UpdateList();
    }
    /// <summary>
    /// Walks messages in insertion order and opens one row per key: the recipient (t.to) for
    /// messages this player sent to someone, otherwise the sender id. Messages from this player
    /// with an empty to are skipped. For example, a message from A and this player's reply to A
    /// both map to key A and give a single row. checkExist and arrName always grow together, so
    /// index i in both refers to the same row.
    /// </summary>
    public void UpdateList()
    {
        ResetData();
        List<string> checkExist = new();
        List<string> arrName = new();
        List<string> arrUid = new();
        foreach (var t in _smsClasses)
        {
            if (!checkExist.Contains(t.id) && !checkExist.Contains(t.to))
            {
                if (t.id == Cache.Id && t.to != "")
                {
                    checkExist.Add(t.to);
                    string name = "";
                    // get name from data
                    var finded = _nameUid.Find(x => x.id == t.to);
                    if (finded != null)
                    {
                        name = finded.name;
                    }
                    else
                    {
                        // With no stored name, the name of a loaded player object is used and
                        // cached; failing that, a placeholder is shown and the uid is queued for
                        // the request below.
                        PlayerBase playerBase = CallUI.GetMy(t.to);
                        if (playerBase)
                        {
                            name = playerBase.My.name;
                            _nameUid.Add(new() { id = t.to, name = name });
                        }
                        else
                        {
                            name = Msg.Sub("chat_noname");
                            if (!arrUid.Contains(t.to))
                            {
                                arrUid.Add(t.to);
                            }
                        }
                    }
                    arrName.Add(name);
                }
                else if (t.id != Cache.Id)
                {
                    checkExist.Add(t.id);
                    arrName.Add(t.name);
                }
            }
        }
        // One request lists every uid whose name could not be resolved in this pass.
        if (arrUid.Count >= 1)
        {
            Socket.Send("-1", new JArray() {
                29, new JArray(arrUid)
            });
        }
        for (int i = 0; i < checkExist.Count; i++)
        {
            GameObject e = Instantiate(demo, Content.transform);
            e.SetActive(true);
            SmsChildListControllers script = e.GetComponent<SmsChildListControllers>();
            script.UpdateId(checkExist[i]);
            // These special ids take localized labels instead of a collected name.
            if (checkExist[i] == "-276")
            {
                script.UpdateName(Msg.Sub("clan_chat_bang"));
            }
            else if (checkExist[i] == "-2760")
            {
                script.UpdateName(Msg.Sub("gr_chat"));
            }
            else if (checkExist[i] == "-999")
            {
                script.UpdateName(Msg.Sub("sms_all"));
            }
            else
            {
                script.UpdateName(arrName[i]);
            }
            _list.Add(script);
        }
    }
    private void ResetData()
    {
        foreach (SmsChildListControllers t in _list)
        {
            Destroy(t.gameObject);
        }
        _list.Clear();
    }
    private void Awake()
    {
        // The template row is hidden so only the instantiated copies appear; Instance is set here,
        // so other controllers can reach this box only after Awake.
        demo.SetActive(false);
        Instance = this;
    }
    public void OpenSms()
    {
        CallUI.OpenBox("sms", "listsms");
    }
    public override void Open()
    {
        // Scrolls the list to the top; the ScrollRect sits two levels above Content.
        View.MoveTop(Content.transform.parent.transform.parent.GetComponent<ScrollRect>());
        tab.SetActive(false);
        UpdateList();
    }
}
