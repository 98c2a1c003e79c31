using UnityEngine;

/// <summary>
/// The game's main object, on the boot object beside Gem: it creates the game's objects.
/// </summary>
public class Main : MonoBehaviour
{
	public static Main instance { get; private set; }

	public static bool HasInstance
	{
		get { return instance != null; }
	}

	public MainSounds MainSounds;

	public void Awake()
	{
		instance = this;
		_registerStates();
		Debug.Log("[Main] Awake: the game is up");
	}

	private void _registerStates()
	{
		Gem.FSM.AddState(new StateError());
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
