using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// The player's gold and diamonds at the top of the screen.
/// </summary>
public class MoneyBarDisplayer : MonoBehaviour
{
	public Text TxtGold;
	public Text TxtDiamonds;

	/// <summary>Shows the player's money as it is now.</summary>
	public void UpdateIncMoneyManually()
	{
		Player player = Main.instance.Player;
		TxtGold.text = StringFormatUtil.FormatLong(player.MoneyPrimary);
		TxtDiamonds.text = StringFormatUtil.FormatLong(player.MoneySecondary);
	}
}
