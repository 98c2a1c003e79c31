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

	private static void _track(string eventName)
	{
		Debug.Log("[Tracking] " + eventName);
	}
}
