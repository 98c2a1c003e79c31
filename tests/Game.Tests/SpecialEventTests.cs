/*
 * Tests the special event UI around the MASTERS collect groups: the team picker, the leaderboard
 * fed by the server's group, score gained from a solo challenge, result and reward popups, the
 * reward ladder and the spin popup. The leaderboard and score tests read live server state that
 * outlasts a single test.
 */
using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class SpecialEventTests : EngineTest
{
	private const string MASTERS = "Special.GolfMasters2019";

	/// <summary>
	/// Children are read in order and include inactive ones, so row indices match the layout order
	/// the asserts rely on.
	/// </summary>
	private static List<SpecialLeaderboardDisplayer> _rows(PopupSpecialLeaderboard popup)
	{
		List<SpecialLeaderboardDisplayer> rows = new List<SpecialLeaderboardDisplayer>();
		foreach (Transform row in popup.ScrollContainer.content)
		{
			rows.Add(row.GetComponent<SpecialLeaderboardDisplayer>());
		}
		return rows;
	}

	[Fact]
	public void ChoosingATeamShowsItsBallForThePlayersGroupAndPlayStartsASoloChallengeWithIt()
	{
		Player player = BootAndLogin();
		PopupSpecialDiscover popup = new GameObject("Discover").AddComponent<PopupSpecialDiscover>();
		List<GolfMastersTeamType> chosen = new List<GolfMastersTeamType>();
		popup.SignalOnSelectBall += team => chosen.Add(team);
		popup.Init(LocalDB.Get<SpecialCollectGroups>(MASTERS));
		popup.Show();
		Assert.False(popup.Page2GO.activeSelf);

		// Clicking BtnChoose2 first signals nothing; only BtnChoose1 signals EU. Choosing moves on
		// from page 1 and selects the EU ball for the player's group.
		popup.BtnChoose2.onClick.Invoke();
		popup.BtnChoose1.onClick.Invoke();
		Assert.Equal(new[] { GolfMastersTeamType.EU }, chosen);
		Assert.False(popup.Page1GO.activeSelf);
		Assert.Equal("Ball.GolfMasters2019_EU_5", popup.PackBallsContainer.SelectedBall.Key);

		// Play closes the popup and starts a solo challenge that reaches ChooseStartingPoint with
		// the chosen ball on the main player.
		popup.BtnPlay.onClick.Invoke();
		Assert.False(popup.IsShowing);
		RunUntil(() => Gem.FSM.CurrState.Name == "ChooseStartingPoint");
		Assert.Equal(GameType.SOLO_CHALLENGE, player.CurrGame.TypeAsGameType);
		Assert.Equal("Level389", player.CurrGame.CurrLevel.Name);
		Assert.Equal("Ball.GolfMasters2019_EU_5", player.CurrGame.GetMainGamePlayer().PlayerBall.BallKey);
	}

	[Fact]
	public void LeaderboardOfTheServersGroupRanksPlayersUnderTheirPrizeTiersAndScrollsToThePlayer()
	{
		Player player = BootAndLogin();
		SpecialCollectGroup group = null;
		// Subscribed before the request so the group reply is not missed.
		Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroup += g => group = g;
		Main.instance.Catapult.Special.GetSpecialCollectGroup();
		Main.instance.Catapult.Special.GetSpecialCollectGroupScore();
		// Waits for both replies: the group, and the score, which is 0 for this new account.
		RunUntil(() => group != null && player.SpecialCollectGroupScore == 0);

		GameObject go = new GameObject("Leaderboard");
		// Kept inactive while the scroll content, grid size and row pool are set, so the popup
		// finds them when it activates.
		go.SetActive(false);
		PopupSpecialLeaderboard popup = go.AddComponent<PopupSpecialLeaderboard>();
		popup.ScrollContainer.content = (RectTransform)popup.GridLayout.transform;
		((RectTransform)popup.GridLayout.transform).sizeDelta = new Vector2(600f, 800f);
		popup.StackPool.PooledObject = new GameObject("Row").AddComponent<SpecialLeaderboardDisplayer>().gameObject;
		// Twelve pooled rows; the leaderboard uses all of them.
		popup.StackPool.PooledAmount = 12;
		go.SetActive(true);
		popup.Init(LocalDB.Get<SpecialCollectGroups>(MASTERS), group);
		popup.Show();

		List<SpecialLeaderboardDisplayer> rows = _rows(popup);
		Assert.Equal(12, rows.Count);
		// Reward tier rows (0, 2, 4) and player rows (1, 3, 9, 10) share one list. Row 0 is the
		// top tier, with a double reward of 3,000 gold; rows 9 and 10 share rank 7.
		Assert.Equal(rows[0].RewardsDisplayer.SpriteMedal1, rows[0].RewardsDisplayer.ImgMedal.sprite);
		Assert.True(rows[0].RewardsDisplayer.PrizeDoubleGO.activeSelf);
		Assert.Equal(rows[0].RewardsDisplayer.SpriteGold, rows[0].RewardsDisplayer.ImgDoubleRewards.sprite);
		Assert.Equal("3,000", rows[0].RewardsDisplayer.TxtDoubleMoneyAmount.text);
		Assert.Equal("Ava", rows[1].PlayerDisplayer.TxtName.text);
		Assert.Equal(rows[2].RewardsDisplayer.SpriteMedal2, rows[2].RewardsDisplayer.ImgMedal.sprite);
		Assert.Equal("2", rows[3].PlayerDisplayer.TxtRanking.text);
		Assert.Equal("No rewards", rows[4].RewardsDisplayer.TxtRewardsNone.text);
		Assert.Equal("7", rows[9].PlayerDisplayer.TxtRanking.text);
		Assert.Equal("7", rows[10].PlayerDisplayer.TxtRanking.text);
		Assert.Equal("Your score: 0", popup.TxtPlayerScore.text);

		// Three frames in, input is still blocked while the list scrolls; once it unblocks, the
		// player's highlighted row shows rank 8 and the grid has moved up.
		Engine.Frame();
		Engine.Frame();
		Engine.Frame();
		Assert.False(popup.ScrollListCanvas.blocksRaycasts);
		RunUntil(() => popup.ScrollListCanvas.blocksRaycasts);
		Assert.True(popup.ScrollContainer.enabled);
		SpecialLeaderboardDisplayer mine = _rows(popup).Find(row => row.PlayerDisplayer.gameObject.activeSelf && row.PlayerDisplayer.MainPlayerHighlight.activeSelf);
		Assert.Equal("8", mine.PlayerDisplayer.TxtRanking.text);
		Assert.True(popup.GridLayout.transform.localPosition.y > 0f);
	}

	[Fact]
	public void AFinishedSoloChallengeAddsItsScoreToTheSpecialScore()
	{
		Player player = BootAndLogin();
		// A solo challenge with score 420. Passing it through WaitForServerMsg sends the result,
		// after which the server adds it to the group score.
		player.CurrGame = Game.CreateForMainPlayer("Game.Solo.Scored", GameType.SOLO_CHALLENGE, LocalDB.Get<Course>("Course.SoloChallenge"), player.Key, null);
		player.CurrGame.GetMainGamePlayer().TotalScore = 420;
		Gem.FSM.ChangeState("WaitForServerMsg");
		RunUntil(() => Gem.FSM.CurrState.Name != "WaitForServerMsg");

		Main.instance.Catapult.Special.GetSpecialCollectGroupScore();
		RunUntil(() => player.SpecialCollectGroupScore == 420);
		// The scored player would sit in every later test's special group.
		StopServer();
	}

	[Fact]
	public void ResultShowsABallOneRewardTwoRewardsNothingOrTheLoss()
	{
		BootAndLogin();
		PopupSpecialResult popup = new GameObject("Result").AddComponent<PopupSpecialResult>();

		// A ball prize shows the ball panel, and the second argument becomes the score text.
		popup.Init(new PrizeWon { BallKey = "Ball.GolfMasters2019_EU_5" }, 420);
		Assert.True(popup.PrizeBallGO.activeSelf);
		Assert.False(popup.PrizeSimpleGO.activeSelf);
		Assert.Equal("420", popup.TxtPlayerScore.text);

		// Diamonds alone show the single-reward panel with the diamond sprite.
		popup.Init(new PrizeWon { MoneySecondary = 5 }, 10);
		Assert.True(popup.PrizeSimpleGO.activeSelf);
		Assert.Equal(popup.SpriteDiamond, popup.ImgSimpleRewards.sprite);
		Assert.Equal("5", popup.TxtSimpleMoneyAmount.text);

		// Gold and diamonds together show the double panel led by the gold sprite and amount.
		popup.Init(new PrizeWon { MoneyPrimary = 300, MoneySecondary = 5 }, 10);
		Assert.True(popup.PrizeDoubleGO.activeSelf);
		Assert.Equal(popup.SpriteGold, popup.ImgDoubleRewards.sprite);
		Assert.Equal("300", popup.TxtDoubleMoneyAmount.text);

		// An empty prize still counts as a win but shows no reward panel; a null prize shows the
		// lose container.
		popup.Init(new PrizeWon(), 10);
		Assert.True(popup.WonContainer.activeSelf);
		Assert.False(popup.PrizeDoubleGO.activeSelf);
		Assert.False(popup.PrizeSimpleGO.activeSelf);

		popup.Init(null, 10);
		Assert.True(popup.LoseContainer.activeSelf);
		Assert.False(popup.WonContainer.activeSelf);
		Assert.Equal("OK", popup.TxtBtnOK.text);
	}

	[Fact]
	public void ResultAndRewardsWithCardsRevealThemOnTheFirstCloseAndHideOnTheNext()
	{
		BootAndLogin();
		Dictionary<string, int> cards = new Dictionary<string, int> { { "Card.Gold_100", 2 } };
		PopupSpecialResult result = new GameObject("Result").AddComponent<PopupSpecialResult>();
		// Two Gold_100 cards next to 100 gold: the double panel shows the card count.
		result.Init(new PrizeWon { CardKeysMap = cards, MoneyPrimary = 100 }, 10);
		result.Show();
		Assert.Equal("2", result.TxtDoubleCardAmount.text);
		// The first OK reveals the cards and keeps the popup open; the second OK closes it. With
		// no cards, one OK closes it.
		result.BtnOK.onClick.Invoke();
		Assert.True(result.IsShowing);
		Assert.Equal("Card.Gold_100", result.CardGiftManager.CardsShown[0].Key);
		result.BtnOK.onClick.Invoke();
		Assert.False(result.IsShowing);
		result.Init(null, 10);
		result.Show();
		result.BtnOK.onClick.Invoke();
		Assert.False(result.IsShowing);

		PopupSpecialRewards rewards = new GameObject("Rewards").AddComponent<PopupSpecialRewards>();
		// The rewards popup follows the same pattern, revealing cards on BtnClose and closing on
		// BtnOk.
		rewards.Init(new PrizeWonResults { FinalPos = 3, PrizeWon = new PrizeWon { CardKeysMap = cards } });
		rewards.Show();
		Assert.True(rewards.CardsContainer.activeSelf);
		rewards.BtnClose.onClick.Invoke();
		Assert.True(rewards.IsShowing);
		Assert.Equal("Card.Gold_100", rewards.CardGiftManager.CardsShown[0].Key);
		rewards.BtnOk.onClick.Invoke();
		Assert.False(rewards.IsShowing);
	}

	[Fact]
	public void RewardShowsOneContainerByPriorityBallGoldDiamondsCardsElseLost()
	{
		BootAndLogin();
		PopupSpecialRewards popup = new GameObject("Rewards").AddComponent<PopupSpecialRewards>();

		// The ball wins over the gold in the same prize: only the ball container shows, with its
		// strength and life, and FinalPos becomes the score text.
		popup.Init(new PrizeWonResults { FinalPos = 1, PrizeWon = new PrizeWon { InGameProductKey = "InGameProduct.Ball_GoT", MoneyPrimary = 50 } });
		Assert.True(popup.BallContainer.activeSelf);
		Assert.False(popup.GoldContainer.activeSelf);
		Assert.Equal("+20", popup.TxtBallStrength.text);
		Assert.Equal("50", popup.TxtBallLife.text);
		Assert.Equal("1", popup.TxtScore.text);

		// Gold wins over diamonds, shown as "1,500".
		popup.Init(new PrizeWonResults { FinalPos = 2, PrizeWon = new PrizeWon { MoneyPrimary = 1500, MoneySecondary = 5 } });
		Assert.True(popup.GoldContainer.activeSelf);
		Assert.False(popup.BallContainer.activeSelf);
		Assert.Equal("1,500", popup.TxtGoldAmount.text);

		popup.Init(new PrizeWonResults { FinalPos = 3, PrizeWon = new PrizeWon { MoneySecondary = 5 } });
		Assert.True(popup.DiamondsContainer.activeSelf);

		// At FinalPos 40 with only the FreeSolo product, the lost container and its message are
		// shown.
		popup.Init(new PrizeWonResults { FinalPos = 40, PrizeWon = new PrizeWon { InGameProductKey = "InGameProduct.FreeSolo" } });
		Assert.True(popup.LostContainer.activeSelf);
		Assert.Equal("You didn't win a reward this time.", popup.TxtLost.text);
		Assert.Equal("OK", popup.TxtOk.text);
	}

	[Fact]
	public void RewardLadderMarksTheTiersTheScoreReachedAndHidesTheHeartOnceAllAre()
	{
		Player player = BootAndLogin();
		GameObject go = new GameObject("Ladder");
		// Kept inactive while four reward and score slots are added, so the popup finds them when
		// it activates.
		go.SetActive(false);
		PopupSpecialRewardsList popup = go.AddComponent<PopupSpecialRewardsList>();
		for (int i = 0; i < 4; i++)
		{
			popup.ListRewards.Add(new GameObject("Reward").AddComponent<SpinRewardElement>());
			popup.ListScores.Add(new GameObject("Score").AddComponent<TMPro.TextMeshProUGUI>());
		}
		go.SetActive(true);
		SpecialCollect special = LocalDB.Get<SpecialCollect>("Special.SoloSpring");

		// At 250 the gauge stands at 0.2 and the heart shows. At 500 all tiers are reached and the
		// heart hides. At 0 the gauge is empty and the heart shows again.
		player.SpecialCollectGroupScore = 250;
		popup.Init(special);
		Assert.Equal("250", popup.TxtCurrentScore.text);
		Assert.Equal("500", popup.ListScores[2].text);
		Assert.Equal("200", popup.ListRewards[0].TxtAmount.text);
		Assert.Equal(0.2f, popup.JaugeRectTransform.anchorMax.y, 3);
		Assert.True(popup.HeartIcon.activeSelf);

		player.SpecialCollectGroupScore = 500;
		popup.Init(special);
		Assert.False(popup.HeartIcon.activeSelf);
		player.SpecialCollectGroupScore = 0;
		popup.Init(special);
		Assert.True(popup.HeartIcon.activeSelf);
		Assert.Equal(0f, popup.JaugeRectTransform.anchorMax.y);
	}

	[Fact]
	public void SpinPopupTakesThePlayersThemeShowsTheBallAndRaisesPlayOnce()
	{
		Player player = BootAndLogin();
		PopupSpinEvent popup = new GameObject("Spin").AddComponent<PopupSpinEvent>();
		// Two distinct colours let the asserts tell the themes apart. Without the spin_marvel tag
		// the GameOfCrown theme is used; adding the tag switches to Marvel.
		popup.ColorMarvel = new Color(1f, 0f, 0f);
		popup.ColorGameOfCrown = new Color(0f, 0f, 1f);
		popup.Init("Ball.GolfMasters2019_EU_10");
		Assert.Equal(popup.SpriteGameOfCrownEffect, popup.ImgEffect.sprite);
		Assert.Equal(new Color(0f, 0f, 1f), popup.ImgBody.color);

		player.Tags.Names.Add("spin_marvel");
		popup.Init("Ball.GolfMasters2019_EU_10");
		popup.Show();
		Assert.Equal(popup.SpriteMarvelEffect, popup.ImgEffect.sprite);
		Assert.Equal(new Color(1f, 0f, 0f), popup.ImgBody.color);
		Assert.Equal("+15", popup.TxtBallForce.text);
		Assert.Equal("40", popup.TxtBallLife.text);

		int plays = 0;
		popup.SignalOnPlay += () => plays++;
		// Two clicks raise SignalOnPlay once; the popup stays open until BtnClose.
		popup.BtnPlay.onClick.Invoke();
		popup.BtnPlay.onClick.Invoke();
		Assert.Equal(1, plays);
		Assert.True(popup.IsShowing);
		popup.BtnClose.onClick.Invoke();
		Assert.False(popup.IsShowing);
	}
}
