/// <summary>
/// Pairs a byte group id, default 0, with a name, default empty.
/// </summary>
public class GroupMap
{
    public byte groupId = 0;
    public string name = "";
}
