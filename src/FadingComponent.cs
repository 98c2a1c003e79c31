using UnityEngine;

/// <summary>
/// Fades its object in, from Alpha to 1, once enabled.
/// </summary>
public class FadingComponent : MonoBehaviour
{
	public float Duration = 0.5f;

	public float Alpha { get; set; }

	public void Update()
	{
		Alpha = Mathf.Clamp01(Alpha + Time.deltaTime / Duration);
	}
}
