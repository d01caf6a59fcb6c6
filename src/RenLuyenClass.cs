using Script.Evtavel;

/// <summary>
/// What raising one training stat (an entry of Cache.RenLuyen) by a number of steps shows on the
/// buttons: Can the training points spent, Nhan the stat points received. The client holds no cost
/// table (the entries carry only key, sprite and maximum), so a step is one point for one point and
/// the server decides. An unknown index or a step count below 1 gives 0 for both, which the buttons
/// treat as an error.
/// </summary>
public class RenLuyenClass
{
    public long Can;
    public long Nhan;

    public static RenLuyenClass KetQua(sbyte index, long sublevel, short point = 1)
    {
        RenLuyenClass rs = new RenLuyenClass();
        if (index < 0 || index >= Cache.RenLuyen.Count || point <= 0)
        {
            return rs;
        }

        rs.Nhan = point;
        rs.Can = point;
        return rs;
    }
}
