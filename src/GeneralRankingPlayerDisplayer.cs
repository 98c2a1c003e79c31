using TMPro;
using UnityEngine;

/// <summary>
/// A player's row in a ranking: the overall ranking, the player's name and score, and a highlight
/// for the main player.
/// </summary>
public class GeneralRankingPlayerDisplayer : MonoBehaviour
{
	public TextMeshProUGUI TxtRanking;
	public TextMeshProUGUI TxtName;
	public TextMeshProUGUI TxtScore;
	public GameObject MainPlayerHighlight;

	public int OverallRanking { get; set; }

	public void SetPlayer(UserSpecialGroupsDTO player)
	{
		TxtRanking.text = OverallRanking.ToString();
		TxtName.text = PlayerNicknameUtil.GetNicknameForDisplay(player);
		TxtScore.text = StringFormatUtil.FormatInteger(player.Score);
		MainPlayerHighlight.SetActive(player.IsMainPlayer);
	}
}
