using UnityEngine;

/// <summary>
/// A chat message received in a match: the match's game key, its kind, who sent it, and when (game
/// time).
/// </summary>
public class ChatMessage
{
	public string gameKey;
	public ChatMsgType msgType;
	public string fromKey;
	public float time;
}
