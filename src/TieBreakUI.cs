using TMPro;
using UnityEngine;

/// <summary>
/// The Game scene's tie-break panel: the solo score and the marker of the player's previous best.
/// </summary>
public class TieBreakUI : MonoBehaviour
{
	public Animator TieBreakScoreAnim;
	public TextMeshProUGUI TxtSoloTieBreakScore;
	public TextMeshProUGUI TxtSoloTieBreakScoreDesc;
	public TieBreakMarker PreviousTieBreakMarker;

	/// <summary>Marks the previous best score of the player on the level.</summary>
	public void ShowPreviousTieBreak(Level level, GamePlayer player, int previousScore)
	{
		PreviousTieBreakMarker.TxtRank.text = previousScore.ToClientFloat().FormatFloat();
		PreviousTieBreakMarker.gameObject.SetActive(true);
	}
}
