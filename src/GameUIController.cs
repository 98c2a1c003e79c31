using UnityEngine;

/// <summary>
/// The Game scene's UI controller.
/// </summary>
public class GameUIController : UIControllerBase
{
	public PlayGameObjs PlayGameObjs;
	public TieBreakUI TieBreakUI;
	public Animator WallBrokenFX;

	/// <summary>Plays the wall-broken effect where the wall was.</summary>
	public void PlayWallBrokenFX(Vector3 worldPos)
	{
		WallBrokenFX.transform.position = worldPos;
		WallBrokenFX.SetTrigger("play");
	}
}
