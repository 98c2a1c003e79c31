using UnityEngine;

/// <summary>
/// The quick-message panel: a tap on a message raises SignalOnClickBtn with it.
/// </summary>
public class ChatPanel : MonoBehaviour
{
	public MenuType Type;

	public event SignalOnClickBtnHandler SignalOnClickBtn;

	public void OnClickMsg(ChatMsgType type)
	{
		if (SignalOnClickBtn != null)
		{
			SignalOnClickBtn(type);
		}
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		SignalOnClickBtn = null;
	}

	public delegate void SignalOnClickBtnHandler(ChatMsgType type);
}
