/*
 * Drives the on-screen display for a solo daily-challenge game: the title, the par target, the
 * live shot count, the prize on offer, and a back button that moves the state machine to
 * "CleanUpGame". Setting Game looks up the day's challenge from the course key and resets the shot
 * text. Init then reads the player's status for that day to choose the reward text and whether
 * doubling is possible. PlayerBallIsInited connects to the main player's ball so shot changes
 * update the count, which ShowEndLevelMessage later grades against par.
 * SignalOnDailyChallengeMsgHidden is raised when a message hides, or at once by ShowStartLevel
 * when it shows none.
 */
using UnityEngine;
using ObvoVan.Gem;
using UnityEngine.UI;
using TMPro;

public class SoloPlayerChallengeUIContainer : MonoBehaviour {
	public TextMeshProUGUI TxtTitle = null;
	public TextMeshProUGUI TxtTitleCurrent = null;
	public TextMeshProUGUI TxtTitleBest = null;
	public TextMeshProUGUI TxtCurrNumShot = null;
	public TextMeshProUGUI TxtBestNumShot = null;
	public TextMeshProUGUI TxtYourRewards = null;
	public SpinRewardElement RewardElement = null;

	public Button BtnBack = null;

	public PopupSoloPlayerChallengeResult PopupResult = null;

	public GameObject RewardsContainer = null;

	public DailyChallengeMsgAnim DailyChallengeMsgAnim;

	public delegate void SignalOnBirdiMsgHiddenHandler();
	public event SignalOnBirdiMsgHiddenHandler SignalOnDailyChallengeMsgHidden;

	private Game m_game = null;
	public Game Game
	{
		// Unsubscribes from the old ball before swapping. The challenge is looked up only while
		// none is cached, so a later game keeps the first one. Challenge must be a Course for the
		// key lookup.
		set {
			if(m_game != null && m_player != null && m_player.Ball != null)
			{
				m_player.Ball.SignalOnCurrNumShotsChange -= _onPlayerCurrNumShotsChange;
			}

			m_game = value;

			if(m_game != null)
			{
				if(m_currentDailyChallenge == null)
				{
					Course course = m_game.Challenge as Course;
					m_currentDailyChallenge = LocalDB.Get<DailyChallenge>(course.Key);
				}

				if(m_game.CurrLevel != null)
				{
					CurrLevelChange(m_game.CurrLevel);
				}
			}

			
		}
	}

	private GamePlayer m_player = null;
	private DailyChallenge m_currentDailyChallenge = null;
	private bool m_canDoubleRewards = false;
	/// <summary>
	/// Updated only by the ball's shot signal; CurrLevelChange resets the label but not this value.
	/// </summary>
	private int m_currentNumShot = 0;
	public int CurrentNumShot
	{
		get {return m_currentNumShot;}
	}

	public bool CanDoubleIt
	{
		get{return m_canDoubleRewards;}
	}

	public void Awake(){
	}

	public void OnDestroy(){
		if(m_player != null && m_player.Ball != null)
		{
			m_player.Ball.SignalOnCurrNumShotsChange -= _onPlayerCurrNumShotsChange;
		}
		if(BtnBack != null)
		{
			BtnBack.onClick.RemoveAllListeners();
		}

		if(DailyChallengeMsgAnim != null)
		{
			DailyChallengeMsgAnim.SignalOnHide -= _onHideMsg;
		}

		
		// Going through the setter detaches the ball handler while m_player is still set; it is
		// cleared below.
		this.Game = null;
		BtnBack = null;
		TxtTitleCurrent = null;
		TxtTitleBest = null;
		TxtCurrNumShot = null;
		TxtBestNumShot = null;
		TxtYourRewards = null;
		RewardElement = null;
		PopupResult = null;
		RewardsContainer = null;
		DailyChallengeMsgAnim = null;
		m_player = null;
	}

	/// <summary>
	/// Needs Game set first, since m_currentDailyChallenge.Day is read here. With no Main instance
	/// or player, the status is treated as NOT_BEATEN.
	/// </summary>
	public void Init()
	{
		PlayerDailyChallenge playerChallenge = (Main.HasInstance && Main.instance.Player != null) ? Main.instance.Player.DailyChallenge : null;
		
		DailyChallengeStatus status = playerChallenge != null ? playerChallenge.GetStatusForDay(m_currentDailyChallenge.Day) : DailyChallengeStatus.NOT_BEATEN;

		
		TxtTitle.text = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_GAME_TITLE).ToUpper();
		TxtYourRewards.text = status == DailyChallengeStatus.BEATEN ? Localise.Get(LocaliseConstants.PLAYERCHALLENGE_PRIZE_FOR_DOUBLE).ToUpper() :  Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_YOU_PLAY_FOR).ToUpper();

		TxtTitleBest.text = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_OBJECTIVE).ToUpper();
		TxtTitleCurrent.text = Localise.Get(LocaliseConstants.OFFLINE_CURRENT_SCORE).ToUpper();

		// A doubled day hides the rewards and disables doubling. Otherwise doubling follows the
		// challenge fetched for the day, not the cached one.
		if(status != DailyChallengeStatus.DOUBLED)
		{
			DailyChallenge dc = DailyChallenge.GetDailyChallengeForDay(m_currentDailyChallenge.Day);
			m_canDoubleRewards = dc != null ? dc.CanDoublePrize : false;

			
			RewardElement.Init(m_currentDailyChallenge.Prize);
			RewardsContainer.SetActive(true);
		}
		else
		{
			m_canDoubleRewards = false;
			RewardsContainer.SetActive(false);
		}

		if(BtnBack != null)
		{
			BtnBack.gameObject.SetActive(true);
			// Clearing first keeps repeated Init calls from stacking click handlers.
			BtnBack.onClick.RemoveAllListeners();
			BtnBack.onClick.AddListener(_onClickBtnBack);
		}
	}

	public void PlayerBallIsInited()
	{
		// Spectators never subscribe, so their shot count is not updated by this class.
		if(m_game.IsSpectating){
			return;
		}
		
		m_player = m_game.GetMainGamePlayer();

		if(m_player != null && m_player.Ball != null)
		{
			// Remove-then-add keeps a second call from subscribing twice.
			m_player.Ball.SignalOnCurrNumShotsChange -= _onPlayerCurrNumShotsChange;
			m_player.Ball.SignalOnCurrNumShotsChange += _onPlayerCurrNumShotsChange;
		}
	}

	public void CurrLevelChange(Level currLevel)
	{
		TxtCurrNumShot.text = "0";
		// The par is shown as the objective to beat.
		TxtBestNumShot.text = m_currentDailyChallenge.Par + string.Empty;
	}

	public void ManageMenuPosition(Menu menu)
	{
		Vector3 localPosition = menu.MenuToggle.gameObject.transform.localPosition;

		RectTransform toggle = menu.MenuToggle.gameObject.GetComponent<RectTransform>();

		// Pins the toggle's vertical anchors to 0.29–0.71. The menu then moves by the toggle's
		// change in y. For example, a toggle going from y 10 to 40 shifts a menu at y 100 to 130,
		// with the menu's own x kept.
		Vector2 anchorMin = new Vector2(toggle.anchorMin.x, 0.29f);
		Vector2 anchorMax = new Vector2(toggle.anchorMax.x, 0.71f);
		RectTransformUtil.SetAnchors(toggle,anchorMin, anchorMax);

		localPosition.y = menu.gameObject.transform.localPosition.y + (menu.MenuToggle.gameObject.transform.localPosition.y - localPosition.y);

		localPosition.x = menu.gameObject.transform.localPosition.x;

		menu.gameObject.transform.localPosition = localPosition;
	}

	public void ShowEndLevelMessage(int par)
	{
		string title = null; 
		string description = null;

		

		// Checks run in order, so a single shot is a hole in one even when par is 2. With par 4: 1
		// shot is a hole in one, 3 is a birdie, 4 is well done, and 2 or 5+ fall to great shot.
		if(CurrentNumShot == 1)  //--> Hole in one
		{
			title = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_HOLE_IN_ONE).ToUpper();
			description = Localise.Get(m_canDoubleRewards ? LocaliseConstants.PLAYERCHALLENGE_REWARDS_DOUBLE : LocaliseConstants.PLAYERCHALLENGE_HOLE_IN_ONE_DESC).ToUpper();
		}
		else if(CurrentNumShot == par - 1)  //---> Birdie
		{
			title = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_BIRDIE).ToUpper();
			description = Localise.Get(m_canDoubleRewards ? LocaliseConstants.PLAYERCHALLENGE_REWARDS_DOUBLE : LocaliseConstants.PLAYERCHALLENGE_BIRDIE_NOT_DOUBLED).ToUpper();
		}
		else if(m_currentNumShot == par )
		{
			// Scoring par shows a title with no description.
			title = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_WELL_DONE).ToUpper();
			
		}
		else
		{
			title = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_GREAT_SHOT).ToUpper();
			description = Localise.Get(m_canDoubleRewards ? LocaliseConstants.PLAYERCHALLENGE_REWARDS_DOUBLE : LocaliseConstants.PLAYERCHALLENGE_GREAT_SHOT_DESC).ToUpper();
		}

		// Remove-then-add so the hide handler fires once per message.
		DailyChallengeMsgAnim.SignalOnHide -= _onHideMsg;
		DailyChallengeMsgAnim.SignalOnHide += _onHideMsg;

		DailyChallengeMsgAnim.Show(title,description);
	}

	public void ShowStartLevel()
	{
		// The par explanation appears only on the first level of an unbeaten challenge. Every
		// other path raises the hidden signal at once so callers continue.
		if(m_game != null && m_game.CurrLevelIndex == 0)
		{
			PlayerDailyChallenge playerChallenge = (Main.HasInstance && Main.instance.Player != null) ? Main.instance.Player.DailyChallenge : null;
			DailyChallengeStatus status = playerChallenge != null ? playerChallenge .GetStatusForDay(m_currentDailyChallenge.Day) : DailyChallengeStatus.NOT_BEATEN;

			if(status == DailyChallengeStatus.NOT_BEATEN)
			{
				DailyChallenge dc = m_currentDailyChallenge;
				if(dc != null)
				{
					//Show par explanation
					string title = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_PAR_EXPLAIN);
					// Substitutes the par number into the localised text's tag.
					title = title.Replace(LocaliseConstants.PLAYERCHALLENGE_PAR_EXPLAIN_TAG, dc.Par + string.Empty).ToUpper();

					string description = null;

					if(dc.CanDoublePrize)
					{
						description = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_PAR_EXPLAIN_DESC).ToUpper();
					}

					DailyChallengeMsgAnim.SignalOnHide -= _onHideMsg;
					DailyChallengeMsgAnim.SignalOnHide += _onHideMsg;

					DailyChallengeMsgAnim.Show(title,description);

					return;
				}
			}
		}

		if(SignalOnDailyChallengeMsgHidden != null) SignalOnDailyChallengeMsgHidden();
	}

	private void _onPlayerCurrNumShotsChange(int numShots){
		m_currentNumShot = numShots;
		TxtCurrNumShot.text = m_currentNumShot + string.Empty;
	}

	private void _onClickBtnBack()
	{
		FSM.ChangeState("CleanUpGame", null);
	}

	private void _onHideMsg()
	{
		if(DailyChallengeMsgAnim != null)
		{
			// Detaches itself so a hide raises the outward signal only once per Show.
			DailyChallengeMsgAnim.SignalOnHide -= _onHideMsg;
		}

		if(SignalOnDailyChallengeMsgHidden != null) SignalOnDailyChallengeMsgHidden();
	}
}
