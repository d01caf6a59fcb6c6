using Script.Evtavel;

/// <summary>
/// Cost and gain of raising one training stat (an entry of Cache.RenLuyen) by a number of steps.
/// Can is the training points spent, Nhan the stat points received.
/// </summary>
public class RenLuyenClass
{
    public long Can;
    public long Nhan;

    /// <summary>
    /// Each step gives one stat point, and the step from value v to v + 1 costs v + 1 points, so a
    /// stat gets dearer the higher it is. For example, value 10 raised by 3 costs 11 + 12 + 13 = 36.
    /// An unknown index or a step count below 1 gives 0 for both, which the buttons treat as an
    /// error.
    /// </summary>
    public static RenLuyenClass KetQua(sbyte index, long sublevel, short point = 1)
    {
        RenLuyenClass rs = new RenLuyenClass();
        if (index < 0 || index >= Cache.RenLuyen.Count || point <= 0)
        {
            return rs;
        }

        if (sublevel < 0)
        {
            sublevel = 0;
        }

        rs.Nhan = point;
        rs.Can = point * sublevel + (long)point * (point + 1) / 2;
        return rs;
    }
}
