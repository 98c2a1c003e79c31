/// <summary>
/// Where the game goes back to when the connection drops: it disconnects and logs in again, then
/// goes on to the state set in RETURN_TO_STATE.
/// </summary>
public static class DisconnectedManager
{
	public static string RETURN_TO_STATE;

	public static void OnConnectionLost()
	{
		ObvoVan.Gem.FSM.GetState<StateDisconnect>().DisconnectReason = CDisconnectReason.RECONNECTING;
		ObvoVan.Gem.FSM.ChangeState("Disconnect", "Login");
	}

	public static void Clear()
	{
		RETURN_TO_STATE = null;
	}
}
