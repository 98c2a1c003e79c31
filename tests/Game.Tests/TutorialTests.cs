/*
 * Drives the golf tutorial from start to cleanup through the game's state machine, faking shot
 * results instead of simulating ball motion. Each test boots, logs in, starts the tutorial, waits
 * for ChooseStartingPoint, then caches the tutorial UI and the main player's ball. A tap is a
 * mouse press plus one frame. A shot is a forced state round trip with the ball's result written
 * in between. Instruction text is compared with localised strings to tell which tutorial step is
 * active.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class TutorialTests : EngineTest
{
	private TutoUIController m_ui;
	private Ball m_ball;

	/// <summary>
	/// Must run before any helper that uses m_ui or m_ball, since only this method sets them, after
	/// the state machine has reached ChooseStartingPoint.
	/// </summary>
	private void _startTutorial()
	{
		BootAndLogin();
		Main.instance.StartTutorial();
		RunUntil(() => Gem.FSM.CurrState.Name == "ChooseStartingPoint");
		m_ui = ((GameUIController)BMUI.CurrController).TutoUIController;
		m_ball = Main.instance.Player.CurrGame.GetMainGamePlayer().Ball;
	}

	private static void _tap()
	{
		// The press alone is not enough; the frame lets the tutorial read it before the next
		// assertion.
		Input.PressMouseButton(0);
		Engine.Frame();
	}

	/// <summary>A shot: the ball moves, stops at a point (in world units), and the next shot is chosen.</summary>
	private void _shoot(float x, float y, BallStatus status)
	{
		// Leaving and re-entering ChooseStartingPoint is what makes the tutorial judge the shot,
		// so position and status must be written between the two changes.
		Gem.FSM.ChangeState("BallMoving");
		m_ball.LastPosition = new Vector2(x, y);
		m_ball.Status = status;
		Gem.FSM.ChangeState("ChooseStartingPoint");
	}

	private string _instructions()
	{
		return m_ui.TxtInstructions.text;
	}

	/// <summary>
	/// Replays the opening taps of the first hole up to the aim-the-target instruction, so later
	/// tests can start from that step.
	/// </summary>
	private void _reachTarget()
	{
		_startTutorial();
		_tap();
		Gem.FSM.ChangeState("BallMoving");
		_tap();
		_tap();
		Assert.Equal(Localise.Get(LocaliseConstants.TUTO_AIM_THE_TARGET), _instructions());
	}

	[Fact]
	public void TutorialGoesThroughBothHolesAndTheTappedCardToCleanUpTrackingEachStepOnce()
	{
		string log = CaptureLog(() =>
		{
			_startTutorial();
			Assert.Contains(Localise.Get(LocaliseConstants.COACH_NAME), _instructions());
			// Placement stays locked until the coach message is tapped and three frames pass.
			Assert.False(Gem.FSM.GetState<StateChooseStartingPoint>().CanChooseStartingPos);
			_tap();
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_PLACE_BALL), _instructions());
			Engine.Run(3);
			Assert.True(Gem.FSM.GetState<StateChooseStartingPoint>().CanChooseStartingPos);
			Gem.FSM.ChangeState("BallMoving");
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_WE_GONNA_SHOOT), _instructions());
			_tap();
			Assert.Equal(BallStatus.ALIVE, m_ball.Status);
			_tap();
			Assert.NotNull(GameObject.Find("MapHolder").GetComponentsInChildren<SpriteRenderer>());
			_shoot(8f, 2f, BallStatus.ALIVE);
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_AIM_THE_HOLE), _instructions());
			// A PUTTED status ends the first hole; the following tap loads the second level.
			_shoot(9f, 3f, BallStatus.PUTTED);
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_LEVEL1_FINISHED), _instructions());

			_tap();
			RunUntil(() => Gem.FSM.CurrState.Name == "ChooseStartingPoint");
			Assert.Equal("Second Hole", Main.instance.Player.CurrGame.CurrLevel.DisplayName);
			m_ball.Status = BallStatus.ALIVE;
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_WATCH_FOR_SAND), _instructions());
			_shoot(7f, 1f, BallStatus.ALIVE);
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_WATCH_FOR_WATER), _instructions());
			_shoot(7f, 5f, BallStatus.ALIVE);
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_INSTRUCTIONS_PUTT_BALL), _instructions());
			_shoot(3f, 6f, BallStatus.PUTTED);

			// The card text starts empty and is filled only after some frames, so polling replaces
			// a fixed wait.
			RunUntil(() => m_ui.CardGiftDisplayer.TxtCard.text != "");
			Assert.Equal("Card.FreeSoloGame", m_ui.CardGiftDisplayer.TxtCard.text);
			Engine.Run(10);
			Assert.True(m_ui.CardGiftDisplayer.gameObject.activeSelf);
			_tap();
			Assert.Equal(Localise.Get(LocaliseConstants.TUTO_WIN_FIRST_CARD), _instructions());
			_tap();
			Assert.True(m_ui.BtnStart.activeSelf);
			m_ui.BtnStartButton.onClick.Invoke();
			Assert.False(m_ui.gameObject.activeSelf);
			RunUntil(() => Gem.FSM.CurrState.Name == "PlayersRoom");
			Engine.Run(20);
			((PlayersRoomUIController)BMUI.CurrController).BtnBack.onClick.Invoke();
			Assert.Equal("CleanUpGame", Gem.FSM.CurrState.Name);
		});

		Assert.DoesNotContain("Exception:", log);
		// Each tracking step must be logged exactly once; the trailing space stops a step name
		// from matching a longer name that begins with it.
		foreach (string step in new[] { "place_ball_1", "shoot_ball_target", "putt_ball_1", "place_ball_2", "putt_ball_2" })
		{
			Assert.Single(Regex.Matches(log, "tuto_finish " + step + " "));
		}
	}

	[Fact]
	public void HandDemoLoopsUntilTheTap()
	{
		_startTutorial();
		_tap();
		Gem.FSM.ChangeState("BallMoving");
		_tap();
		_tap();
		List<TutoHandAnimState> states = new List<TutoHandAnimState>();
		for (int i = 0; i < 80; i++)
		{
			Engine.Frame();
			// Only changes of animation state are recorded, so the list holds the sequence of
			// distinct phases over 80 frames.
			if (states.Count == 0 || states[states.Count - 1] != m_ui.TutoHand.CurrAnimState)
			{
				states.Add(m_ui.TutoHand.CurrAnimState);
			}
		}

		// Two fade-ins show the hand demo restarted instead of stopping after one pass.
		Assert.True(states.FindAll(state => state == TutoHandAnimState.FADE_IN).Count >= 2);
		Assert.Contains(TutoHandAnimState.MOVE_AIM_2, states);
		_tap();
		Assert.Equal(Localise.Get(LocaliseConstants.TUTO_AIM_THE_TARGET), _instructions());
	}

	[Fact]
	public void AShotMissingTheTargetQuadrantStaysOnTheTarget()
	{
		_reachTarget();

		// A shot stopping at (2, 6) keeps the tutorial on this hole with the put-in-hole hint,
		// while (8, 2) moves it on to aiming at the hole.
		_shoot(2f, 6f, BallStatus.ALIVE);

		Assert.Equal(Localise.Get(LocaliseConstants.TUTO_PUT_BALL_IN_HOLE), _instructions());
		_shoot(8f, 2f, BallStatus.ALIVE);
		Assert.Equal(Localise.Get(LocaliseConstants.TUTO_AIM_THE_HOLE), _instructions());
	}

	[Fact]
	public void AITargetLevelsAreFoundByLevelName()
	{
		AITargetLevels targets = new AITargetLevels();

		Assert.Equal(3, targets.GetTargetLevel("Level389").Areas.Count);
		Assert.Equal(2, targets.GetTargetLevel("Level389").Areas[1].Target.State);
		Assert.NotNull(targets.GetTargetLevel("Level683"));
		// An unknown level name gives null rather than throwing.
		Assert.Null(targets.GetTargetLevel("Level999"));
	}
}
