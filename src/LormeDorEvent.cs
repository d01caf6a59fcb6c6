/// <summary>
/// Event codes a skill passes to choose how a player's hit is shown.
/// </summary>
public static class LormeDorEvent
{
    // VangMau la kieu mau mac dinh, kieu khac dung ban "2"
    public enum PlayerEventAction : byte
    {
        VangMau = 0
    }
}
