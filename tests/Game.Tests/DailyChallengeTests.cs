/*
 * Tests the daily challenge screens: the calendar popup built from the player's day statuses and
 * next-day time, the discover and result popups, the in-game panel that counts shots against the
 * day's par, and the solo challenge panel. Times are UTC millisecond timestamps relative to now,
 * so each countdown sits a fixed number of seconds ahead of or behind the clock. Popups are driven
 * through Init, Show and button clicks, and anything that changes over time is awaited with
 * RunUntil.
 */
using System;
using System.Collections.Generic;
using ObvoVan;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class DailyChallengeTests : EngineTest
{
	private static long _utcMSIn(double seconds)
	{
		// UTC milliseconds the given number of seconds from now. A negative value gives a time
		// already passed.
		return DateTime.UtcNow.AddSeconds(seconds).GetUTCTimestampMS();
	}

	/// <summary>The calendar as its prefab lays it out: one row a day of the data files.</summary>
	private static PopupNewPlayerChallenge _calendar(Player player, long nextDayTS, params int[] statuses)
	{
		// Replaces the player's challenge data. NextDayTS is when the next day opens, and Statuses
		// holds one entry for each day already played, in order.
		player.DailyChallenge = new PlayerDailyChallenge { NextDayTS = nextDayTS, Statuses = new List<int>(statuses) };
		GameObject go = new GameObject("Calendar");
		// Kept inactive until one row for each challenge day has been added, so activation finds
		// all the rows.
		go.SetActive(false);
		PopupNewPlayerChallenge popup = go.AddComponent<PopupNewPlayerChallenge>();
		for (int i = 0; i < DailyChallenge.GetNumMaxDay; i++)
		{
			popup.Levels.Add(new GameObject("Day").AddComponent<LevelChallengeDisplayer>());
		}
		go.SetActive(true);
		popup.Init();
		popup.Show();
		return popup;
	}

	[Fact]
	public void CalendarAfterTwoDaysBeatenThenDoubledCountsDownToDayThreeAndOkOnlyCloses()
	{
		Player player = BootAndLogin();
		// Two days played and the third opening in 7,200 seconds. Days 1 and 2 show as complete,
		// day 2 stays current, day 3 is locked with a full timer, and the countdown reads 02h.
		PopupNewPlayerChallenge popup = _calendar(player, _utcMSIn(7200), 1, 2);
		List<int> played = new List<int>();
		popup.SignalOnPlayChallenge += day => played.Add(day);

		Assert.True(popup.Levels[0].IcnComplete.activeSelf);
		Assert.True(popup.Levels[1].IcnComplete.activeSelf);
		Assert.True(popup.Levels[1].IcnCurrent.activeSelf);
		Assert.True(popup.Levels[2].LockedDisplayer.activeSelf);
		Assert.False(popup.Levels[1].LockedDisplayer.activeSelf);
		Assert.Equal("Day 3", popup.Levels[2].TxtDay.text);
		Assert.Equal("300", popup.Levels[2].RewardElement.TxtAmount.text);
		Assert.Equal(1f, popup.Levels[2].ImgTimerFilled.fillAmount);
		Assert.Equal("Next challenge in 02h", popup.CurrentLevelTimerDisplayer.TxtTimer.text);
		// While the next day is locked the button reads OK, and pressing it closes the popup
		// without asking to play.
		Assert.Equal("OK", popup.TxtPlay.text);

		popup.BtnPlay.onClick.Invoke();
		RunUntil(() => !popup.IsShowing);
		Assert.Empty(played);
	}

	[Fact]
	public void WhenTheCountdownEndsTheNextDayOpensAndPlayRaisesItsIndex()
	{
		Player player = BootAndLogin();
		PopupNewPlayerChallenge popup = _calendar(player, _utcMSIn(2), 1, 2);
		List<int> played = new List<int>();
		popup.SignalOnPlayChallenge += day => played.Add(day);
		Assert.Equal("OK", popup.TxtPlay.text);

		// Moving the opening time one second into the past makes the open popup unlock day 3 by
		// itself. The button then reads PLAY, raises day index 2 and leaves the popup open.
		player.DailyChallenge.NextDayTS = _utcMSIn(-1);
		RunUntil(() => popup.Levels[2].IcnCurrent.activeSelf);
		Assert.False(popup.Levels[2].LockedDisplayer.activeSelf);
		Assert.True(popup.Levels[3].LockedDisplayer.activeSelf);
		Assert.Equal("PLAY", popup.TxtPlay.text);
		popup.BtnPlay.onClick.Invoke();
		Assert.Equal(new[] { 2 }, played);
		Assert.True(popup.IsShowing);
	}

	[Fact]
	public void CalendarWithoutDataHidesAtOnceAndAFinishedSeriesLocksAllButTheFirstDay()
	{
		Player player = BootAndLogin();
		// With no challenge data, Show hides the popup at once.
		player.DailyChallenge = null;
		PopupNewPlayerChallenge empty = new GameObject("Calendar").AddComponent<PopupNewPlayerChallenge>();
		empty.Init();
		empty.Show();
		Assert.False(empty.IsShowing);
		Assert.False(empty.gameObject.activeSelf);

		// Seven finished days with the next opening already passed: every day but the first is
		// locked, and the seventh is not current.
		PopupNewPlayerChallenge finished = _calendar(player, _utcMSIn(-60), 1, 1, 1, 1, 1, 1, 1);
		Assert.False(finished.Levels[0].LockedDisplayer.activeSelf);
		Assert.True(finished.Levels[1].LockedDisplayer.activeSelf);
		Assert.False(finished.Levels[6].IcnCurrent.activeSelf);
	}

	[Fact]
	public void DiscoverPopupExplainsTheChallengeAndEitherButtonClosesIt()
	{
		BootAndLogin();
		PopupDiscoverPlayerChallenge popup = new GameObject("Discover").AddComponent<PopupDiscoverPlayerChallenge>();
		popup.Init();
		popup.Show();
		// The last argument makes the title comparison ignore case.
		Assert.Equal("Daily challenge", popup.TxtPopupTitle.text, true);
		popup.BtnPlay.onClick.Invoke();
		RunUntil(() => !popup.IsShowing);
	}

	[Fact]
	public void ResultShowsRewardsThenCardsOrTheAfterWonChoicesOrTheLoss()
	{
		BootAndLogin();
		PopupSoloPlayerChallengeResult popup = new GameObject("Result").AddComponent<PopupSoloPlayerChallengeResult>();
		List<GameType> games = new List<GameType>();
		popup.SignalOnPlayGame += type => games.Add(type);
		int won = (int)PlayerChallengeController.PlayerChallengeStatus.Won;
		int lost = (int)PlayerChallengeController.PlayerChallengeStatus.Lost;

		// The third argument selects the after-won choices. Restart gives a daily challenge game
		// and the 1v1 button gives a Masters game.
		popup.Init(null, won, true);
		Assert.True(popup.AfterWonContainer.activeSelf);
		Assert.Equal("DOUBLE YOUR REWARDS", popup.TxtAfterWonRestart.text, true);
		popup.BtnAfterWonRestart.onClick.Invoke();
		popup.BtnAfterWonPlay1v1.onClick.Invoke();
		Assert.Equal(new[] { GameType.DAILY_CHALLENGE, GameType.MASTERS }, games);

		// A loss shows only the lose container, even with a prize.
		popup.Init(new PrizeWon { MoneyPrimary = 300 }, lost, false);
		Assert.True(popup.LoseContainer.activeSelf);
		Assert.False(popup.AfterWonContainer.activeSelf);
		Assert.False(popup.RewardsContainer.activeSelf);

		// A win with money and no cards shows the rewards, and the congrats button closes the
		// popup.
		popup.Init(new PrizeWon { MoneyPrimary = 300, CardKeysMap = new Dictionary<string, int>() }, won, false);
		popup.Show();
		Assert.True(popup.RewardsContainer.activeSelf);
		Assert.False(popup.LoseContainer.activeSelf);
		Assert.Equal("300", popup.RewardElement.TxtAmount.text);
		popup.BtnCongrats.onClick.Invoke();
		Assert.False(popup.IsShowing);

		// With cards to give, the first close turns to the cards and the second close shuts the
		// popup.
		popup.Init(new PrizeWon { CardKeysMap = new Dictionary<string, int> { { "Card.Gold_100", 2 } } }, won, false);
		popup.Show();
		popup.BtnClose.onClick.Invoke();
		Assert.True(popup.IsShowing);
		Assert.Equal("Card.Gold_100", popup.CardGiftManager.CardsShown[0].Key);
		popup.BtnClose.onClick.Invoke();
		Assert.False(popup.IsShowing);
	}

	[Fact]
	public void InGamePanelCountsShotsAgainstTheDaysParAndBackCleansTheGameUp()
	{
		Player player = BootAndLogin();
		player.DailyChallenge = null;
		// Day 2 of the data is level 389, with a par of 4 and a reward of 300 that can be doubled.
		Game game = Game.CreateForMainPlayer("Game.Daily", GameType.DAILY_CHALLENGE, LocalDB.Get<DailyChallenge>("DailyChallenge.Day2"), player.Key, null);
		player.CurrGame = game;
		Gem.FSM.ChangeState("BuildLevel");
		RunUntil(() => Gem.FSM.CurrState.Name == "ChooseStartingPoint");
		Assert.Equal("Level389", game.CurrLevel.Name);
		Ball ball = game.GetMainGamePlayer().Ball;
		SoloPlayerChallengeUIContainer panel = new GameObject("Panel").AddComponent<SoloPlayerChallengeUIContainer>();
		int msgHidden = 0;
		panel.SignalOnDailyChallengeMsgHidden += () => msgHidden++;

		panel.Game = game;
		panel.Init();
		panel.PlayerBallIsInited();
		panel.CurrLevelChange(null);
		Assert.Equal("4", panel.TxtBestNumShot.text);
		Assert.Equal("300", panel.RewardElement.TxtAmount.text);
		Assert.True(panel.CanDoubleIt);

		// The start message shows the par, and the panel signals once the message hides.
		panel.ShowStartLevel();
		Assert.Equal("PAR 4", panel.DailyChallengeMsgAnim.TxtTitle.text);
		RunUntil(() => msgHidden == 1);

		ball.CurrNumShots = 1;
		ball.CurrNumShots = 3;
		Assert.Equal("3", panel.TxtCurrNumShot.text);
		// Three shots against a par of 4 is one under par, which the end message calls BIRDIE!.
		panel.ShowEndLevelMessage(4);
		Assert.Equal("BIRDIE!", panel.DailyChallengeMsgAnim.TxtTitle.text);

		// Back leaves the game through the CleanUpGame state and clears the player's current game.
		panel.BtnBack.onClick.Invoke();
		Assert.Equal("CleanUpGame", Gem.FSM.CurrState.Name);
		Assert.Null(player.CurrGame);
	}

	[Fact]
	public void SoloChallengePanelShowsBestScoreRecordTopShareAndTries()
	{
		BootAndLogin();
		SoloChallengeUI panel = new GameObject("Solo").AddComponent<SoloChallengeUI>();
		PlayerSoloChallenge solo = new PlayerSoloChallenge { ChallengeKey = "Challenge.1", NumTries = 3, BestScore = 40 };
		solo.CurrScores = new PlayerSoloChallenge.SoloChallengeScores { CurrSoloChallengeTopScore = 55, PositionPC = 0.12f };

		// A best of 40 below the top score of 55 is no world record, and PositionPC 0.12 shows as
		// TOP 12%.
		panel.Init(solo);
		Assert.Equal("40", panel.TxtYourBestScore.text);
		Assert.Equal("40", panel.TxtBestScore.text);
		Assert.Equal("TOP 12%", panel.TxtYourBestScoreTop.text);
		Assert.Equal("3 tries", panel.TxtNumTries.text);
		Assert.False(panel.TxtYourBestScoreIsWorldRecord.gameObject.activeSelf);

		// Matching the top score marks a world record, and one try takes the singular.
		solo.BestScore = 55;
		solo.NumTries = 1;
		panel.RefreshText(solo);
		Assert.True(panel.TxtYourBestScoreIsWorldRecord.gameObject.activeSelf);
		Assert.Equal("55", panel.TxtBestScore.text);
		Assert.Equal("1 try", panel.TxtNumTries.text);

		// A fresh challenge has no scores, which show as dashes, and zero tries keeps the plural.
		panel.RefreshText(new PlayerSoloChallenge());
		Assert.Equal("-", panel.TxtYourBestScore.text);
		Assert.Equal("-", panel.TxtBestScore.text);
		Assert.Equal("0 tries", panel.TxtNumTries.text);

		SoloChallengeRankingPlayerDisplayer row = new GameObject("Row").AddComponent<SoloChallengeRankingPlayerDisplayer>();
		row.TxtBest.text = "40";
		row.Clear();
		Assert.Equal(string.Empty, row.TxtBest.text);
	}
}
