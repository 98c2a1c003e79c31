/*
 * Plays the tie-break result flow of a game scene and the ball's contacts with walls and
 * collectables. _startGame builds a one-level course and only then starts recording state names,
 * so m_states lists just the tie-break states. _addPlayer gives each player a putted ball and
 * marks the one whose key matches the logged-in player.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameSceneTests : EngineTest
{
	private readonly List<string> m_states = new List<string>();

	private Game _startGame(GameType type)
	{
		Player player = BootAndLogin();
		// Building must reach ChooseStartingPoint before the tie-break states are entered.
		player.CurrGame = new Game { Key = "Game.1", Type = (int)type, Challenge = new Course { Key = "Course.Pines", NumPlayers = 4, Levels = { "Level682" } } };
		Gem.FSM.ChangeState("BuildLevel");
		RunUntil(() => Gem.FSM.CurrState.Name == "ChooseStartingPoint");
		Gem.FSM.SignalOnStateChanged += (prev, curr) => m_states.Add(curr.Name);
		return player.CurrGame;
	}

	private static GamePlayer _addPlayer(Game game, string key, float tieBreakDistPC, int finalPosition, int groupIndex = 0)
	{
		Ball ball = new GameObject("Ball " + key).AddComponent<Ball>();
		ball.Status = BallStatus.PUTTED;
		GamePlayer player = new GamePlayer { Key = key, TieBreakDistPC = tieBreakDistPC, FinalPosition = finalPosition, GroupIndex = groupIndex, Ball = ball };
		player.IsMainPlayer = key == Main.instance.Player.Key;
		game.Players.Add(player);
		return player;
	}

	[Fact]
	public void TiedPlayersAreZoomedOnTheHoleAndPlacedInDistanceOrder()
	{
		Game game = _startGame(GameType.FRIENDS);
		GamePlayer main = _addPlayer(game, Main.instance.Player.Key, 0.65f, 0);
		// The rival's 0.15 beats the main player's 0.65, so the rival ranks 1/2 and takes position
		// 0 while the main player drops to 1; a friends game pays no money.
		GamePlayer rival = _addPlayer(game, "Player.Other", 0.15f, 0);

		Gem.FSM.ChangeState("InitTieBreakResult");
		CameraController camera = BMUI.PlayGameObjs.MainCamera;
		RunUntil(() => Gem.FSM.CurrState.Name == "PlayersRoom");

		Assert.Equal(new[] { "InitTieBreakResult", "ZoomTieBreak", "ShowTieBreakMarkers", "ResultsTieBreak", "WaitForServerMsg", "PlayersRoom" }, m_states);
		Assert.Equal("2/2", main.Ball.TieBreakMarker.TxtRank.text);
		Assert.Equal("1/2", rival.Ball.TieBreakMarker.TxtRank.text);
		Assert.Equal(new[] { 1, 0 }, new[] { main.FinalPosition, rival.FinalPosition });
		Assert.Equal(0, Main.instance.Player.MoneyPrimary);
		Assert.Equal(new Vector3(5f, 5f, camera.transform.localPosition.z), camera.transform.localPosition);
		Assert.Equal(52f, camera.Zoom);
	}

	[Fact]
	public void SoloChallengeShowsTheBestScoreThenCountsUpTheSoloScore()
	{
		Game game = _startGame(GameType.SOLO_CHALLENGE);
		GamePlayer main = _addPlayer(game, Main.instance.Player.Key, 0.5f, 0);
		main.TotalScore = 12;
		main.TotalScoreIForSolo = 12345;
		// PreviousSolo feeds the previous best marker; the solo score text is cleared while the
		// markers show and ends on TotalScoreIForSolo in client format.
		Gem.FSM.GetState<StateShowTieBreakGhost>().PreviousSolo = 11500;

		Gem.FSM.ChangeState("InitTieBreakResult");
		GameUIController ui = (GameUIController)BMUI.CurrController;
		CameraController camera = BMUI.PlayGameObjs.MainCamera;
		// The list argument sends ZoomTieBreak on to ShowTieBreakGhost before the markers show.
		Gem.FSM.ChangeState("ZoomTieBreak", new List<string> { "ShowTieBreakGhost", "ZoomTieBreak" });
		RunUntil(() => Gem.FSM.CurrState.Name == "ShowTieBreakGhost");
		Assert.Equal("11.00", ui.TieBreakUI.TxtSoloTieBreakScore.text);
		RunUntil(() => Gem.FSM.CurrState.Name == "ShowTieBreakMarkers");
		Assert.Equal("11.50", ui.TieBreakUI.PreviousTieBreakMarker.TxtRank.text);
		Assert.Equal("", ui.TieBreakUI.TxtSoloTieBreakScore.text);
		RunUntil(() => Gem.FSM.CurrState.Name == "WaitForServerMsg");

		Assert.Equal(12345.ToClientFloat().FormatFloat(), ui.TieBreakUI.TxtSoloTieBreakScore.text);
		// 100 is the zoom the group test also expects when no zoom-in happens.
		Assert.Equal(100f, camera.Zoom);
	}

	[Theory]
	[InlineData(1, 52f)]
	[InlineData(0, 100f)]
	public void GroupGameZoomsOnlyWhenTheClosestBallsOfTwoGroupsAreInTheTarget(int secondGroup, float zoom)
	{
		Game game = _startGame(GameType.TOURNAMENT);
		_addPlayer(game, Main.instance.Player.Key, 0.3f, 0, 0);
		_addPlayer(game, "Player.B", 0.6f, 1, 0);
		// With secondGroup 1, C at 0.5 gives group 1 a close ball to pair with the main player's
		// 0.3 in group 0 and the camera zooms to 52; with 0, group 1 keeps only 2 and -1, which
		// the expected 100 treats as outside the target.
		_addPlayer(game, "Player.C", 0.5f, 2, secondGroup);
		_addPlayer(game, "Player.D", 2f, 3, 1);
		_addPlayer(game, "Player.E", -1f, 4, 1);

		Gem.FSM.ChangeState("InitTieBreakResult");
		RunUntil(() => Gem.FSM.CurrState.Name == "ShowTieBreakMarkers");

		Assert.Equal(zoom, BMUI.PlayGameObjs.MainCamera.Zoom);
	}

	[Fact]
	public void TieBreakStatesGoToErrorWithoutAGame()
	{
		BootAndLogin();

		string log = CaptureLog(() =>
		{
			// Without a current game each state logs an error naming itself instead of running.
			Gem.FSM.ChangeState("InitTieBreakResult");
			Gem.FSM.ChangeState("ShowTieBreakGhost");
			Gem.FSM.ChangeState("ZoomTieBreak");
		});

		Assert.Contains("[Error] [StateInitTieBreakResult] the player is null (False), the game is null (True)", log);
		Assert.Contains("[Error] [StateShowTieBreakGhost] the player is null (False), the game is null (True)", log);
		Assert.Contains("[Error] [StateZoomTieBreak]", log);
	}

	[Fact]
	public void WallBreaksOnceWhenTheBallHitsOrLeavesItWhileMoving()
	{
		Boot();
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<TileBreakableWall>();
		GameObject left = new GameObject("Left wall");
		left.AddComponent<TileBreakableWall>();
		Ball ball = new GameObject("Ball").AddComponent<Ball>();
		Collision2D hit = new Collision2D(ball.gameObject, new[] { new ContactPoint2D(new Vector2(0f, 1f)) }, new Vector2(3f, 4f));
		Collision2D leave = new Collision2D(ball.gameObject, new ContactPoint2D[0], new Vector2(3f, 4f));

		string log = CaptureLog(() =>
		{
			// Before BallMoving the hit is ignored. While moving, the wall and the left wall each
			// break and play the sound once; the repeated call on the broken wall adds no sound,
			// so the count is 2.
			Physics2D.SendCollision(wall, hit, false);
			Assert.True(wall.activeSelf);
			Gem.FSM.ChangeState("BallMoving");
			Physics2D.SendCollision(wall, hit, false);
			Physics2D.SendCollision(wall, hit, true);
			Physics2D.SendCollision(left, leave, true);
		});

		Assert.False(wall.activeSelf);
		Assert.False(left.activeSelf);
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "PlaySound SOUND_TOUCH_WALL volume 0.5").Count);
	}

	[Fact]
	public void CollectableIsCollectedByTheBallOnce()
	{
		Boot();
		CollectableController collectable = new GameObject("Collectable").AddComponent<CollectableController>();
		Ball ball = new GameObject("Ball").AddComponent<Ball>();
		collectable.StartAnim();
		Engine.Run(1);
		// After one frame the float animation has moved the graphics.
		Assert.NotEqual(0f, collectable.GraphicsTransform.localPosition.y);

		Collision2D touch = new Collision2D(collectable.gameObject, new ContactPoint2D[0], Vector2.zero);
		Physics2D.SendCollision(ball.gameObject, touch, false);
		// The second touch on an already collected item counts nothing.
		Physics2D.SendCollision(ball.gameObject, touch, false);

		Assert.Equal(1, ball.CurrNumItemsCollected);
		Assert.False(collectable.GraphicsTransform.gameObject.activeSelf);
		Assert.True(collectable.CollectAnimation.enabled);
	}
}
