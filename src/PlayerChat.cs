using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat messages the player has received; a message lives for LIFE_TIME_S seconds, and only in
/// the player's current game.
/// </summary>
public class PlayerChat
{
	public const float LIFE_TIME_S = 5f;

	private readonly List<ChatMessage> m_messages = new List<ChatMessage>();

	public void AddMessage(string gameKey, ChatMsgType msgType, string fromKey)
	{
		m_messages.Add(new ChatMessage { gameKey = gameKey, msgType = msgType, fromKey = fromKey, time = Time.time });
	}

	public List<ChatMessage> GetLivingMessages()
	{
		Game game = Main.instance.Player.CurrGame;
		m_messages.RemoveAll(message => Time.time - message.time > LIFE_TIME_S || game == null || message.gameKey != game.Key);
		return new List<ChatMessage>(m_messages);
	}
}
