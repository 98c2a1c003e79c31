using UnityEngine;

/// <summary>
/// Keeps its GameObject alive across scene loads.
/// </summary>
public class PersistentGameObject : MonoBehaviour
{
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
