/*
 * Runs the end-of-game players room. The Game setter sets the titles and makes one chat slot per
 * player. AddPlayerToEndLevel fills each seat's panel and records which seat is the main player's,
 * and InitEndLevel stores the rewards and starts the end sequence. That sequence is a chain: a
 * delayed coroutine on Main plays the result sound and scales the victory text, and the tween's
 * finish event resumes on this component with the rank, XP and gold animations. It then shows
 * either the AI end popup, or fireworks, victory gifts and one reveal per won card, and ends in
 * _showNewGame. Update ticks the status tween, the firework timer and chat message timeouts, and
 * OnDestroy unhooks handlers and stops coroutines on this component and on Main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ObvoVan;

public class PlayersRoomUIController : UIControllerBase {
	
	public Text					TxtTitle;
	public Text					TxtSubTitle;

	//--- New Game buttons
	public Button   			BtnBack;
	public Button   			BtnNewGame;
	public Text					TxtNewGame;

	public ChatButton			ChatButton;

	public CourseDisplayer		CourseDisplayer;
	
	//--- Shared
	public Text   				TextScoreSeparator;
	/// <summary>
	/// One panel per seat; the same seat index is used for Animations, RankingDisplayers, the chat
	/// slots and m_mainPlayerIndex.
	/// </summary>
	public PlayerImageNameDisplayer[]	PlayersDisplayer;
	public Text					TxtFeedback;
	
	//--- Fireworks
	public GameObject				FXContener;
	public FireworkSystem			FireworkSystem;

	//--- Animation
	public List<AnimationsContener> Animations;
	public GameObject 				PopupCanvas;
	public CardGiftDisplayer		CardAnimation;
	public RankUpdateDisplayer		RankAnimation;
	public VictoriesGiftDisplayer	VictoriesGiftDisplayer;

	public FadingComponent			FadingComponentNewGame;
	public GameObject 				XPNotification;
	public Text						XPNotificationText;

	public Transform				CardAnimationOrigin;

	public GameObject				FlagBackground;

	/// <summary>
	/// Indexed by seat, so only the main player's entry at m_mainPlayerIndex is ever touched here.
	/// </summary>
	public PlayerRankingDisplayer[]	RankingDisplayers;

	public AIEndPopup				AIEndPopup;
	
	//---
	private Game					m_game;
	/// <summary>
	/// -1 means no main player panel has been added; InitEndLevel and the rank, XP and gold steps
	/// skip their per-seat work while it stays -1. Reset puts it back to -1.
	/// </summary>
	private int						m_mainPlayerIndex = -1;
	
	private int						m_moneyWon;
	private float					m_xpWon;
	private int						m_numVictory;
	
	/// <summary>
	/// One slot per player in the challenge, aligned with PlayersDisplayer indices; the Game setter
	/// rebuilds it and Reset clears it.
	/// </summary>
	private ChatMsgDisplayed[]		m_chatMsgDisplayed;
	/// <summary>
	/// Scale tween on the winner's status text; it is not a coroutine, so Update must tick it each
	/// frame or its finish signal, which drives the rest of the sequence, never fires.
	/// </summary>
	private Tween					m_tweenEGS;
	/// <summary>
	/// Set by AddPlayerToEndLevel for a winning panel; with several winners the last one added is
	/// kept, and when it stays null the sequence skips the tween.
	/// </summary>
	private Text					m_txtEndGameStatus;
	private int						m_finalPosition;
	/// <summary>
	/// Handle to a coroutine that runs on Main, so it has to be stopped through Main.instance.
	/// </summary>
	private Coroutine				m_startAnimEndGame;
	
	/// <summary>
	/// Seconds the fireworks have been visible, compared in Update against
	/// FireworkSystem.MAX_TIME_FIREWORK.
	/// </summary>
	private float					m_currentTimeFireWork = 0.0f;
	private Coroutine 				m_startFireworksWithDelay;
	
	/// <summary>
	/// Queue of won card keys consumed from the front by _playCardAnimation; it is the caller's
	/// list, so the removals also empty the list that was passed in.
	/// </summary>
	private List<string>			m_cardsWonKeys;
	
	private PlayerRank				m_previousRank;
	private PlayerRank				m_newRank;
	
	private bool					m_isAIGame = false;
	
	
	// --------------------------------------------------
	// GETTER / SETTER
	// --------------------------------------------------
	public Game Game {
		// Only a non-null game updates the UI; assigning null just drops the reference and leaves
		// the current displays as they are.
		set {
			m_game = value;
			
			if (m_game != null) {
				if (CourseDisplayer != null) {
					CourseDisplayer.gameObject.SetActive(true);
					CourseDisplayer.Course = m_game.Challenge;
				}
				
				// Messages from the previous game are destroyed before the array is replaced,
				// otherwise they would stay on screen with nothing left to time them out.
				if (m_chatMsgDisplayed != null) {
					foreach (ChatMsgDisplayed cmd in m_chatMsgDisplayed) {
						cmd.DestroyChatMsg();
					}
					m_chatMsgDisplayed = null;
				}
				// Init ChatMsgDisplayed
				int numChatMsgDisplayer = m_game.Challenge.NumPlayers;
				m_chatMsgDisplayed = new ChatMsgDisplayed[numChatMsgDisplayer];
				for (int i = 0; i < numChatMsgDisplayer; ++i) {
					m_chatMsgDisplayed[i] = new ChatMsgDisplayed();
				}

				if (m_game.TypeAsGameType.IsFriends()) {
					TxtTitle.text = Gem.Localise.Get(LocaliseConstants.FRIENDS_TITLE).ToUpper();
					TxtTitle.gameObject.SetActive(true);
					TxtSubTitle.gameObject.SetActive(false);
					
				} else {
					TxtTitle.text = Gem.Localise.Get(LocaliseConstants.MASTERS).ToUpper();
					string seasonSubTitle = Gem.Localise.Get(LocaliseConstants.RANKING_SEASON_TITLE);
					// The season tag in the localised text is replaced with the current season
					// number.
					seasonSubTitle = seasonSubTitle.Replace(LocaliseConstants.RANKING_SEASON_TITLE_TAG, Season.Current.Num + "");
					TxtSubTitle.text = seasonSubTitle;
					TxtSubTitle.gameObject.SetActive(true);
				}
			}
		}
	}
	

	//--------------
	// Main methods
	//--------------
	public void Awake () {
		// Panels stay hidden until AddPlayerToEndLevel or AddRandomPlayer fills and shows them.
		if (PlayersDisplayer != null) {
			foreach (PlayerImageNameDisplayer PND in PlayersDisplayer) {
				if (PND != null) { 
					PND.gameObject.SetActive (false);
				}
			}
		}
		
		if (TextScoreSeparator != null) {
			TextScoreSeparator.gameObject.SetActive (false);
		}
		if (CourseDisplayer != null) {
			CourseDisplayer.gameObject.SetActive (false);
		}
		
		// Disabled at the start cause, we can have multiples fireworks from the start
		if (FireworkSystem != null) {
			FireworkSystem.gameObject.SetActive(false);
		}
		
		if (VictoriesGiftDisplayer != null) {
			VictoriesGiftDisplayer.gameObject.SetActive(false);
		}

		if (AIEndPopup != null) {
			AIEndPopup.gameObject.SetActive(false);
		}

		if (BtnBack != null) {
			BtnBack.interactable = false;
		}
		
		
		if (Main.HasInstance) {
			if (Main.instance.Player != null
			    && Main.instance.Player.Friends != null) {
				// Removing before adding keeps a single handler if Awake runs again against the
				// same Friends object.
				Main.instance.Player.Friends.SignalOnAddFriend -= _onCheckAddFriend;
				Main.instance.Player.Friends.SignalOnAddFriend += _onCheckAddFriend;
			}
		}
	}

	public override void Init() {
		ChatButton.Init();
		// Same remove-then-add pattern, so repeated Init calls do not send a chat twice per click.
		ChatButton.Chat.SignalOnClickBtn -= _onPlayerSendChat;
		ChatButton.Chat.SignalOnClickBtn += _onPlayerSendChat;
		ChatButton.Chat.Type = MenuType.GAME;
	}

	public override void OnDestroy () {
		// This stops _playAnimations and the coroutines it started here, but not the Main-hosted
		// ones, which are stopped by handle further down.
		StopAllCoroutines();
		base.OnDestroy();

		// Fireworks
		if (FireworkSystem != null) {
			Destroy(FireworkSystem.gameObject);
		}
		
		if (AIEndPopup != null) {
			Destroy(AIEndPopup.gameObject);
		}
		
		if (BtnBack != null) {
			BtnBack.onClick.RemoveAllListeners();
		}
		
		if (ChatButton.Chat != null) {
			ChatButton.Chat.SignalOnClickBtn -= _onPlayerSendChat;
		}
		
		// The tween is detached before being destroyed so its finish cannot restart the animation
		// chain.
		if (m_tweenEGS != null) {
			m_tweenEGS.SignalOnFinished -= _continueAnim;
			m_tweenEGS.Destroy();
		}
		
		if (CardAnimation != null) {
			CardAnimation.SignalOnHide -= _playCardAnimation;
		}

		if (Gem.HasInstance) {
			Gem.SoundManager.StopSFX();
		}

		if (m_startAnimEndGame != null && Main.HasInstance) {
			Main.instance.StopCoroutine(m_startAnimEndGame);
		}
		
		if (m_startFireworksWithDelay != null) {
			StopCoroutine(m_startFireworksWithDelay);
		}
		
		if (PlayersDisplayer != null) {
			foreach (PlayerImageNameDisplayer PND in PlayersDisplayer) {
				if (PND != null && PND.PlayerEndLevelDisplayer != null && PND.PlayerEndLevelDisplayer.BtnAddFriends != null) {
					PND.PlayerEndLevelDisplayer.BtnAddFriends.onClick.RemoveAllListeners();
				}
			}
		}

		if (Main.HasInstance) {
			if (Main.instance.Player != null
			    && Main.instance.Player.Friends != null) {
				Main.instance.Player.Friends.SignalOnAddFriend -= _onCheckAddFriend;
			}
		}
		
		// References are cleared after teardown so nothing left holding this component keeps the
		// UI objects reachable.
		BtnBack 				= null;
		BtnNewGame				= null;
		TxtNewGame				= null;
		ChatButton				= null;
		CourseDisplayer			= null;
		TextScoreSeparator		= null;
		PlayersDisplayer		= null;
		TxtFeedback				= null;
		FXContener				= null;
		FireworkSystem			= null;
		Animations				= null;
		PopupCanvas				= null;
		VictoriesGiftDisplayer	= null;
		
		CardAnimation			= null;
		FadingComponentNewGame	= null;
		XPNotification			= null;
		XPNotificationText		= null;
		
		CardAnimationOrigin		= null;
		FlagBackground			= null;

		AIEndPopup				= null;

		m_game					= null;
		m_chatMsgDisplayed		= null;
		
		m_tweenEGS				= null;
		m_txtEndGameStatus		= null;
		
		m_startAnimEndGame		= null;
		m_startFireworksWithDelay= null;
		
		m_previousRank			= null;
		m_newRank				= null;
		m_cardsWonKeys			= null;
	}
	
	public void Update() {
		if (m_tweenEGS != null) {
			// When the tween finishes it raises SignalOnFinished, which calls _continueAnim.
			if    (!m_tweenEGS.IsFinished)   m_tweenEGS.Update();
		}
		
		if (FireworkSystem != null && FireworkSystem.isActiveAndEnabled) {
			m_currentTimeFireWork += Time.deltaTime;
			// The timer restarts each time _activeFirework turns the fireworks on.
			if (m_currentTimeFireWork >= FireworkSystem.MAX_TIME_FIREWORK) {
				// Deactivating makes isActiveAndEnabled false, so the timer stops counting until
				// _activeFirework turns the system on again; the home music then resumes.
				FireworkSystem.gameObject.SetActive(false);
				Gem.SoundManager.PlayMusic(Main.instance.MainSounds.MUSIC_HOME, 0.8f);
			}
		}
		
		if (m_chatMsgDisplayed == null || m_chatMsgDisplayed.Length == 0) {
			return;
		}
		
		// Timed-out messages are gathered first and destroyed after the loop, so the loop only
		// updates and reads state.
		List<ChatMsgDisplayed> toRemove = new List<ChatMsgDisplayed>();
		foreach(ChatMsgDisplayed cmd in m_chatMsgDisplayed) {
			cmd.Update();
			if (cmd.IsTimeOut) {
				toRemove.Add(cmd);
			}
		}
		
		if (toRemove.Count > 0) {
			foreach(ChatMsgDisplayed cmd in toRemove) {
				cmd.DestroyChatMsg();
			}
		}
	}
	
	// this methods is called if we leave the level
	public void Reset() {
		// Hides every panel, drops the chat messages and forgets the main player seat, so the next
		// game starts from an empty room.
		if (PlayersDisplayer != null) {
			int cpt = PlayersDisplayer.Length;
			for (int i = 0; i < cpt; ++i) {
				if (PlayersDisplayer[i] != null) {
					PlayersDisplayer[i].gameObject.SetActive(false);
				}
			}
		}

		if (m_chatMsgDisplayed != null) {
			foreach(ChatMsgDisplayed cmd in m_chatMsgDisplayed) {
				cmd.DestroyChatMsg();
			}
			m_chatMsgDisplayed = null;
		}
		
		m_mainPlayerIndex = -1;
	}

	/// <summary>
	/// Fills the panel at index; an index outside the panel array or an empty slot is ignored
	/// without any error.
	/// </summary>
	public void AddPlayerToEndLevel(GamePlayer gamePlayer, int index, bool hasWon) {
		// Sanity Check
		if (PlayersDisplayer == null
			|| index < 0
			|| index >= PlayersDisplayer.Length) {
			return;
		}
	
		PlayerImageNameDisplayer playerDisplayer = PlayersDisplayer[index];
		if (playerDisplayer == null) {
			return;
		}
	
		playerDisplayer.SetPlayer(gamePlayer);
		playerDisplayer.gameObject.SetActive(true);
	
		// A player who left, or a negative score, shows "X"; for example -1 shows "X" while 0
		// shows "0".
		if (gamePlayer.PlayerHasLeft || gamePlayer.TotalScore < 0) {
			playerDisplayer.PlayerEndLevelDisplayer.TextScore.text = "X";	
		}
		else {
			playerDisplayer.PlayerEndLevelDisplayer.TextScore.text = gamePlayer.TotalScore+"";	
		}
		playerDisplayer.PlayerEndLevelDisplayer.TextScore.gameObject.SetActive(true);
		
		if (hasWon) {
			if (playerDisplayer.PlayerEndLevelDisplayer.BorderWinner != null) {
				playerDisplayer.PlayerEndLevelDisplayer.BorderWinner.SetActive(true);
			}
			if (playerDisplayer.PlayerEndLevelDisplayer.AnimationWinner != null) {
				playerDisplayer.PlayerEndLevelDisplayer.AnimationWinner.SetActive(true);
			}
			playerDisplayer.PlayerEndLevelDisplayer.TextVictoryState.text = Gem.Localise.Get(LocaliseConstants.GAME_VICTORY).ToUpper();
			// Remembered as the text the end sequence scales in.
			m_txtEndGameStatus = playerDisplayer.PlayerEndLevelDisplayer.TextVictoryState;
		}
	
		playerDisplayer.XPBarDisplayer.UpdateLevel(gamePlayer.CurrLevel, gamePlayer.PlayerBall.Colour.COLOR_BACKGROUND_DEFAULT);
		
		// This must run for the main player before InitEndLevel, which relies on m_mainPlayerIndex
		// to set up the XP bar and ranking.
		if (gamePlayer.IsMainPlayer) {
			playerDisplayer.XPBarDisplayer.GamePlayer = gamePlayer;
			
			m_mainPlayerIndex = index;
		}
		else if (!m_game.TypeAsGameType.IsAI()
		         && !Main.instance.Player.Friends.HasFriend(gamePlayer.Key, gamePlayer.GolfUID, gamePlayer.FacebookID)) {
			// The add-friend button is hooked only in non-AI games for opponents who are not yet
			// friends; remove-then-add avoids a double hook if a seat is filled twice.
			playerDisplayer.PlayerEndLevelDisplayer.SignalOnClickAddFriend -= _addOpponentToFriendsList;
			playerDisplayer.PlayerEndLevelDisplayer.SignalOnClickAddFriend += _addOpponentToFriendsList;
		}
	}
	
	public void AddRandomPlayer(int index) {
		// Sanity Check
		if (PlayersDisplayer == null
			|| index < 0
			|| index >= PlayersDisplayer.Length) {
			return;
		}

		PlayerImageNameDisplayer playerDisplayer = PlayersDisplayer[index];
		if (playerDisplayer == null) {
			return;
		}
		
		// Random panels are skipped by AddChatMsg, so chat can never attach to them.
		playerDisplayer.SetRandomPlayer();
		playerDisplayer.gameObject.SetActive(true);
	}

	/// <summary>
	/// Call after the Game setter and AddPlayerToEndLevel: without a game m_isAIGame is false, and
	/// without a main seat the XP bar and rank setup are skipped.
	/// </summary>
	public void InitEndLevel(int previousLevel, float xpWon, int finalPosition, int moneyWon, List<string> cardsWon, int numVictory, PlayerRank previousRank, PlayerRank newRank) {
		if (TextScoreSeparator != null) {
			TextScoreSeparator.gameObject.SetActive(true);
		}

		m_moneyWon		= moneyWon;
		m_xpWon			= xpWon;
		m_finalPosition	= finalPosition;
		m_cardsWonKeys	= cardsWon;
		m_numVictory	= numVictory;
		m_previousRank	= previousRank;
		m_newRank		= newRank;
		
		// Games against the AI end through the AI end popup.
		m_isAIGame		= m_game != null && m_game.TypeAsGameType.IsAI();
		
		// Setup XP bar
		if (PlayersDisplayer != null
		    && m_mainPlayerIndex >= 0
			&& m_mainPlayerIndex < PlayersDisplayer.Length) {
			PlayerImageNameDisplayer playerDisplayer = PlayersDisplayer[m_mainPlayerIndex];
			if (playerDisplayer != null) {
				// The bar starts at the previous level so the XP gain can be shown from there.
				playerDisplayer.XPBarDisplayer.UpdateLevel(previousLevel);
			}
		}
		
		if (RankingDisplayers != null
		    && m_mainPlayerIndex >= 0
		    && m_mainPlayerIndex < RankingDisplayers.Length
		    && RankingDisplayers[m_mainPlayerIndex] != null) {
			// The previous rank is shown first; _playRankAnimation later moves it to the new rank.
			RankingDisplayers[m_mainPlayerIndex].SetPlayerRank(m_previousRank);
		}
		
		_playEndGameAnim(0.5f);
	}
	
	public void AddChatMsg(ChatMsgType chatMsgType, string fromKey) {
		// Chat is dropped only when a player is known and has chat turned off.
		if (Main.instance != null
		    && Main.instance.Player != null
		    && !Main.instance.Player.ChatSetting) {
			return;
		}
		
		PlayerImageNameDisplayer playerDisplayer = null;
		int index = -1;
		
		int numPND = PlayersDisplayer != null ? PlayersDisplayer.Length : 0;
		for (int i = 0; i < numPND; i++) {
			PlayerImageNameDisplayer PND = PlayersDisplayer[i];
			
			// The sender is matched by player key against the filled, non-random panels; the first
			// match wins.
			if (PND != null && !PND.IsRandom && PND.Player != null && PND.Player.Key == fromKey) {
				playerDisplayer = PND;
				index = i;
				break;
			}
		}
		
		int numChatMsgDisplayed = m_chatMsgDisplayed != null ? m_chatMsgDisplayed.Length : 0;
		// The seat also has to exist in the chat slot array; otherwise the message is dropped
		// silently.
		if (index < 0 || index >= numChatMsgDisplayed || m_chatMsgDisplayed[index] == null) return;
		if (playerDisplayer == null) {
			Debug.LogError("[PlayersRoomUIController] impossible to display the chat cause we don't find the player who send it - key:"+fromKey);
			return;
		}
        
        
		// Create and init the chat message
        GameObject chatMsgDisplayer = (GameObject)Instantiate(ChatButton.ChatMsgDisplayer, Vector3.zero, Quaternion.identity);
		// Parented three levels above the avatar and moved to the last sibling so it draws over
		// the panels; SetParent keeps world scale by default, hence the scale reset below.
		chatMsgDisplayer.transform.SetParent(playerDisplayer.PlayerAvatar.gameObject.transform.parent.transform.parent.transform.parent.transform);
        chatMsgDisplayer.transform.SetAsLastSibling();
        chatMsgDisplayer.transform.localScale = Vector3.one;

        
		ChatMsgDisplayer cms = chatMsgDisplayer.GetComponent<ChatMsgDisplayer>();
		cms.Text = chatMsgType.Translate();
		//position
		Vector3 newPosition = Vector3.zero;
		
		RectTransform rectTransform = cms.gameObject.GetComponent<RectTransform>();
		RectTransform parentRectTransform = playerDisplayer.PlayerAvatar.transform.parent.transform.parent.gameObject.GetComponent<RectTransform>();

	
		// Places the bubble just above the avatar's grandparent rect: for a 200 high parent at y
		// -50 and a 60 high bubble, y = 100 + 30 - 50 = 80.
		newPosition.y += parentRectTransform.rect.height * 0.5f + (rectTransform.rect.height*0.5f) + playerDisplayer.PlayerAvatar.transform.parent.transform.parent.gameObject.transform.localPosition.y;
		newPosition.x = playerDisplayer.PlayerAvatar.transform.parent.transform.parent.gameObject.transform.localPosition.x;
		
		// The extra flag is true only in portrait for seat 0.
		cms.PositionDisplayerInPlayersRoom(newPosition, BMUI.IsPortrait && index == 0, true);
		cms.SetColour(playerDisplayer.PlayerScoresColours.COLOR_BACKGROUND_DEFAULT);
		
		// Add to the list.
		m_chatMsgDisplayed[index].ChatMsgDisplayer = cms;

		// Sound
		if(!playerDisplayer.Player.IsMainPlayer) {
			Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CHAT_MSG, 1.0f);
		}
	}
	
	public void StopAnimations() {
		if (Animations == null) {
			return;
		}

		int i = 0;
		int cpt = Animations.Count;
		for (i = 0; i < cpt; i++) {
			if (Animations[i] != null) {
				Animations[i].gameObject.SetActive(false);
			}
		}
	}
	
	//-- End Game
	private void _playEndGameAnim(float seconds) {
		// Runs on Main's coroutine host, not on this component, so StopAllCoroutines here does not
		// stop it; OnDestroy stops it by handle on Main instead.
		m_startAnimEndGame = Main.instance.StartCoroutine(_playEndGameStatusTween(seconds));
	}
	
	/// <summary>
	/// A final position of 0 means first place, which gets the victory sound. The status text
	/// starts at twice its size and eases back to 1 over 0.7 seconds, and when there is no winner
	/// text the chain continues at once.
	/// </summary>
	private IEnumerator _playEndGameStatusTween(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		if (m_finalPosition == 0) {
			Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_VICTORY_X_FIREWORKS, 1.0f);
		} else {
			Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_DEFEAT, 1.0f);
		}
		
		if (m_txtEndGameStatus != null) {
			if (m_tweenEGS == null) {
				m_tweenEGS = new Tween(m_txtEndGameStatus);
			}
			m_txtEndGameStatus.transform.localScale = Vector3.one * 2;
			
			m_tweenEGS.SignalOnFinished += _continueAnim;
			m_tweenEGS.TweenScale(Vector3.one, "easeOut", 0.7f, 0.0f, true);
			
			m_txtEndGameStatus.gameObject.SetActive(true);
		}
		else {
			_continueAnim(null);
		}
	}
	
	/// <summary>
	/// Unhooking here keeps a finished tween from calling this again, since _playEndGameStatusTween
	/// adds the handler on each run.
	/// </summary>
	private void _continueAnim(Tween tween) {
		if (tween != null) {
			tween.SignalOnFinished -= _continueAnim;
		}
		
		StartCoroutine(_playAnimations());
	}
	
	private IEnumerator _playAnimations() {
		yield return new WaitForSeconds(0.5f);
		
		// The rank step is awaited; the XP and gold steps start together and are not waited on.
		yield return StartCoroutine(_playRankAnimation(m_previousRank, m_newRank));
		StartCoroutine(_playXPAnimation());
		StartCoroutine(_playGoldAnimation());
		
		if (m_isAIGame) {
			AIEndPopup.SignalOnStateChange	+= _onAIEndPopupStateChange;
			AIEndPopup.Show();
		}
		else {
			GamePlayer mainGamePlayer = m_game != null ? m_game.GetMainGamePlayer() : null;
			// Fireworks, gifts and cards follow only a first place where the main player had
			// enough energy; any other result goes straight to the new game prompt.
			if (m_finalPosition == 0 && mainGamePlayer != null && mainGamePlayer.PlayerHadEnoughEnergy) {
				StartCoroutine(_activeFirework());
				yield return new WaitForSeconds(1.0f);
				
				if (m_game != null && (m_game.TypeAsGameType.IsMasters() || m_game.TypeAsGameType.IsAI())) {
					//display the new one									
					int numVictoryToDisplay = m_numVictory == 0 ? 4 : m_numVictory - 1;
					VictoriesGiftDisplayer.NumVictories = numVictoryToDisplay;
					VictoriesGiftDisplayer.gameObject.SetActive(true);
					VictoriesGiftDisplayer.AddVictory();
					
					//wait the display of first
					yield return new WaitForSeconds(1.5f);
				}

				// Cards fly out from the gift's position; with no won cards _playCardAnimation
				// goes straight to _showNewGame.
				CardAnimation.AnimationStartPosition = VictoriesGiftDisplayer.GiftGO.transform.position;
				_playCardAnimation();
			} else {
				_showNewGame();
			}
		}
	}
	
	/// <summary>
	/// Driven by the AI end popup: the victory cards state shows the gift display, and the end
	/// state shows the new game prompt.
	/// </summary>
	private void _onAIEndPopupStateChange(AIEndPopup.AIEndPopupState state) {
		if (state == AIEndPopup.AIEndPopupState.VICTORY_CARDS) {
			// A win shows one less, then adds the win; for example, a win with 0 victories gives
			// -1, which is shown as 4.
			int numVictoryCard = m_finalPosition == 0 ? m_numVictory - 1 : m_numVictory;
			if (numVictoryCard < 0) {
				numVictoryCard = 4;
			}
			VictoriesGiftDisplayer.NumVictories = numVictoryCard;
			VictoriesGiftDisplayer.gameObject.SetActive(true);
			if (m_finalPosition == 0) {
				VictoriesGiftDisplayer.AddVictory();
			}
			
		} else if (state == AIEndPopup.AIEndPopupState.END) {
			_showNewGame();	
		}
	}
	
	/// <summary>
	/// In AI games only the coins sound plays; otherwise the main seat's coin and player animations
	/// run when money was won.
	/// </summary>
	private IEnumerator _playGoldAnimation() {
		if (m_isAIGame) {
			Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_WINNING_COINS, 1.0f);
		} else {
			//money
			if (m_moneyWon > 0) {
				if (   m_moneyWon > 0
				    && Animations != null
				    && m_mainPlayerIndex >= 0
				    && m_mainPlayerIndex < Animations.Count
				    && Animations[m_mainPlayerIndex] != null) {
					
					Animations[m_mainPlayerIndex].PlayCoinsAnimation();
					Animations[m_mainPlayerIndex].PlayPlayerAnimation();
					
					Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_WINNING_COINS, 1.0f);
				}
				yield return new WaitForSeconds(3f);
			}
		}
	}
	
	/// <summary>
	/// Chooses between the rank-change animation and a plain rank update, and does nothing when the
	/// main seat has no ranking displayer.
	/// </summary>
	private IEnumerator _playRankAnimation(PlayerRank previousRank, PlayerRank newRank) {
		if (RankingDisplayers == null
		    || m_mainPlayerIndex < 0
		    || m_mainPlayerIndex >= RankingDisplayers.Length
		    || RankingDisplayers[m_mainPlayerIndex] == null) {
			yield break;
		}
		
		// In non-AI games this branch handles a win or a changed rank and always ends the
		// coroutine; AI games and unchanged-rank losses fall through to UpdateRank below.
		if (m_finalPosition == 0 || PlayerRank.HasChanged(previousRank, newRank)) {
			
			if (!m_isAIGame) {
				if (m_finalPosition == 0 && !PlayerRank.HasChanged(previousRank, newRank)) {
					yield return new WaitForSeconds(1.0f);
				}
				else if (previousRank != null && newRank != null) {
					// With a previous RankDisplayNum of 0 the new rank is set without the fly
					// animation.
					if (previousRank.RankDisplayNum != 0) {
						RankAnimation.AnimationStartPosition = RankingDisplayers[m_mainPlayerIndex].transform.position;
						
						RankAnimation.Init(previousRank, newRank);
						yield return new WaitForSeconds(1.0f);
						
						RankingDisplayers[m_mainPlayerIndex].SetPlayerRank(newRank);
						// Waits frame by frame so the awaited rank step lasts as long as
						// RankAnimation runs.
						while(RankAnimation.IsFinished == false) {
							yield return null;
						}
					}
					else {
						RankingDisplayers[m_mainPlayerIndex].SetPlayerRank(newRank);
					}
				}
				
				yield break;
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		
		//display movement if n position
		RankingDisplayers[m_mainPlayerIndex].ShouldPlaySounds = true;
		RankingDisplayers[m_mainPlayerIndex].UpdateRank(previousRank, newRank);
		yield return new WaitForSeconds(0.5f);
	}
	
	private IEnumerator _playXPAnimation() {
		if (m_isAIGame) {
			Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_WINNING_XP, 1.0f);
		} else {
			// This is experience
			if (Animations != null
			    && m_mainPlayerIndex >= 0
			    && m_mainPlayerIndex < Animations.Count
			    && m_xpWon > 0) {
				// For example, 12.5 XP shows "+12.5XP"; the notification appears at the main
				// seat's animation position.
				XPNotificationText.text = "+" + m_xpWon + "XP";
				XPNotification.transform.position = Animations[m_mainPlayerIndex].transform.position;
				Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_WINNING_XP, 1.0f);
				XPNotification.SetActive(true);
			}
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Pops the next won card and hooks SignalOnHide, so hiding each card plays the next one. Once
	/// the queue is empty, the new game prompt is shown.
	/// </summary>
	private void _playCardAnimation(string cardKey = null) {
		if (m_cardsWonKeys != null && m_cardsWonKeys.Count > 0) {
			Card card = Gem.LocalDB.Get<Card>(m_cardsWonKeys[0]);
			m_cardsWonKeys.RemoveAt(0);
			
			CardAnimation.SignalOnHide -= _playCardAnimation;
			CardAnimation.SignalOnHide += _playCardAnimation;
			CardAnimation.Init(card);
		} else {
			_showNewGame();
		}
	}
	
	/// <summary>
	/// Cancels any pending delayed start and resets the visible-time counter, so Update measures
	/// MAX_TIME_FIREWORK from this moment.
	/// </summary>
	private IEnumerator _activeFirework() {
		if (Main.HasInstance && m_startFireworksWithDelay != null) {
			Main.instance.StopCoroutine(m_startFireworksWithDelay);
		}
		m_startFireworksWithDelay = null;
		
		if (FireworkSystem == null) {
			Debug.LogError("[ActiveFirework] Try to active the firework but the FireworkSystem is null, maybe forget to add it ?");
			yield break;
		}
		FireworkSystem.Contener = FXContener;
		m_currentTimeFireWork = 0.0f;
		FireworkSystem.gameObject.SetActive(true);	
	}
	
	/// <summary>
	/// Sends the chosen message through the server connection only when a game and its connection
	/// exist; nothing is displayed here.
	/// </summary>
	private void _onPlayerSendChat(ChatMsgType type) {
		// Sanity Check
		if (m_chatMsgDisplayed == null || m_chatMsgDisplayed.Length <= 0) {
			return;
		}
		
		if(Main.instance.Catapult != null && Main.instance.Catapult.Game != null && m_game != null) {
			Main.instance.Catapult.Game.PlayerSendChatMsg(m_game.Key, m_game.TypeAsGameType, type);
		}
		else {
		}
	}
	
	private void _addOpponentToFriendsList(string opponentKey, PlayerEndLevelDisplayer displayer) {
		// Unhooked and hidden first, so one click handles one request.
		displayer.SignalOnClickAddFriend -= _addOpponentToFriendsList;
		displayer.HideAddFriendButton();
		
		// Players without a Facebook login are sent to the Friends state with the opponent saved
		// to add; Facebook players add directly and the invite is tracked with a count of 1.
		if(!Main.instance.Player.IsFacebookUser) {
			PlayerSave playerSave = PlayerSave.Get();
			playerSave.SetFriendToAdd(opponentKey, Gem.FSM.CurrState.Name);
			Gem.FSM.ChangeState("Friends");
		} else {
			Main.instance.Player.Friends.AddFriend(opponentKey);
			Main.instance.Tracking.TrackInviteFriends(Gem.FSM.CurrState.Name, 1, false);
		}
	}
	
	/// <summary>
	/// Called when Friends signals an added friend; a null friend is logged as a failure.
	/// </summary>
	private void _onCheckAddFriend(UserDTO friend) {
		if (friend != null) {
			string localTextAdd = Gem.Localise.Get(LocaliseConstants.PLAYER_ROOM_FRIEND_IS_ADDED);
			localTextAdd = localTextAdd.Replace(LocaliseConstants.PLAYER_ROOM_FRIEND_IS_ADDED_TAG, PlayerNicknameUtil.GetNicknameForDisplay(friend));
			UIMessageInfo.Show(localTextAdd, 0.5f);
		} else {
			Debug.LogError("[PlayersRoomUIController._onCheckAddFriend] There is a problem when we tried to add the player to the friend list");
		}
	}
	
	/// <summary>
	/// The popup canvas is turned on before the base shows the challenge popup; with no popup the
	/// base is not called at all.
	/// </summary>
	protected override void _showPopupPlayerChallenge(NotifyInvitedGameDTO invitedGame) {
		if (PopupPlayerChallenge == null) return;
		
		if (PopupCanvas != null) {
        	PopupCanvas.SetActive(true);
        }
        
        base._showPopupPlayerChallenge(invitedGame);
	}
	
	protected override void _onHidePopupPlayerChallenge() {
		if (PopupCanvas != null) {
        	PopupCanvas.SetActive(false);
        }
        
        base._onHidePopupPlayerChallenge();
	}

	/// <summary>
	/// End of every sequence branch: hides the victory gifts and enables the fade on the new game
	/// controls.
	/// </summary>
	private void _showNewGame() {
		VictoriesGiftDisplayer.gameObject.SetActive (false);
		FadingComponentNewGame.enabled = true;
	}
}
