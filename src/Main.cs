/*
 * Awake sets the static instance, builds the services, gives Catapult its connections, creates a
 * PurchaseManager on iPhone only and registers the states. Start, which Unity calls after Awake,
 * then enters Login, so the states and connections are in place before the first change. Update
 * steps a Tutorial once StartTutorial has made one.
 */
using UnityEngine;
using ObvoVan.Gem;

/// <summary>
/// The game's main object, on the boot object beside Gem: it creates the game's objects, registers
/// the states and starts the FSM at Login.
/// </summary>
public class Main : MonoBehaviour
{
	/// <summary>
	/// Only the object that set instance clears it in OnDestroy, so destroying a Main that is no
	/// longer the instance leaves instance alone.
	/// </summary>
	public static Main instance { get; private set; }

	public static bool HasInstance
	{
		get { return instance != null; }
	}

	private const string TUTORIAL_COURSE = "Course.Tutorial";

	public MainSounds MainSounds;

	public Player Player { get; set; }

	public FacebookSocial Social { get; private set; }

	public Tracking Tracking { get; private set; }

	/// <summary>
	/// Null on every platform but iPhone, which is why OnDestroy checks it before calling Destroy.
	/// </summary>
	public PurchaseManager PurchaseManager { get; private set; }

	public Tutorial Tutorial { get; set; }

	public PackProductsManager PackProductsManager { get; private set; }

	public SpecialManager SpecialManager { get; private set; }

	public UserDB UserDB { get; private set; }

	// The device's country, as its region settings give it.
	public string Country
	{
		// For example "FR" for a French region.
		get { return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName; }
	}

	// The game's language: its one strings file is English.
	public string Lang
	{
		get { return "en"; }
	}

	public CatapultClient Catapult
	{
		get { return Gem.Catapult; }
	}

	public void Awake()
	{
		instance = this;
		Social = new FacebookSocial();
		Tracking = new Tracking();
		PackProductsManager = new PackProductsManager();
		SpecialManager = new SpecialManager();
		UserDB = new UserDB();
		Catapult.Special = new SpecialCatapultConnection();
		Catapult.GameOfCrowns = new GOCCatapultConnection();
		Catapult.DailyChallenge = new DailyChallengeCatapultConnection();
		Catapult.Purchase = new PurchaseCatapultConnection();
		Catapult.Promotion = new PromotionCatapultConnection();
		Catapult.Game = new GameCatapultConnection();
		if (Gem.Platform == RuntimePlatform.IPhonePlayer)
		{
			PurchaseManager = new PurchaseManagerIOS();
		}
		// The FSM finds states by the name each one passes to its base, as StateWaitForServerMsg
		// passes "WaitForServerMsg". A state registered under a name already used replaces the
		// earlier one.
		_registerStates();
		Debug.Log("[Main] Awake: the game is up");
	}

	public void Start()
	{
		Gem.FSM.ChangeState("Login");
	}

	public void Update()
	{
		if (Tutorial != null)
		{
			Tutorial.Update();
		}
	}

	/// <summary>Starts the first-time player's tutorial game on the tutorial course.</summary>
	public void StartTutorial()
	{
		// Needs Player to be set. With the key "Player.1000", the game key is
		// "Game.Tutorial.Player.1000". The Tutorial is created before the change to BuildLevel, so
		// Update steps it from the next frame on.
		Player.CurrGame = Game.CreateForMainPlayer("Game.Tutorial." + Player.Key, GameType.QUICK_GAME, LocalDB.Get<Course>(TUTORIAL_COURSE), Player.Key, null);
		Tutorial = new Tutorial();
		Gem.FSM.ChangeState("BuildLevel");
	}

	private void _registerStates()
	{
		Gem.FSM.AddState(new StateError());
		Gem.FSM.AddState(new StateLogin());
		Gem.FSM.AddState(new StateDisconnect());
		Gem.FSM.AddState(new StateLinkToFacebook());
		Gem.FSM.AddState(new StateLogoutFacebook());
		Gem.FSM.AddState(new StateConnectFacebook());
		Gem.FSM.AddState(new StateInitTieBreakResult());
		Gem.FSM.AddState(new StateZoomTieBreak());
		Gem.FSM.AddState(new StateShowTieBreakGhost());
		Gem.FSM.AddState(new StateShowTieBreakMarkers());
		Gem.FSM.AddState(new StateResultsTieBreak());
		Gem.FSM.AddState(new StateWaitForServerMsg());
		Gem.FSM.AddState(new StateBallMoving());
		Gem.FSM.AddState(new StatePlayersRoom());
		Gem.FSM.AddState(new StateCleanUpGame());
		Gem.FSM.AddState(new StateFriends());
		Gem.FSM.AddState(new StateBuildLevel());
		Gem.FSM.AddState(new StateChooseStartingPoint());
		Gem.FSM.AddState(new StateSoloChallenge());
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			if (PurchaseManager != null)
			{
				PurchaseManager.Destroy();
			}
			instance = null;
		}
	}
}
