using UnityEngine;

/// <summary>
/// The UI controller of a scene, bound to BMUI.CurrController when its state begins.
/// </summary>
public class UIControllerBase : MonoBehaviour
{
	// Shown when another player invites this one to a game.
	public GamePopup PopupPlayerChallenge;

	public virtual void Init()
	{
	}

	public virtual void OnDestroy()
	{
	}

	protected virtual void _showPopupPlayerChallenge(NotifyInvitedGameDTO dto)
	{
		PopupPlayerChallenge.SignalOnHide -= _onHidePopupPlayerChallenge;
		PopupPlayerChallenge.SignalOnHide += _onHidePopupPlayerChallenge;
		PopupPlayerChallenge.Show();
	}

	protected virtual void _onHidePopupPlayerChallenge()
	{
		PopupPlayerChallenge.SignalOnHide -= _onHidePopupPlayerChallenge;
	}
}
