using UnityEngine;

/// <summary>
/// The chat button of a match screen: it opens the chat panel; ChatMsgDisplayer is the bubble
/// prefab a message is shown in.
/// </summary>
public class ChatButton : MonoBehaviour
{
	public ChatPanel Chat;
	public ChatMsgDisplayer ChatMsgDisplayerPrefab;

	public GameObject ChatMsgDisplayer
	{
		get { return ChatMsgDisplayerPrefab.gameObject; }
	}

	public void Init()
	{
		Chat.gameObject.SetActive(false);
	}

	public void OnClick()
	{
		Chat.gameObject.SetActive(!Chat.gameObject.activeSelf);
	}
}
