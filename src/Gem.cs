using UnityEngine;
using ObvoVan.Gem;

/// <summary>
/// The framework's entry point, on the boot object: it creates and holds the services and ticks
/// the FSM each frame. The static classes of namespace ObvoVan.Gem forward to these values.
/// </summary>
public class Gem : MonoBehaviour
{
	public static Gem instance { get; private set; }

	public static bool HasInstance
	{
		get { return instance != null; }
	}

	public static FSMService FSM { get; private set; }

	public static SceneService Scene { get; private set; }

	public static LocaliseService Localise { get; private set; }

	public static LocalDBService LocalDB { get; private set; }

	public static SoundService SoundManager { get; private set; }

	public static SaveService Save { get; private set; }

	public static CatapultClient Catapult { get; private set; }

	public static RuntimePlatform Platform
	{
		get { return Application.platform; }
	}

	public void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		FSM = new FSMService();
		Scene = new SceneService();
		Localise = new LocaliseService();
		LocalDB = new LocalDBService();
		SoundManager = new SoundService();
		Save = new SaveService();
		Catapult = new CatapultClient();
	}

	public void Update()
	{
		Catapult.Update();
		FSM.Update();
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			FSM.Destroy();
			instance = null;
			FSM = null;
			Scene = null;
			Localise = null;
			LocalDB = null;
			SoundManager = null;
			Save = null;
			Catapult = null;
		}
	}
}
