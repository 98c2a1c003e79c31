/*
 * Shows a rank's display number and notches as text and, when the rank changes, fires an animator
 * trigger chosen by comparing the new place with the old one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's rank and notches, and the move from one rank to another.
/// </summary>
public class PlayerRankingDisplayer : MonoBehaviour
{
	public Text TxtRank;
	public Text TxtNotches;
	public Animator Animator;

	public bool ShouldPlaySounds { get; set; }

	public UserDTO Player
	{
		set { SetPlayerRank(value != null ? value.PlayerRank : null); }
	}

	public void SetPlayerRank(PlayerRank rank)
	{
		TxtRank.text = rank != null ? rank.RankDisplayNum.ToString() : string.Empty;
		TxtNotches.text = rank != null ? rank.Notches.ToString() : string.Empty;
	}

	public void UpdateRank(PlayerRank from, PlayerRank to)
	{
		// A lower new place (RankID 3 to 2, or a null new rank) gives "down"; an equal place also
		// gives "up".
		Animator.SetTrigger(PlayerRank.Compare(to, from) < 0 ? "down" : "up");
		SetPlayerRank(to);
	}

	public void StopAnimation()
	{
		Animator.SetTrigger("stop");
	}
}
