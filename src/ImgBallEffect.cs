using UnityEngine;

/// <summary>
/// Turns the ball's image while enabled.
/// </summary>
public class ImgBallEffect : MonoBehaviour
{
	public float DegreesPerSecond = 90f;

	public void Update()
	{
		transform.localRotation = transform.localRotation * Quaternion.AngleAxis(DegreesPerSecond * Time.deltaTime, Vector3.back);
	}
}
