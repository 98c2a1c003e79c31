using UnityEngine;

/// <summary>
/// The victory fireworks, shown in Contener for MAX_TIME_FIREWORK seconds.
/// </summary>
public class FireworkSystem : MonoBehaviour
{
	public float MAX_TIME_FIREWORK = 5f;

	public GameObject Contener { get; set; }

	public void Stop()
	{
		gameObject.SetActive(false);
	}
}
