/// <summary>
/// Why a connection dropped; RECONNECTING is the only reason defined.
/// </summary>
public enum CDisconnectReason
{
	RECONNECTING
}
