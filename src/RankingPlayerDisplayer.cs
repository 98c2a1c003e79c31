using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of a ranking row: the player's ranking and name, blanked by Clear.
/// </summary>
public class RankingPlayerDisplayer : MonoBehaviour
{
	public Text TxtRanking;
	public Text TxtName;

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
		TxtRanking = null;
		TxtName = null;
	}

	public virtual void Clear()
	{
		TxtRanking.text = string.Empty;
		TxtName.text = string.Empty;
	}
}
