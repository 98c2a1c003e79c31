/*
 * Exercises the game's server connection against the running test server. It covers login and the
 * saved player key, daily challenge scores, the special group, the sticker collection's buy and
 * claim calls, refused requests, and disconnecting and reconnecting through the state machine.
 * Replies arrive through the connection's signals, so each case subscribes first, makes its calls
 * and then runs until the expected number of replies has come.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

public class ConnectionTests : EngineTest
{
	[Fact]
	public void StartLogsInAndComesBackAsTheSamePlayer()
	{
		Player player = BootAndLogin();
		Assert.StartsWith("Player.", player.Key);
		Assert.Equal(player.Key, PlayerSave.Get().UserKey);
		Assert.Equal("Login", Gem.FSM.CurrState.Name);

		// After a reset the next login reuses the key kept in PlayerSave, so the same player comes
		// back.
		Engine.Reset();
		Assert.Equal(player.Key, BootAndLogin().Key);
	}

	[Fact]
	public void DailyChallengeScoreUnderParGivesTheDoubledPrizeOnce()
	{
		Player player = BootAndLogin();
		List<DailyChallengeResultDTO> results = new List<DailyChallengeResultDTO>();
		Main.instance.Catapult.DailyChallenge.SignalOnDailyChallengeResult += result => results.Add(result);

		// Day 0 is submitted twice. A score of 2 beats the day and doubles the prize, and the
		// second submission gets no prize even though it is better.
		Main.instance.Catapult.DailyChallenge.SubmitDailyChallengeScore(0, 2);
		Main.instance.Catapult.DailyChallenge.SubmitDailyChallengeScore(0, 1);
		RunUntil(() => results.Count == 2);

		Assert.True(results[0].DidBeatAndDoublePrize);
		Assert.Null(results[1].Prize);
		Assert.Equal(200, player.MoneyPrimary);
		Assert.Equal(DailyChallengeStatus.DOUBLED, player.DailyChallenge.GetStatusForDay(0));
		// Day 1 is not open yet after day 0 has been played.
		Assert.False(player.DailyChallenge.CanPlayDay(1));
	}

	[Fact]
	public void SpecialGroupAndScoreAreFetchedIntoThePlayer()
	{
		Player player = BootAndLogin();
		SpecialCollectGroup group = null;
		int score = -2;
		Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroup += g => group = g;
		Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroupScore += s => score = s;

		Main.instance.Catapult.Special.GetSpecialCollectGroup();
		Main.instance.Catapult.Special.GetSpecialCollectGroupScore();
		RunUntil(() => group != null && score != -2);

		Assert.Equal(0, player.SpecialCollectGroupScore);
		// The group's scores come back keyed by GolfUID, and UnsanitisePlayerKeys turns those keys
		// into player keys.
		Assert.True(group.Scores.ContainsKey(player.GolfUID.ToString()));
		group.UnsanitisePlayerKeys();
		Assert.True(group.Scores.ContainsKey(player.Key));
	}

	[Fact]
	public void CollectionCardsAreFetchedBoughtAndClaimedOnce()
	{
		Player player = BootAndLogin();
		GOCCatapultConnection goc = Main.instance.Catapult.GameOfCrowns;
		bool fetched = false;
		List<int[]> bought = new List<int[]>();
		List<KeyValuePair<GOCFamilyType, PrizeWon>> claims = new List<KeyValuePair<GOCFamilyType, PrizeWon>>();
		goc.SignalOnGetPlayerGOCCards += () => fetched = true;
		goc.SignalOnBuyGOCCards += (key, amount, total, points) => bought.Add(new[] { amount, total, points });
		goc.SignalOnClaimGOCPrize += (family, prize) => claims.Add(new KeyValuePair<GOCFamilyType, PrizeWon>(family, prize));

		goc.GetPlayerGOCCards();
		RunUntil(() => fetched);
		// The 30 commons are capped at the slot's 25 and cost 250 of the 9,000 points. With 15
		// rares at 30 and 5 legendaries at 100 the points end at 7,800. The fourth purchase goes
		// into a full slot and is refused with -1 for every value.
		goc.BuyGOCCards("GOCCard.Stark_Common", 30);
		goc.BuyGOCCards("GOCCard.Stark_Rare", 15);
		goc.BuyGOCCards("GOCCard.Stark_Legendary", 5);
		goc.BuyGOCCards("GOCCard.Stark_Common", 1);
		RunUntil(() => bought.Count == 4);
		// The second claim of the same family is refused with family NONE and a null prize. Only
		// the first claim paid the 1,000 gold.
		goc.ClaimGOCFamilyPrize(GOCFamilyType.STARK);
		goc.ClaimGOCFamilyPrize(GOCFamilyType.STARK);
		RunUntil(() => claims.Count == 2);

		Assert.Equal(new[] { 25, 25, 8750 }, bought[0]);
		Assert.Equal(new[] { -1, -1, -1 }, bought[3]);
		Assert.Equal(7800, player.GOCCards.Points);
		Assert.Equal(GOCFamilyType.STARK, claims[0].Key);
		Assert.Equal(1000, player.MoneyPrimary);
		Assert.Equal(GOCFamilyType.NONE, claims[1].Key);
		Assert.Null(claims[1].Value);
		Assert.Equal(7, player.GOCCards.Families.Count);
		Assert.False(player.GOCCards.CanClaimFamilyComplete(GOCFamilyType.STARK));
	}

	[Fact]
	public void RefusedRepliesReachListenersAsNullAndKeepTheScoreUnfetched()
	{
		Player player = BootAndLogin();
		List<DailyChallengeResultDTO> results = new List<DailyChallengeResultDTO>();
		int score = -2;
		Main.instance.Catapult.DailyChallenge.SignalOnDailyChallengeResult += result => results.Add(result);
		Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroupScore += s => score = s;

		// Day 5 is refused and reaches the listener as a null result. With no session token the
		// score request is refused too: the listener gets 0 and the player's score stays -1.
		Main.instance.Catapult.DailyChallenge.SubmitDailyChallengeScore(5, 1);
		Main.instance.Catapult.SessionToken = null;
		Main.instance.Catapult.Special.GetSpecialCollectGroupScore();
		RunUntil(() => results.Count == 1 && score != -2);

		Assert.Null(results[0]);
		Assert.Equal(0, score);
		Assert.Equal(-1, player.SpecialCollectGroupScore);
	}

	[Fact]
	public void DisconnectStateDropsTheConnectionAndLogsInAgain()
	{
		BootAndLogin();
		Gem.FSM.GetState<StateDisconnect>().DisconnectReason = CDisconnectReason.RECONNECTING;
		Main.instance.Player = null;
		// Entering Disconnect with Login as the next state clears the session token at once. Login
		// then signs in and sets a player again.
		Gem.FSM.ChangeState("Disconnect", "Login");
		Assert.Null(Main.instance.Catapult.SessionToken);
		RunUntil(() => Main.instance.Player != null);
	}

	[Fact]
	public void ADroppedConnectionLogsInAgainAndGoesOnToTheStateToReturnTo()
	{
		Player player = BootAndLogin();
		DisconnectedManager.RETURN_TO_STATE = "ChooseStartingPoint";
		List<string> states = new List<string>();
		// The server is back by the time the game logs in again.
		Gem.FSM.SignalOnStateChanged += (prev, curr) => { states.Add(curr.Name); if (curr.Name == "Login") StartServer(); };

		// Stopping the server makes the game drop the connection, and the handler above starts it
		// again on Login. After logging in, the state machine goes on to RETURN_TO_STATE and
		// clears it.
		StopServer();
		RunUntil(() => Gem.FSM.CurrState.Name == "ChooseStartingPoint");

		Assert.Equal(new[] { "Disconnect", "Login", "ChooseStartingPoint" }, states);
		// A new Player object replaces the old one after the new login.
		Assert.NotSame(player, Main.instance.Player);
		Assert.Null(DisconnectedManager.RETURN_TO_STATE);
	}
}
