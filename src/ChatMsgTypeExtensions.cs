using ObvoVan.Gem;

public static class ChatMsgTypeExtensions
{
	/// <summary>The message's text, from the strings file key "CHAT_MSG_" and its name.</summary>
	public static string Translate(this ChatMsgType type)
	{
		return Localise.Get("CHAT_MSG_" + type);
	}
}
