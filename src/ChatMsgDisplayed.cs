using UnityEngine;

/// <summary>
/// A player's chat slot: the bubble shown, which times out after PlayerChat.LIFE_TIME_S.
/// </summary>
public class ChatMsgDisplayed
{
	private ChatMsgDisplayer m_chatMsgDisplayer;
	private float m_time;

	public ChatMsgDisplayer ChatMsgDisplayer
	{
		set
		{
			DestroyChatMsg();
			m_chatMsgDisplayer = value;
			m_time = 0f;
		}
	}

	public bool IsTimeOut
	{
		get { return m_chatMsgDisplayer != null && m_time >= PlayerChat.LIFE_TIME_S; }
	}

	public void Update()
	{
		if (m_chatMsgDisplayer != null)
		{
			m_time += Time.deltaTime;
		}
	}

	public void DestroyChatMsg()
	{
		if (m_chatMsgDisplayer != null)
		{
			Object.Destroy(m_chatMsgDisplayer.gameObject);
			m_chatMsgDisplayer = null;
		}
	}
}
