using UnityEngine;
using ObvoVan.Gem;

/// <summary>
/// The framework's entry point, on the boot object: it creates and holds the services. The static
/// classes of namespace ObvoVan.Gem forward to these values.
/// </summary>
public class Gem : MonoBehaviour
{
	public static Gem instance { get; private set; }

	public static bool HasInstance
	{
		get { return instance != null; }
	}

	public static SoundService SoundManager { get; private set; }

	public void Awake()
	{
		instance = this;
		SoundManager = new SoundService();
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			SoundManager = null;
		}
	}
}
