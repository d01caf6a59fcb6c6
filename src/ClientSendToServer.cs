/// <summary>
/// Action codes sent as the first element of a "-1" request. RenLuyenAdd takes the next code after
/// the ones the other "-1" requests already send (up to 37).
/// </summary>
public enum ClientSendToServer
{
    RenLuyenAdd = 38
}
