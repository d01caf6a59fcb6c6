/// <summary>
/// One stored message. id is the sender; to is the receiver for messages the local player sent,
/// and stays empty for received ones.
/// </summary>
public class SmsClass
{
    public string name = "";
    public string id = "";
    public string content = "";
    public long time;
    public string to = "";
    public bool isRead;
}
