using UnityEngine;

/// <summary>
/// The UI manager: the current scene's UI controller and the preloader shown while waiting.
/// </summary>
public static class BMUI
{
	public static UIControllerBase CurrController { get; set; }

	public static PlayGameObjs PlayGameObjs { get; set; }

	public static bool IsPreloaderShowing { get; private set; }

	// While set, the screen takes no input (a server reply is awaited).
	public static bool IsScreenBlocked { get; set; }

	public static bool IsPortrait
	{
		get { return Screen.height > Screen.width; }
	}

	public static void ShowPreloader()
	{
		IsPreloaderShowing = true;
		Debug.Log("[BMUI] preloader shown");
	}

	public static void HidePreloader()
	{
		IsPreloaderShowing = false;
		Debug.Log("[BMUI] preloader hidden");
	}
}
