/// <summary>
/// Action codes sent as the first element of a "-1" request. The client names RenLuyenAdd but
/// nowhere shows its number: 38 is a stand-in value, not taken from the client.
/// </summary>
public enum ClientSendToServer
{
    RenLuyenAdd = 38
}
