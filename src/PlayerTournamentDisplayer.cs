using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A finalist's panel in the tournament room, with the gold and XP won.
/// </summary>
public class PlayerTournamentDisplayer : MonoBehaviour
{
	public string PlayerKey;
	public Text TxtGains;

	public void ShowGains(long gold, long xp)
	{
		TxtGains.text = "+" + gold + " / +" + xp + "XP";
		TxtGains.gameObject.SetActive(true);
	}
}
