using UnityEngine;

/// <summary>
/// A chat message received in a match: its kind, who sent it, and when (game time).
/// </summary>
public class ChatMessage
{
	public ChatMsgType msgType;
	public string fromKey;
	public float time;
}
