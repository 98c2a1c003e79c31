/// <summary>
/// Mode of the players room; WaitForServerMsg opens it as END_GAME_ROOM.
/// </summary>
public enum PlayersRoomState
{
	NONE,
	END_GAME_ROOM
}
