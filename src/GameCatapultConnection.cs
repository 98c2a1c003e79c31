/// <summary>
/// The server events of the match being played, held as Main.instance.Catapult.Game: chat
/// messages sent, and those the server relays, which are kept in Player.Chat and signalled.
/// </summary>
public class GameCatapultConnection
{
	public const string EVENT_SEND_CHAT = "com.obvovan.masters.server.event.game.PlayerSendChatMsg";
	public const string EVENT_NOTIFY_CHAT = "com.obvovan.masters.server.event.game.NotifyChat";

	public event SignalOnChatHandler SignalOnChat;

	public GameCatapultConnection()
	{
		Gem.Catapult.AddCallback(EVENT_NOTIFY_CHAT, _onChat, false);
	}

	public void PlayerSendChatMsg(string gameKey, GameType gameType, ChatMsgType type)
	{
		ChatMsgDTO dto = new ChatMsgDTO();
		dto.GameKey = gameKey;
		dto.GameType = (int)gameType;
		dto.MsgType = (int)type;
		Gem.Catapult.Publish(EVENT_SEND_CHAT, dto, null);
	}

	private void _onChat(CEventDTO dto)
	{
		if (!dto.Validate<ChatMsgDTO>(true, true))
		{
			return;
		}
		ChatMsgDTO message = (ChatMsgDTO)dto.Attachment;
		if (Main.HasInstance && Main.instance.Player != null)
		{
			Main.instance.Player.Chat.AddMessage(message.GameKey, (ChatMsgType)message.MsgType, message.FromKey);
		}
		if (SignalOnChat != null)
		{
			SignalOnChat(message.FromKey, (ChatMsgType)message.MsgType);
		}
	}

	public delegate void SignalOnChatHandler(string playerKey, ChatMsgType type);
}
