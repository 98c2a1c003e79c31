using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's picture with the player's name under it.
/// </summary>
public class PlayerImageDisplayer : MonoBehaviour
{
	public Image ImgPlayer;
	public TextMeshProUGUI TxtName;

	public void SetPlayer(Player player)
	{
		TxtName.text = PlayerNicknameUtil.GetNicknameForDisplay(player);
	}
}
