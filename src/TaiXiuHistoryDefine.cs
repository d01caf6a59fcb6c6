/// <summary>
/// One personal bet record, read from the socket history array.
/// </summary>
public class TaiXiuHistoryDefine
{
    public long time;
    public int id;
    public byte status;
    public long bet;
    public bool tai;
    public long betwin;
    public string uid = "";
}
