using UnityEngine;

/// <summary>
/// The tutorial's coach: its pose, its pointer arm, and the animations that bring it in and out.
/// </summary>
public class TutoCoach : MonoBehaviour
{
	public LoadAnimation LoadAnim;
	public UnloadAnimation UnloadAnim;
	public GameObject RightArmLongPointer;

	public CoachState State { get; private set; }

	public void SetState(CoachState state)
	{
		State = state;
	}

	public void LookToRight()
	{
		transform.localScale = new Vector3(-1f, 1f, 1f);
	}
}
