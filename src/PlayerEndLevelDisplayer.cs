/*
 * Init binds a player key and resets the winner marks. A click on the add-friend button raises
 * SignalOnClickAddFriend with that key and the displayer itself, so a handler shared by several
 * displayers can tell them apart.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's result in the players room: score, winner marks, and the add-friend button.
/// </summary>
public class PlayerEndLevelDisplayer : MonoBehaviour
{
	public Button BtnAddFriends;
	public Text TextScore;
	public GameObject BorderWinner;
	public GameObject AnimationWinner;
	public Text TextVictoryState;

	private string m_playerKey;

	public event SignalOnClickAddFriendHandler SignalOnClickAddFriend;

	public void Init(string playerKey)
	{
		m_playerKey = playerKey;
		BorderWinner.SetActive(false);
		AnimationWinner.SetActive(false);
		TextVictoryState.text = string.Empty;
		// Clearing first keeps a repeated Init from stacking listeners and raising the signal
		// twice. Init does not reactivate a button that HideAddFriendButton has hidden.
		BtnAddFriends.onClick.RemoveAllListeners();
		BtnAddFriends.onClick.AddListener(_onClickAddFriend);
	}

	public void HideAddFriendButton()
	{
		BtnAddFriends.gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		SignalOnClickAddFriend = null;
	}

	private void _onClickAddFriend()
	{
		if (SignalOnClickAddFriend != null)
		{
			SignalOnClickAddFriend(m_playerKey, this);
		}
	}

	public delegate void SignalOnClickAddFriendHandler(string playerKey, PlayerEndLevelDisplayer displayer);
}
