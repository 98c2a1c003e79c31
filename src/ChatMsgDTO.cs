/// <summary>
/// A chat message of a match, sent by the player or relayed by the server.
/// </summary>
public class ChatMsgDTO : CDTOBase
{
	public string GameKey;
	public int GameType;
	public int MsgType;
	public string FromKey;

	public ChatMsgDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.game.dto.ChatMsgDTO";
	}
}
