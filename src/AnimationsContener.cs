using UnityEngine;

/// <summary>
/// The coin and player animations over a player's slot.
/// </summary>
public class AnimationsContener : MonoBehaviour
{
	public Animator CoinsAnimator;
	public Animator PlayerAnimator;

	public void PlayCoinsAnimation()
	{
		CoinsAnimator.SetTrigger("play");
	}

	public void PlayPlayerAnimation()
	{
		PlayerAnimator.SetTrigger("play");
	}
}
