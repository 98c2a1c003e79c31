using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene's UI controller.
/// </summary>
public class GameUIController : UIControllerBase
{
	public PlayGameObjs PlayGameObjs;
	public TieBreakUI TieBreakUI;
	public Animator WallBrokenFX;
	public TutoUIController TutoUIController;
	public Text TxtFeedback;

	/// <summary>The tutorial's overlay is hidden until a tutorial shows it.</summary>
	public void Awake()
	{
		TutoUIController.gameObject.SetActive(false);
	}

	public void HideFeedbackText()
	{
		TxtFeedback.gameObject.SetActive(false);
	}

	/// <summary>Plays the wall-broken effect where the wall was.</summary>
	public void PlayWallBrokenFX(Vector3 worldPos)
	{
		WallBrokenFX.transform.position = worldPos;
		WallBrokenFX.SetTrigger("play");
	}
}
