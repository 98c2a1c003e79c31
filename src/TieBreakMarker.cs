using TMPro;
using UnityEngine;

/// <summary>
/// The marker that shows a ball's place in a tie-break; markers come up one after another,
/// DELAY_PER_POSITION_S apart, each animating for ANIMATION_TIME_S.
/// </summary>
public class TieBreakMarker : MonoBehaviour
{
	public const float ANIMATION_TIME_S = 0.5f;
	public const float DELAY_PER_POSITION_S = 0.25f;

	public TextMeshProUGUI TxtRank;

	public void Show(int rank, int count)
	{
		TxtRank.text = (rank + 1) + "/" + count;
		gameObject.SetActive(true);
	}
}
