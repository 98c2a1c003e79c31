using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chat bubble.
/// </summary>
public class ChatMsgDisplayer : MonoBehaviour
{
	public Text TxtMsg;
	public Image ImgBg;

	public string Text
	{
		set { TxtMsg.text = value; }
	}

	/// <summary>Places the bubble; the alternate placement points it the other way.</summary>
	public void PositionDisplayerInPlayersRoom(Vector3 pos, bool isAlternate, bool isInPlayersRoom)
	{
		transform.localPosition = pos;
		transform.localScale = new Vector3(isAlternate ? -1f : 1f, 1f, 1f);
	}

	public void SetColour(Color colour)
	{
		ImgBg.color = colour;
	}
}
