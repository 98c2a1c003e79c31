using UnityEngine;

/// <summary>
/// A short message shown over the screen for a while.
/// </summary>
public static class UIMessageInfo
{
	public static void Show(string text, float duration)
	{
		Debug.Log("[UIMessageInfo] " + text + " (" + duration + " s)");
	}
}
