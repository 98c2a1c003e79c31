/*
 * Each Track method builds one event string and hands it to _track, which only writes it to the
 * Unity log. For example, TrackInviteFriends("Friends", 3, true) logs "[Tracking] invite_friends
 * Friends 3 facebook".
 */
using UnityEngine;

/// <summary>
/// The game's analytics, held as Main.instance.Tracking; an event tracked is logged.
/// </summary>
public class Tracking
{
	public void TrackLinkFacebook()
	{
		_track("link_facebook");
	}

	public void TrackTutoFinishState(TutoState state, int numShots)
	{
		_track("tuto_finish " + state.ToTrackingString() + " shots " + numShots);
	}

	public void TrackAIBtnBack()
	{
		_track("ai_btn_back");
	}

	public void TrackAIBtnNewGame()
	{
		_track("ai_btn_new_game");
	}

	public void TrackInviteFriends(string stateName, int count, bool isFromFacebook)
	{
		_track("invite_friends " + stateName + " " + count + (isFromFacebook ? " facebook" : ""));
	}

	private static void _track(string eventName)
	{
		Debug.Log("[Tracking] " + eventName);
	}
}
