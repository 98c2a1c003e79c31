/// <summary>
/// Where the game goes back to when the connection drops: the state set in RETURN_TO_STATE.
/// </summary>
public static class DisconnectedManager
{
	public static string RETURN_TO_STATE;

	public static void Clear()
	{
		RETURN_TO_STATE = null;
	}
}
