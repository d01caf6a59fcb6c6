/// <summary>
/// One entry of the socket bet list: side flag, amount, bettor uid.
/// </summary>
public class DefineTaiXiuCuoc
{
    public bool tai;
    public long bet;
    public string uid = "";
}
