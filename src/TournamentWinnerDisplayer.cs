/*
 * Awake adds a CanvasGroup when the object has none. SetPlayer writes the player's Key into
 * TxtName.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament winner's panel.
/// </summary>
public class TournamentWinnerDisplayer : MonoBehaviour
{
	public Text TxtName;

	public void Awake()
	{
		if (GetComponent<CanvasGroup>() == null)
		{
			gameObject.AddComponent<CanvasGroup>();
		}
	}

	public void SetPlayer(GamePlayer player, bool isMainPlayer)
	{
		TxtName.text = player.Key;
	}
}
