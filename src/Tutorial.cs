/*
 * Runs a two-level, step-by-step ball-and-hole tutorial as a linear state machine held in m_state,
 * which _nextState advances by one TutoState value at a time. Each step has its own setup of the
 * coach sprite, instruction panel, hand demo, practice target or confetti, and its own signal
 * subscriptions. Steps are triggered by taps read in Update, by game FSM state changes, by ball
 * signals, by coroutines, by the card displayer hiding, and by the start button. _nextState clears
 * every subscription through _removeSignals before setting up the new step, so each step listens
 * only to what it re-adds. The UI references are obtained in _onSceneLoaded once the "Game" scene
 * is current; until then most handlers return early.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ObvoVan;

public class Tutorial
{	
	#region Vars
	
	/// <summary>
	/// Cleared once the aim-the-target text has been shown on entering SHOOT_BALL_TARGET, so that
	/// text is set only on that first entry.
	/// </summary>
	private bool m_firstAim = true;
	/// <summary>
	/// Only the first FSM entry into "ChooseStartingPoint" advances the tutorial through this flag;
	/// later entries go through the other branches of _onStateChanged.
	/// </summary>
	private bool m_firstChooseStart = true;

	/// <summary>
	/// World position used to place confetti when a level is finished; it is copied from
	/// MapBuilder.FirstHolePos in PUTT_BALL_1 and PUTT_BALL_2.
	/// </summary>
	private Vector3 m_holePos = Vector3.zero;

	private GameUIController m_gameUI = null;
	private TutoUIController m_tutoUI = null;

	private Ball m_ball = null;
	
	/// <summary>
	/// Current step. Because _nextState adds 1 to the enum value, the declaration order of
	/// TutoState is the order of the tutorial.
	/// </summary>
	private TutoState m_state;
	
	/// <summary>
	/// Created on first use in _showHandAnim and dropped in CLEAN_UP; Update ticks its tween every
	/// frame.
	/// </summary>
	private TutoUIAnim m_handAnim = null;
	/// <summary>
	/// Scales the hand's pixel position before it reaches the shoot controller, e.g. a PosPixel of
	/// (100, 50) becomes (300, 150).
	/// </summary>
	const float MULT_HAND_POS = 3;
	private string m_tweenImgEase = "easeInOut";
	/// <summary>
	/// Base duration for hand steps: fades use half, waits a quarter and moves twice this value, so
	/// with 1 a fade takes 0.5 and a move takes 2.
	/// </summary>
	private float m_tweenImgTime = 1;
	/// <summary>
	/// When true, the hand cycle restarts after its last step; when false, finishing the cycle
	/// advances the tutorial.
	/// </summary>
	private bool m_tweenHandAnimShouldLoop = true;

	/// <summary>
	/// These three are captured in _onSceneLoaded and reused whenever a step repositions the title
	/// or instruction panel.
	/// </summary>
	private Vector2 m_titleEndPos = Vector2.zero;
	private Vector2 m_bgInstructionsEndPos = Vector2.zero;
	/// <summary>
	/// Same x as m_bgInstructionsEndPos with y forced to 400; steps that need the panel higher up
	/// use it.
	/// </summary>
	private Vector2 m_bgInstructionsEndPosTop = Vector2.zero; 

	private int m_animCounter = 0;
	/// <summary>
	/// Practice target spawned on entering SHOOT_BALL_TARGET and destroyed on entering PUTT_BALL_1;
	/// its tween makes the alpha pulse.
	/// </summary>
	private GameObject m_plainTarget = null;
	private Tween m_plainTargetAnim = null;
	/// <summary>
	/// Frame counter for the sub-instruction blink: a 150-frame cycle that hides the text on frame
	/// 1 and shows it on frame 50.
	/// </summary>
	private int m_tapContinueBlinkAnim = 0;

	/// <summary>
	/// True while the hand demo plays in SHOOT_BALL_1_DEMO; a tap only skips the demo while this is
	/// set.
	/// </summary>
	private bool m_isPlayingShootAnim = false;

	/// <summary>
	/// Records which tracked steps have already been reported, so each is sent to tracking at most
	/// once.
	/// </summary>
	private Dictionary<TutoState, bool> m_analytics;
	#endregion
	
	/// <summary>
	/// The UI cannot be fetched before the "Game" scene exists, so wiring either waits for the
	/// scene-loaded signal or runs at once.
	/// </summary>
	public Tutorial()
	{
		// Load the tuto UI when the scene load
		if (Gem.Scene.CurrSceneName != "Game")
		{
			Gem.Scene.SignalOnSceneLoaded += _onSceneLoaded;
		}
		else
		{
			_onSceneLoaded(Gem.Scene.CurrSceneName);
		}
		
		//init analytics
		m_analytics = new Dictionary<TutoState, bool>();
		// Only these five steps are reported; _nextState checks ContainsKey, so every other step
		// is skipped by tracking.
		m_analytics.Add(TutoState.PLACE_BALL_1, false);
		m_analytics.Add(TutoState.SHOOT_BALL_TARGET, false);
		m_analytics.Add(TutoState.PUTT_BALL_1, false);
		m_analytics.Add(TutoState.PLACE_BALL_2, false);
		m_analytics.Add(TutoState.PUTT_BALL_2, false);
	}
	
	/// <summary>
	/// False during the demo, target and first putt steps and true in all other steps; in two of
	/// those steps _onWrongShootStartPos shows the start-from-center message in the tutorial panel.
	/// </summary>
	public bool CanShowShootFromCenterMsg
	{
		get {
			return (
				m_state != TutoState.SHOOT_BALL_1_DEMO
				&& m_state != TutoState.PUTT_BALL_1
				&& m_state != TutoState.SHOOT_BALL_TARGET
			);
		}
	}
	
	/// <summary>
	/// Must be called when the tutorial is discarded, because the game FSM, scene and ball hold
	/// delegates to this object until they are removed here.
	/// </summary>
	public void Destroy()
	{
		// Remove all signals
		_removeSignals();
		
		if (m_tutoUI != null)
		{
			if (m_tutoUI.Coach != null)
			{
				// The coach animation handlers are added in _onSceneLoaded and are not covered by
				// _removeSignals, so they are removed separately.
				m_tutoUI.Coach.LoadAnim.OnFinish -= _onAnimInCoachFinish;
				m_tutoUI.Coach.UnloadAnim.OnFinish -= _onAnimOutCoachFinish;
			}
			
			if (m_tutoUI.CardGiftDisplayer != null)
			{
				// Covers the case where the card was never hidden, so _onCardHidden did not
				// unsubscribe itself.
				m_tutoUI.CardGiftDisplayer.SignalOnHide -= _onCardHidden;
			}
		}
		
		// Destroy the object references
		m_tutoUI = null;
		m_ball = null;
		m_plainTarget = null;
		m_plainTargetAnim = null;
		m_analytics = null;
	}
	
	// Called every frame
	public void Update()
	{
		// Anim counter
		++m_animCounter;
		
		// Update animations every frame
		if (m_handAnim != null) m_handAnim.Tween.Update();
		// The target tween is driven manually here, so its pulse and _onTargetTweenEnd depend on
		// Update being called.
		if (m_plainTargetAnim != null) m_plainTargetAnim.Update();
		
		// Update blink of tutorial on the blue part
		if (m_tutoUI != null
			&& m_tutoUI.TxtSubInstruction != null)
		{
			
			// Example: the counter reaches 1 and the alpha drops to 0, at 50 it returns to 1, and
			// at 150 it resets to 0 so the next frame starts a new cycle.
			++m_tapContinueBlinkAnim;
			if (m_tapContinueBlinkAnim == 1)
			{
				m_tutoUI.TxtSubInstruction.GetComponent<CanvasGroup>().alpha = 0f;
			}
			else if (m_tapContinueBlinkAnim == 50)
			{
				m_tutoUI.TxtSubInstruction.GetComponent<CanvasGroup>().alpha = 1f;
			}
			else if (m_tapContinueBlinkAnim >= 150)
			{
				m_tapContinueBlinkAnim = 0;
			}
		}
		// Show hand anim
		if (m_state == TutoState.SHOOT_BALL_1_DEMO)
		{
			// During the demo the ball is aimed along with the hand on every frame.
			_handAnimUpdate();
		}
		
		// Tap handlers are an else-if chain, so at most one step reacts to a given press;
		// GetMouseButtonDown(0) is the primary button or touch.
		if (m_state == TutoState.START_1 && Input.GetMouseButtonDown(0))
		{
			_nextState();
		}
		else if (m_state == TutoState.WE_GONNA_SHOOT && Input.GetMouseButtonDown(0))
		{
			// The ball is marked ALIVE before the demo starts, so the hand animation in the next
			// step can drive its shoot controller.
			_getPlayersBall();
			if (m_ball != null && m_ball.ShootController != null)
			{
				m_ball.Status = BallStatus.ALIVE;
			}
			_nextState();
		}
		else if (m_state == TutoState.SHOOT_BALL_1_DEMO && Input.GetMouseButtonDown(0) && m_isPlayingShootAnim)
		{
			// A tap during the demo cancels the simulated shot, hides the panel and hand, and
			// moves on to the real aiming step.
			_getPlayersBall();
			if (m_ball != null && m_ball.ShootController != null)
			{
				m_ball.ShootController.CancelShoot();
			}
			
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
			m_tutoUI.TutoHand.gameObject.SetActive(false);
			
			if (m_gameUI != null)
			{
				m_gameUI.HideFeedbackText();
			}
			_nextState();
			// Cleared only after _nextState, which has already left SHOOT_BALL_1_DEMO, so this
			// branch cannot fire again.
			m_isPlayingShootAnim = false;
		}
		else if (m_state == TutoState.FINISHED_1 && Input.GetMouseButtonDown(0))
		{
			// The level index goes up and the FSM rebuilds the level before PLACE_BALL_2 is set
			// up; the BuildLevel transition happens while _onStateChanged is still subscribed.
			Main.instance.Player.CurrGame.CurrLevelIndex += 1;
			Gem.FSM.ChangeState("BuildLevel");
			_nextState();
		}
		else if (m_state == TutoState.GET_CARD && Input.GetMouseButtonDown(0))
		{
			_nextState();
		}
		else if (m_state == TutoState.PLAY_AI_GAME && Input.GetMouseButtonDown(0))
		{
			// PLAY_AI_GAME can be left by a tap here or by the start button through SignalOnStart.
			_nextState();
		}
	}
	
	
	//---------------------------------
	// EVENTS
	//---------------------------------
	
	private void _onSceneLoaded(string name)
	{
		if (name != "Game")
		{
			// Other scenes are ignored and the handler stays subscribed until "Game" loads.
			return;
		}
		
		// Unsubscribing here makes the UI lookup run only once.
		Gem.Scene.SignalOnSceneLoaded -= _onSceneLoaded;
		
		// Get the tuto UI
		m_gameUI = BMUI.CurrController as GameUIController;
		if (m_gameUI == null)
		{
			// Returning here leaves m_tutoUI null, and most handlers and the UI part of _nextState
			// return early when it is null.
			Debug.LogError("[Tutorial] Can't get the GameUIController");
			return;
		}
		
		m_tutoUI = m_gameUI.TutoUIController;
		if (m_tutoUI == null)
		{
			Debug.LogError("[Tutorial] Can't get the TutoUIController on the GameUIController");
			return;
		}
		
		// Save end pos
		m_titleEndPos = m_tutoUI.TxtTitle.rectTransform.anchoredPosition;
		// The panel's current anchored position is treated as its resting place and restored by
		// most steps.
		m_bgInstructionsEndPos = m_tutoUI.BGInstructions.anchoredPosition;
		m_bgInstructionsEndPosTop = m_bgInstructionsEndPos;
		m_bgInstructionsEndPosTop.y = 400;
		
		// Add tuto signals
		m_tutoUI.Coach.LoadAnim.OnFinish += _onAnimInCoachFinish;
		m_tutoUI.Coach.UnloadAnim.OnFinish += _onAnimOutCoachFinish;
		// This is the subscription that catches the first "ChooseStartingPoint" entry and starts
		// the tutorial.
		Gem.FSM.SignalOnStateChanged += _onStateChanged;
	}
	
	/// <summary>
	/// Moves the coach to his place
	/// After this txts and btns are showed
	/// </summary>
	private void _onAnimInCoachFinish()
	{
		if (m_tutoUI == null)
		{
			return;
		}
		
		// Runs when the coach's in-animation ends: in START_1 the coach greets and the panel
		// appears; in PLACE_BALL_2 the level-two placement text is shown with the pointer at -75
		// degrees.
		if (m_state == TutoState.START_1)
		{
			m_tutoUI.Coach.SetState(CoachState.HELLO);
			
			// Show instructions and coach
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			// The panel's LoadAnimation is enabled only after the coach has arrived, so the panel
			// follows the coach.
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = true;
		}
		else if (m_state == TutoState.PLACE_BALL_2)
		{
			// Show instructions and coach
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation = Quaternion.AngleAxis(-75, Vector3.back);
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_PLACE_BALL_LVL2);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
		}
	}
	
	/// <summary>
	/// Swap the coach and the bg instructions.
	/// </summary>
	private void _onAnimOutCoachFinish(UnloadAnimation anim)
	{
		if (m_tutoUI == null)
		{
			return;
		}
		
		// In the level two put the coach and the bg instructions on the right part
		if (m_state == TutoState.WATCH_FOR_WATER_2)
		{
			// Change direction to Right
			m_tutoUI.BGInstructions.transform.localScale = new Vector3(-1, 1, 1);
			m_tutoUI.TxtInstructions.transform.localScale = new Vector3(-1, 1, 1);
			
			m_tutoUI.Coach.LookToRight();

			Vector2 tmpPos = new Vector2(7.5f, 7.5f);
			// The world point (7.5, 7.5) goes to screen space; the Vector2 is widened with z = 0
			// and the result is narrowed back to x and y.
			tmpPos = BMUI.PlayGameObjs.MainCamera.camera.WorldToScreenPoint(tmpPos);
			
			m_tutoUI.Coach.transform.position = new Vec3(tmpPos.x, tmpPos.y, 0);
			m_tutoUI.Coach.SetState(CoachState.WARNING_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation = Quaternion.AngleAxis(0, Vector3.back);
			
			// LoadAnim is disabled, its delays are set to 0 and it is enabled again, so the coach
			// comes back in without the 0.5 delay set in earlier steps.
			m_tutoUI.Coach.LoadAnim.enabled = false;
			m_tutoUI.Coach.LoadAnim.MoveInAnimation.Delay = 0;
			m_tutoUI.Coach.LoadAnim.FadeInAnimation.Delay = 0;
			m_tutoUI.Coach.LoadAnim.enabled = true;
		}
	}
	
	/// <summary>
	/// Next state and update UI (Instructions, coach sprite,...)
	/// </summary>
	private void _nextState()
	{
		// Add to analytics
		if (m_analytics.ContainsKey(m_state) && !m_analytics[m_state])
		{
			var player = Main.instance.Player.CurrGame.GetMainGamePlayer();
			int numShots = player != null && player.Ball != null ? player.Ball.CurrNumShots : -1;
			Main.instance.Tracking.TrackTutoFinishState(m_state, numShots);
			m_analytics[m_state] = true;
		}

		// The step advances even when the UI is missing; only the setup below is skipped.
		m_state = (TutoState)((int)m_state + 1);
		
		if (m_tutoUI == null)
		{
			return;
		}
		
		// Remove all signals
		_removeSignals();
		
		// Update all data
		
		// Start
		if (m_state == TutoState.START_1)
		{
			// The coach starts from the world point (7.5, 127.5) converted to the screen, and its
			// LoadAnim runs with a 0.5 delay; when it finishes, _onAnimInCoachFinish greets the
			// player.
			m_tutoUI.Coach.gameObject.SetActive(true);
			
			// Coach
			m_tutoUI.Coach.SetState(CoachState.IDLE);
			m_tutoUI.Coach.LoadAnim.MoveInAnimation.Delay = 0.5F;
			m_tutoUI.Coach.LoadAnim.FadeInAnimation.Delay = 0.5F;
			m_tutoUI.Coach.LoadAnim.enabled = true;
			
			// Init coach in out
			Vector2 tmpPos = new Vector2(7.5f, 127.5f);
			tmpPos = BMUI.PlayGameObjs.MainCamera.camera.WorldToScreenPoint(tmpPos);
			m_tutoUI.Coach.transform.position = new Vec3(tmpPos.x, tmpPos.y, 0);
			
			m_tutoUI.gameObject.SetActive(true);
			
			// Title
			m_tutoUI.TxtTitle.text = Gem.Localise.Get(LocaliseConstants.TUTO_TITLE_START);
			m_tutoUI.TxtTitle.gameObject.GetComponent<RectTransform>().anchoredPosition = m_titleEndPos;
			
			// Instructions
			string instructions = Gem.Localise.Get(LocaliseConstants.TUTO_WELCOME);
			instructions = instructions.Replace(LocaliseConstants.TUTO_WELCOME_TAG_COACH_NAME, Gem.Localise.Get(LocaliseConstants.COACH_NAME));
			m_tutoUI.TxtInstructions.text = instructions;
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(true);
			m_tutoUI.TxtSubInstruction.text = Gem.Localise.Get(LocaliseConstants.TUTO_TAP_TO_CONTINUE);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			
			// Disable choose starting
			StateChooseStartingPoint csp = Gem.FSM.GetState<StateChooseStartingPoint>();
			if (csp != null)
			{
				csp.CanChooseStartingPos = false;
			}
		}
		// Place ball
		else if (m_state == TutoState.PLACE_BALL_1)
		{
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation = Quaternion.AngleAxis(-70, Vector3.back);
			
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_PLACE_BALL);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			// The panel's LoadAnimation is switched off and on around activation, a pattern
			// several steps repeat each time they show new text.
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = false;
			
			// slide the bg
            m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = true;
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;    
			// Tutorial is a plain class and cannot run coroutines itself, so the wait runs on
			// Gem.instance.
			Gem.instance.StartCoroutine(_waitBeforeChoosingStartPos(0.5F));
		}
		
		// We gonna shoot
		else if (m_state == TutoState.WE_GONNA_SHOOT)
		{
			// Waits for a tap in Update, which marks the ball ALIVE before the demo.
			m_tutoUI.Coach.SetState(CoachState.IDLE_POINTING_PLAYER);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_WE_GONNA_SHOOT);
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = false;
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(true);
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = true;
			m_tutoUI.TxtSubInstruction.text = Gem.Localise.Get(LocaliseConstants.TUTO_TAP_TO_CONTINUE);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
		}
		
		// Show how to shoot
		else if (m_state == TutoState.SHOOT_BALL_1_DEMO)
		{
			m_tutoUI.Coach.SetState(CoachState.IDLE_POINTING_PLAYER);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_SHOOT_BALL);
			m_tutoUI.TutoHand.gameObject.SetActive(true);
			// Looping is on, so the demo ends only when the player taps (see Update), never
			// through _onHandAllTweensFinished.
			_showHandAnim(true);
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = false;
			
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.BGInstructions.GetComponent<LoadAnimation>().enabled = true;
			// The panel moves to the high position, so it is drawn higher up while the hand
			// animates.
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPosTop;
			m_isPlayingShootAnim = true;
		}
		
		// Show target
		else if (m_state == TutoState.SHOOT_BALL_TARGET)
		{
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation = Quaternion.AngleAxis(0, Vector3.back);
			
			// The target is created only once and placed under "MapHolder" at (160, 35) with z
			// 0.75.
			if (m_plainTarget == null)
			{
				var mapHolder = GameObject.Find("MapHolder");
				float dist = 0.75F;
				var pos = new Vector3(160f, 35f, dist);
				var rot = Quaternion.identity;
				m_plainTarget = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Tiles/Obstacles/PlainTarget"), pos, rot);
				m_plainTarget.transform.SetParent(mapHolder.transform);
				m_plainTargetAnim = new Tween(m_plainTarget);
				m_plainTargetAnim.SignalOnFinished += _onTargetTweenEnd;
				// Each finish retargets to 1 minus the value reached, so a tween ending at 0.25 is
				// followed by one toward 0.75, then back to 0.25, giving a steady pulse.
				m_plainTargetAnim.TweenAlpha(0.25F, "easeInOut", 1, 0);
			}
			
			if (m_firstAim)
			{
				m_tutoUI.BGInstructions.gameObject.SetActive(true);
				m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_AIM_THE_TARGET);
				m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
				m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
				m_firstAim = false;
			}
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;   
			// m_ball is the ball cached by _getPlayersBall when WE_GONNA_SHOOT was tapped.
			m_ball.SignalOnAim += _onAim;
			m_ball.ShootController.SignalOnWrongStartPos += _onWrongShootStartPos;
		}
		
		// Put ball
		else if (m_state == TutoState.PUTT_BALL_1)
		{
			// Leaving the target step removes the practice target together with its tween.
			if (m_plainTarget != null)
			{
				UnityEngine.Object.Destroy(m_plainTarget.gameObject);
				m_plainTarget = null;
				m_plainTargetAnim = null;
			}

			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation =  Quaternion.AngleAxis(20, Vector3.back);
			
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			// The hole is hidden after level build in early steps (see _onStateChanged) and shown
			// here when the player must aim for it.
			HoleController hole = MapBuilder.FirstHole;
			m_holePos = MapBuilder.FirstHolePos;
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_AIM_THE_HOLE);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			
			_getPlayersBall();
			if (m_ball != null)
			{
				m_ball.SignalOnAim += _onAim;   
				m_ball.ShootController.SignalOnWrongStartPos += _onWrongShootStartPos;
			}
			
			// Show the hole
			if (hole != null)
			{
				hole.gameObject.SetActive(true);
			}
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;    
		}
		
		// Finished
		else if (m_state == TutoState.FINISHED_1)
		{
			// Confetti is placed at the hole position saved in PUTT_BALL_1.
			m_tutoUI.Confettis1.gameObject.transform.position = new Vec3(m_holePos.x, m_holePos.y, 0);
			m_tutoUI.Confettis2.gameObject.transform.position = new Vec3(m_holePos.x, m_holePos.y, 0);
			m_tutoUI.Confettis3.gameObject.transform.position = new Vec3(m_holePos.x, m_holePos.y, 0);
			m_tutoUI.Confettis1.gameObject.SetActive(true);
			m_tutoUI.Confettis2.gameObject.SetActive(true);
			m_tutoUI.Confettis3.gameObject.SetActive(true);
			
			m_tutoUI.Coach.SetState(CoachState.WINNING);
			
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_LEVEL1_FINISHED);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(true);
			m_tutoUI.TxtSubInstruction.text = Gem.Localise.Get(LocaliseConstants.TUTO_TAP_TO_CONTINUE);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
		}
		
		// Place ball
		else if (m_state == TutoState.PLACE_BALL_2)
		{
			// Hide prev instructions
			m_tutoUI.Confettis1.gameObject.SetActive(false);
			m_tutoUI.Confettis2.gameObject.SetActive(false);
			m_tutoUI.Confettis3.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
			
			m_tutoUI.Coach.LoadAnim.enabled = false;
			m_tutoUI.Coach.LoadAnim.FadeInAnimation.Delay = 0.5F;
			m_tutoUI.Coach.LoadAnim.MoveInAnimation.Delay = 0.5F;
			m_tutoUI.Coach.LoadAnim.enabled = true;
			
			m_tutoUI.Coach.SetState(CoachState.IDLE);
			
			_getPlayersBall();
			if (m_ball != null)
			{
				// This step moves on when the ball status becomes ALIVE, reported through
				// _onBallStatusChange.
				m_ball.SignalOnStatusChange += _onBallStatusChange;
			}
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;    
		}
		
		// Watcht for sand
		else if (m_state == TutoState.WATCH_FOR_SAND_2)
		{
			m_tutoUI.Coach.SetState(CoachState.WARNING_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation = Quaternion.AngleAxis(-10, Vector3.back);
			
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_WATCH_FOR_SAND);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			// The sand hint uses the high panel position.
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPosTop;
			
			_getPlayersBall();
			if (m_ball != null)
			{
				m_ball.SignalOnAim += _onAim;   
				m_ball.ShootController.SignalOnWrongStartPos += _onWrongShootStartPos;
			}
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;    
		}
		
		// Watcht for water
		else if (m_state == TutoState.WATCH_FOR_WATER_2)
		{
			// Just appear the coach from the right side
			m_tutoUI.Coach.UnloadAnim.Play();
			
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_WATCH_FOR_WATER);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			
			_getPlayersBall();
			if (m_ball != null)
			{
				m_ball.SignalOnAim += _onAim;   
				m_ball.ShootController.SignalOnWrongStartPos += _onWrongShootStartPos;
			}
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;    
		}
		
		// Putt ball
		else if (m_state == TutoState.PUTT_BALL_2)
		{   
			// Change direction to Right
			m_tutoUI.BGInstructions.transform.localScale = new Vector3(-1, 1, 1);
			m_tutoUI.TxtInstructions.transform.localScale = new Vector3(-1, 1, 1);
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.Coach.RightArmLongPointer.transform.rotation =  Quaternion.AngleAxis(-70, Vector3.back);
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_PUTT_BALL);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			
			// Unlike other ball steps this one does not call _getPlayersBall and uses the ball
			// already cached.
			m_holePos = MapBuilder.FirstHolePos;
			
			if (m_ball != null)
			{
				m_ball.SignalOnAim += _onAim;   
				m_ball.ShootController.SignalOnWrongStartPos += _onWrongShootStartPos;
			}
			
			Gem.FSM.SignalOnStateChanged += _onStateChanged;
			
		}
		
		// Level 2 finished
		else if (m_state == TutoState.FINISHED_2)
		{
			m_tutoUI.Coach.SetState(CoachState.WINNING);
			
			m_tutoUI.Confettis1.gameObject.transform.position = new Vec3(m_holePos.x, m_holePos.y, 0);
			m_tutoUI.Confettis2.gameObject.transform.position = new Vec3(m_holePos.x, m_holePos.y, 0);
			m_tutoUI.Confettis3.gameObject.transform.position = new Vec3(m_holePos.x, m_holePos.y, 0);
			// Confettis4 and Confettis5 use fixed positions, not the hole position.
			m_tutoUI.Confettis4.gameObject.transform.position = new Vec3(110, 35, 0);
			m_tutoUI.Confettis5.gameObject.transform.position = new Vec3(120, 80, 0);
			m_tutoUI.Confettis1.gameObject.SetActive(true);
			m_tutoUI.Confettis2.gameObject.SetActive(true);
			m_tutoUI.Confettis3.gameObject.SetActive(true);
			m_tutoUI.Confettis4.gameObject.SetActive(true);
			m_tutoUI.Confettis5.gameObject.SetActive(true);
			
			// After one second the tutorial moves to the card step without a tap.
			Gem.instance.StartCoroutine(_waitBeforeNextState(1));
		}
		
		// Show card
		else if (m_state == TutoState.SHOW_CARD)
		{
			m_tutoUI.Coach.SetState(CoachState.WINNING);
			m_tutoUI.CardGiftDisplayer.gameObject.SetActive(true);
			
			Card card = null;
			// The first card key of the player is looked up in the local database; any missing
			// link leaves card null.
			if (Main.HasInstance && Main.instance.Player != null && Main.instance.Player.Cards != null)
			{
				string firstCardKey = null;
				firstCardKey = Main.instance.Player.Cards.GetFirstCardKey();
				if (firstCardKey != null)
				{
					card = Gem.LocalDB.Get<Card>(firstCardKey);
				}
			}
			
			if (card == null)
			{
				// Go to Get Card state
				_nextState();
				return;
			}
			
			m_tutoUI.CardGiftDisplayer.AutomaticalyHide = false;
			m_tutoUI.CardGiftDisplayer.SignalOnHide += _onCardHidden;
			// AutomaticalyHide is off, so the tutorial waits for the displayer to signal a hide
			// before it moves on.
			m_tutoUI.CardGiftDisplayer.Init(card, true);
			
		}
		
		// Get card
		else if (m_state == TutoState.GET_CARD)
		{
			m_tutoUI.Coach.SetState(CoachState.HAPPY);
			m_tutoUI.TutoHand.gameObject.SetActive(false);
			// The start button stays hidden here and is shown only in PLAY_AI_GAME.
			m_tutoUI.BtnStart.SetActive(false);
			
			// Change direction to Right
			m_tutoUI.BGInstructions.transform.localScale = new Vector3(-1, 1, 1);
			m_tutoUI.TxtInstructions.transform.localScale = new Vector3(-1, 1, 1);
			
			// Instructions
			m_tutoUI.TxtTitle.text = Gem.Localise.Get(LocaliseConstants.TUTO_TITLE_FINISHED);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_WIN_FIRST_CARD);
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
		}
		
		// Play Ai game
		else if (m_state == TutoState.PLAY_AI_GAME)
		{
			m_tutoUI.Coach.SetState(CoachState.HAPPY_POINTING_PLAYER);
			m_tutoUI.TutoHand.gameObject.SetActive(false);
			m_tutoUI.BtnStart.SetActive(true);
			
			// Change direction to Right
			m_tutoUI.BGInstructions.transform.localScale = new Vector3(-1, 1, 1);
			m_tutoUI.TxtInstructions.transform.localScale = new Vector3(-1, 1, 1);
			m_tutoUI.TxtBtnStart.transform.localScale = new Vector3(-1, 1, 1);
			
			// _removeSignals removes this handler on the next call to _nextState, so the button
			// advances only once.
			m_tutoUI.SignalOnStart += _nextState;
			
			// Instructions
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_FINISHED);
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
		}
		else if (m_state == TutoState.CLEAN_UP)
		{
			// The final step hides the tutorial UI and sends the FSM to "WaitForServerMsg"; no
			// branch handles a step after this one.
			m_tutoUI.gameObject.SetActive(false);
			m_handAnim = null;
			Gem.FSM.ChangeState("WaitForServerMsg");
		}
	}
	
	private void _onTargetTweenEnd(Tween tween)
	{
		// Alpha
		if (m_plainTargetAnim != null)
		{
			// Retargets the alpha to its complement, producing the back-and-forth pulse described
			// where the target is spawned.
			m_plainTargetAnim.TweenAlpha(1 - tween.CurrValF, "easeInOut", 1, 0);
		}
	}
	
	/// <summary>
	/// Auto check if some next state should be triggered...
	/// </summary>
	/// <param name="prev">Previous state</param>
	/// <param name="curr">Current state</param>
	private void _onStateChanged(State prev, State curr)
	{
		if (prev == null)
		{
			// A null previous state is ignored, so the first FSM state set does not trigger any
			// step.
			return;
		}
		
		// At the start of a level a new hole is created and replaces the fisrt one created on tutorial
		if (prev.Name == "BuildLevel" && m_state <= TutoState.PLACE_BALL_1 && MapBuilder.FirstHole != null)
		{
			MapBuilder.FirstHole.gameObject.SetActive(false);
		}
		
		// If we change state to chose start position and its the first one
		// This can happen when lv1 starts or lv2 aswell
		if (curr.Name == "ChooseStartingPoint" && m_firstChooseStart)
		{
			// The first "ChooseStartingPoint" entry advances from whatever step m_state holds when
			// the tutorial starts.
			m_firstChooseStart = false;
			_nextState();
		}
		
		// If we change state to chose ball start pos
		else if (m_state == TutoState.PLACE_BALL_1 && prev.Name == "ChooseStartingPoint")
		{
			// Leaving starting-point selection in PLACE_BALL_1 means the player has placed the
			// ball, so the shoot explanation follows.
			_nextState();
		}
		
		// If we leave ball shoot target
		else if (m_state == TutoState.SHOOT_BALL_TARGET && curr.Name == "BallMoving")
		{
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
		}
		else if (m_state == TutoState.SHOOT_BALL_TARGET && prev.Name == "BallMoving")
		{
			// The shot passes when the ball ends right of the level's horizontal middle and below
			// its vertical middle, e.g. 10 columns, 6 rows and tile size 16 need x > 80 and y <
			// 48.
			Level level = Main.instance.Player.CurrGame.CurrLevel;
			
			// Passed tutorial!
			if (m_ball != null
				&& m_ball.LastPosition.x > (level.Cols * level.TileSizeUnity * 0.5F)
				&& m_ball.LastPosition.y < (level.Rows * level.TileSizeUnity * 0.5F))
			{
				// Uses the m_ball cached earlier; with no ball this branch is not taken and the
				// hint below is shown.
				_nextState();
			}
			else
			{
				// Tell to put the ball in the hole
				m_tutoUI.BGInstructions.gameObject.SetActive(true);
				m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_PUT_BALL_IN_HOLE);
				m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
				m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			}
		}
		
		// If we leave ball putt
		else if ((m_state == TutoState.PUTT_BALL_1 || m_state == TutoState.PUTT_BALL_2) && prev.Name == "BallMoving")
		{
			_getPlayersBall();
			
			// A putted ball finishes the putt step; otherwise only the first level repeats the
			// hint.
			if (m_ball != null && m_ball.Status == BallStatus.PUTTED)
			{
				_nextState();
			}
			else if (m_state == TutoState.PUTT_BALL_1)
			{
				m_tutoUI.BGInstructions.gameObject.SetActive(true);
				m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.TUTO_PUT_BALL_IN_HOLE);
				m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
				m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPos;
			}
		}
		else if (m_state == TutoState.WATCH_FOR_SAND_2 && prev.Name == "BallMoving")
		{
			if (m_ball != null && m_ball.Status == BallStatus.PUTTED)
			{
				// Putting the ball during a hint step jumps straight past the putt step, and
				// _nextState tracks PUTT_BALL_2 as finished.
				m_state = TutoState.PUTT_BALL_2;
				_nextState();
			}
			else
			{
				Level level = Main.instance.Player.CurrGame.CurrLevel;
				// Reaching the right half of the level, past the sand, moves on to the water hint.
				if (m_ball != null
					&& m_ball.LastPosition.x > (level.Cols * level.TileSizeUnity * 0.5F))
				{
					_nextState();
				}
			}
		}
		else if (m_state == TutoState.WATCH_FOR_WATER_2 && prev.Name == "BallMoving")
		{
			if (m_ball != null && m_ball.Status == BallStatus.PUTTED)
			{
				m_state = TutoState.PUTT_BALL_2;
				_nextState();
			}
			else
			{
				Level level = Main.instance.Player.CurrGame.CurrLevel;
				// Reaching the upper half of the level (y above the middle), past the water, moves
				// on to the putt step.
				if (m_ball != null
					&& m_ball.LastPosition.y > (level.Rows * level.TileSizeUnity * 0.5F))
				{
					_nextState();
				}
			}
		}
		
		// Continue to set starting point
		if (m_state > TutoState.PUTT_BALL_1)
		{
			// Runs after the chain above: after the first putt, each new entry into starting-point
			// selection allows choosing again, undoing the block set in START_1.
			if (curr.Name == "ChooseStartingPoint")
			{
				_canChooseStartingPos();
			}
		}
	}

	/// <summary>
	/// Check if the the coach and ball should updated
	/// </summary>
	/// <param name="ballStatus">Ball status.</param>
	private void _onBallStatusChange(BallStatus ballStatus)
	{
		if (m_tutoUI == null)
		{
			return;
		}
		
		// In PLACE_BALL_2 the ball becoming ALIVE means it has been placed, so the sand warning
		// follows.
		if (m_state == TutoState.PLACE_BALL_2 && ballStatus == BallStatus.ALIVE)
		{
			_nextState();
		}
	}
	
	/// <summary>
	/// Wrong start pos!
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="radius">Radius.</param>
	private void _onWrongShootStartPos(Vector3 pos, float radius)
	{
		// A shot started away from the allowed area shows the start-from-center warning in the
		// tutorial panel instead of the game's own message.
		if (m_state == TutoState.SHOOT_BALL_TARGET || m_state == TutoState.PUTT_BALL_1)
		{
			m_tutoUI.Coach.SetState(CoachState.WARNING);
			m_tutoUI.BGInstructions.gameObject.SetActive(true);
			m_tutoUI.TxtInstructions.text = Gem.Localise.Get(LocaliseConstants.GAME_MSG_START_FROM_CENTER);
			m_tutoUI.TxtSubInstruction.gameObject.SetActive(false);
			m_tutoUI.BGInstructions.anchoredPosition = m_bgInstructionsEndPosTop;
			
			if (m_plainTarget != null)
			{
				// The target sprite and its first child sprite are hidden while the warning shows;
				// _onAim shows them again.
				m_plainTarget.GetComponent<SpriteRenderer>().enabled = false;
				m_plainTarget.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		else if (m_state == TutoState.WATCH_FOR_SAND_2 || m_state == TutoState.WATCH_FOR_WATER_2)
		{
			// In the hint steps a wrong start only hides the panel.
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
		}
		else if (m_state == TutoState.PUTT_BALL_2)
		{
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hide and show some objects Object move
	/// </summary>
	/// <param name="dir">Direction</param>
	/// <param name="forceI">Force</param>
	private void _onAim(Vec3Int dir, int forceI)
	{
		if (m_tutoUI == null)
		{
			return;
		}
		
		// On the first aim after a warning, the target sprites come back.
		if (m_state == TutoState.SHOOT_BALL_TARGET)
		{
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			
			// Show the target
			if (m_plainTarget != null)
			{
				m_plainTarget.GetComponent<SpriteRenderer>().enabled = true;
				m_plainTarget.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
			}
			
			// Hide instructions
			if (m_tutoUI.TxtInstructions.text == Gem.Localise.Get(LocaliseConstants.TUTO_PUT_BALL_IN_HOLE)
				|| m_tutoUI.TxtInstructions.text == Gem.Localise.Get(LocaliseConstants.GAME_MSG_START_FROM_CENTER))
			{
				m_tutoUI.BGInstructions.gameObject.SetActive(false);
			}
		}
		
		// Putt 1
		else if (m_state == TutoState.PUTT_BALL_1)
		{
			// Aiming in the other ball steps hides the panel so it does not cover the shot.
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
		}
		
		// Watch
		else if (m_state == TutoState.WATCH_FOR_SAND_2 || m_state == TutoState.WATCH_FOR_WATER_2)
		{
			m_tutoUI.Coach.SetState(CoachState.IDLE_USE_POINTER);
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
		}
		// Putt
		else if (m_state == TutoState.PUTT_BALL_2)
		{
			m_tutoUI.BGInstructions.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Remove all signals
	/// </summary>
	private void _removeSignals()
	{
		// State machine
		if (Gem.HasInstance)
		{
			// The Gem checks let this run when Gem has no instance or no scene or FSM, e.g. from
			// Destroy.
			if (Gem.Scene != null)
			{
				Gem.Scene.SignalOnSceneLoaded -= _onSceneLoaded;
			}
			if (Gem.FSM != null)
			{
				Gem.FSM.SignalOnStateChanged -= _onStateChanged;
			}
		}
		
		// All tuto object reference
		if (m_tutoUI != null)
		{
			// Without this, a start button subscription from PLAY_AI_GAME would stay after the
			// tutorial moves on.
			m_tutoUI.SignalOnStart -= _nextState;
		}
		
		if (m_ball != null)
		{
			// Every ball handler is removed, even ones the current step never added.
			m_ball.SignalOnStatusChange -= _onBallStatusChange;
			m_ball.SignalOnAim -= _onAim;
			m_ball.ShootController.SignalOnWrongStartPos -= _onWrongShootStartPos;
		}
		
		if (m_plainTargetAnim != null)
		{
			m_plainTargetAnim.SignalOnFinished -= _onTargetTweenEnd;
		}
	}
	
	//---------------------------------
	// SHOW FIST ANIMATION
	//---------------------------------
	
	private void _showHandAnim(bool shouldLoop)
	{
		// Tween the hand
		if (m_handAnim == null)
		{
			// The hand animation wraps TutoHand.ImgHolder and is reused on later calls.
			m_handAnim = new TutoUIAnim(m_tutoUI.TutoHand.ImgHolder);
		}
		
		m_tweenHandAnimShouldLoop = shouldLoop;
		
		// Set pos for background
		if (BMUI.IsPortrait)
		{
			// Each key point is set as a screen position (a fraction of the screen size) and read
			// back as localPosition, converting it to the hand's local space; e.g. on a 1080x1920
			// portrait screen the first point is (324, 864).
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.3F
			                                                , Screen.height * 0.45F, 0);
		}
		else
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.35F
			                                                , Screen.height * 0.65F, 0);
		}
		Vector3 startPos = m_handAnim.RectTransform.localPosition;
		
		// Set pos for pressing
		if (BMUI.IsPortrait)
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.7F
			                                                , Screen.height * 0.45F, 0);
		}
		else
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.35F
			                                                , Screen.height * 0.3F, 0);
		}
		Vector3 middlePos1 = m_handAnim.RectTransform.localPosition;
		
		// Set pos for releasing
		if (BMUI.IsPortrait)
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.5F
			                                                , Screen.height * 0.45F, 0);
		}
		else
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.35F
			                                                , Screen.height * 0.4F, 0);
		}
		Vector3 middlePos2 = m_handAnim.RectTransform.localPosition;
		
		// Set pos for position menu
		if (BMUI.IsPortrait)
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.5F
			                                                , Screen.height * 0.55F, 0);
		}
		else
		{
			m_handAnim.RectTransform.position = new Vector3(Screen.width * 0.65F
			                                                , Screen.height * 0.4F, 0);
		}
		Vector3 endPos = m_handAnim.RectTransform.localPosition;
		
		// Tween
		Tween tween = m_handAnim.CreateTween(endPos, startPos, middlePos2, middlePos1);
		tween.SignalOnFinished += _onHandTweenFinished;
		// Every tween finish advances the hand state machine; this call starts the first step.
		_nextHandAnimState(m_handAnim);
	}
	
	private void _onHandTweenFinished(Tween tween)
	{
		_nextHandAnimState(m_handAnim);        
	}
	
	private void _nextHandAnimState(TutoUIAnim anim)
	{
		// Each call advances TutoHand's state by one. Timed states start a tween whose finish
		// calls back here; PRESS and RELEASE recurse at once. With m_tweenImgTime 1 the timed
		// steps add up to 8.25 if each is visited once per cycle.
		m_tutoUI.TutoHand.NextAnimState();
		TutoHandAnimState state = m_tutoUI.TutoHand.CurrAnimState;
		if (state == TutoHandAnimState.FADE_IN)
		{
			m_tutoUI.TutoHand.Release();
			anim.RectTransform.localPosition = anim.StartPos;
			anim.Tween.TweenImageAlpha(m_tutoUI.TutoHand.ImgHolder, 1, "linear", m_tweenImgTime * 0.5F);
		}
		else if (state == TutoHandAnimState.WAIT_1)
		{
			anim.Tween.TweenWait(m_tweenImgTime * 0.25F);
		}
		else if (state == TutoHandAnimState.PRESS)
		{
			m_tutoUI.TutoHand.Press();
			if (m_state == TutoState.SHOOT_BALL_1_DEMO)
			{
				_getPlayersBall();
				if (m_ball != null && m_ball.ShootController != null)
				{
					// Pressing starts a simulated shot at the hand position scaled by
					// MULT_HAND_POS; the true argument is passed as shown.
					m_ball.ShootController.ChooseStartShootPos(m_tutoUI.TutoHand.PosPixel * MULT_HAND_POS, true);
				}
			}
			_nextHandAnimState(anim);
		}
		else if (state == TutoHandAnimState.WAIT_2)
		{
			anim.Tween.TweenWait(m_tweenImgTime * 0.25F);
		}
		else if (state == TutoHandAnimState.MOVE_POWER)
		{
			anim.Tween.TweenPos(anim.MiddlePos1, m_tweenImgEase, m_tweenImgTime * 2);
		}
		else if (state == TutoHandAnimState.MOVE_AIM_1)
		{
			anim.Tween.TweenPos(anim.MiddlePos2, m_tweenImgEase, m_tweenImgTime * 2);
		}
		else if (state == TutoHandAnimState.MOVE_AIM_2)
		{
			anim.Tween.TweenPos(anim.EndPos, m_tweenImgEase, m_tweenImgTime * 2);
		}
		else if (state == TutoHandAnimState.WAIT_3)
		{
			anim.Tween.TweenWait(m_tweenImgTime * 0.25F);
		}
		else if (state == TutoHandAnimState.RELEASE)
		{
			m_tutoUI.TutoHand.Release();
			if (m_state == TutoState.SHOOT_BALL_1_DEMO)
			{
				_getPlayersBall();
				if (m_ball != null && m_ball.ShootController != null)
				{
					// Releasing cancels the simulated shot, so the demo never fires the ball.
					m_ball.ShootController.CancelShoot();
				}
			}
			_nextHandAnimState(anim);
		}
		else if (state == TutoHandAnimState.WAIT_4)
		{
			anim.Tween.TweenWait(m_tweenImgTime * 0.25F);
		}
		else if (state == TutoHandAnimState.FADE_OUT)
		{
			anim.Tween.TweenImageAlpha(m_tutoUI.TutoHand.ImgHolder, 0, "linear", m_tweenImgTime * 0.5F);
		}
		else if (state == TutoHandAnimState.TOTAL)
		{
			if (m_tweenHandAnimShouldLoop)
			{
				// With looping on, the next state is started at once to begin a new cycle.
				_nextHandAnimState(anim);
			}
			else
			{
				_onHandAllTweensFinished();
			}
		}
	}
	
	private void _handAnimUpdate()
	{
		// The ball is aimed only while the hand is visible and in one of the three move states, so
		// it follows the hand only during movement.
		TutoHandAnimState state = m_tutoUI.TutoHand.CurrAnimState;
		if (!m_tutoUI.TutoHand.gameObject.activeSelf
			|| (
				state != TutoHandAnimState.MOVE_POWER
				&& state != TutoHandAnimState.MOVE_AIM_1
				&& state != TutoHandAnimState.MOVE_AIM_2
			)
		)
		{
			return;
		}
		
		if (m_state == TutoState.SHOOT_BALL_1_DEMO)
		{
			_getPlayersBall();
			if (m_ball != null && m_ball.ShootController != null)
			{
				m_ball.ShootController.Aim(m_tutoUI.TutoHand.PosPixel * MULT_HAND_POS);
			}
		}
	}
	
	private void _onHandAllTweensFinished()
	{
		_nextState();
	}
	
	//---------------------------------
	// METHODS
	//---------------------------------
	
	/// <summary>
	/// Some stuff only can be done after wait for some time.
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	private IEnumerator _waitBeforeChoosingStartPos(float waitTime)
	{
		// A wait of 0 or less runs the action in the first step of the coroutine.
		if (waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		_canChooseStartingPos();
	}

	/// <summary>
	/// Some stuff only can be done after wait for some time.
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	private IEnumerator _waitBeforeNextState(float waitTime)
	{
		if (waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		_nextState();
	}
	
	/// <summary>
	/// Set the can choose starting pos on the state without reset it the countdown...
	/// </summary>
	private void _canChooseStartingPos()
	{
		// Only the flag is set; as the summary says, the state's countdown is not reset.
		StateChooseStartingPoint csp = Gem.FSM.GetState<StateChooseStartingPoint>();
		if (csp != null)
		{
			csp.CanChooseStartingPos = true;
		}
	}
	
	/// <summary>
	/// Gets the size of the tile.
	/// </summary>
	/// <returns>The tile size.</returns>
	private float _getTileSize()
	{
		if (Main.instance.Player == null
		    || Main.instance.Player.CurrGame == null
		    || Main.instance.Player.CurrGame.CurrLevel == null)
		{
			// Returns 0 when there is no player, game or level.
			return 0;
		}
		return Main.instance.Player.CurrGame.CurrLevel.TileSizeUnity;
	}
	
	/// <summary>
	/// Gets the tile position.
	/// </summary>
	/// <returns>The tile position.</returns>
	/// <param name="row">Row.</param>
	/// <param name="col">Col.</param>
	private Vector2 _getTilePos(int row, int col)
	{
		if (Main.instance.Player == null
		    || Main.instance.Player.CurrGame == null
		    || Main.instance.Player.CurrGame.CurrLevel == null)
		{
			// Any missing link or an absent tile yields Vector2.zero.
			return Vector2.zero;
		}
		
		Tile t = Main.instance.Player.CurrGame.CurrLevel.GetTile(row, col);
		return t != null ? t.TilePos : Vector2.zero;
	}
	
	/// <summary>
	/// Gets the players ball.
	/// </summary>
	private void _getPlayersBall()
	{
		// The ball is looked up only while none is cached, so later levels keep the first ball
		// found.
		if (m_ball == null)
		{
			GamePlayer player = Main.instance.Player.CurrGame.GetMainGamePlayer();
			m_ball = player != null ? player.Ball : null;
		}
	}
	
	/// <summary>
	/// Next state when the card hided
	/// </summary>
	/// <param name="cardKey">Card key.</param>
	private void _onCardHidden(string cardKey)
	{
		if (m_tutoUI != null
		    && m_tutoUI.CardGiftDisplayer != null)
		{
			// The handler removes itself so a later hide of the same displayer cannot advance the
			// tutorial again.
			m_tutoUI.CardGiftDisplayer.SignalOnHide -= _onCardHidden;
		}
		
		_nextState();
	}
}
