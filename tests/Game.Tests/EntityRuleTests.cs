/*
 * Checks the daily challenge, special collect group and prize rules by building the models
 * directly and asserting on what they report; only the group score test runs without Boot.
 */
using System;
using System.Collections.Generic;
using ObvoVan;
using Xunit;

public class EntityRuleTests : EngineTest
{
	[Fact]
	public void OnlyTheLastDayOrTheNextOnceUnlockedCanBePlayed()
	{
		Boot();
		long past = DateTime.UtcNow.AddHours(-1).GetUTCTimestampMS();
		long future = DateTime.UtcNow.AddHours(1).GetUTCTimestampMS();
		// Two days are recorded and the next unlock is an hour away, so only day 1, the last
		// recorded, can be played; moving NextDayTS into the past unlocks day 2 and moves the
		// current index to it, while a day past the list such as 5 reports NOT_BEATEN.
		PlayerDailyChallenge challenge = new PlayerDailyChallenge { NextDayTS = future, Statuses = new List<int> { 2, 1 } };

		Assert.True(challenge.CanPlayDay(1));
		Assert.False(challenge.CanPlayDay(2));
		Assert.False(challenge.CanPlayDay(0));
		Assert.Equal(1, challenge.CurrDayIndex);
		challenge.NextDayTS = past;
		Assert.False(challenge.CanPlayDay(1));
		Assert.True(challenge.CanPlayDay(2));
		Assert.Equal(2, challenge.CurrDayIndex);
		Assert.True(challenge.HasNextDay);
		Assert.Equal(DailyChallengeStatus.NOT_BEATEN, challenge.GetStatusForDay(5));
	}

	[Fact]
	public void ResultsPadMissingDaysAndNeverMoveTheNextDayBack()
	{
		Boot();
		PlayerDailyChallenge challenge = new PlayerDailyChallenge { NextDayTS = 5000, Statuses = new List<int> { 1 } };
		// Day 3 pads days 1 and 2 with 0 before storing status 2, and the older NextDayTS of 4000
		// loses to the stored 5000.
		challenge.UpdateFrom(new DailyChallengeResultDTO { Day = 3, Status = 2, NextDayTS = 4000 });

		Assert.Equal(new List<int> { 1, 0, 0, 2 }, challenge.Statuses);
		Assert.Equal(5000, challenge.NextDayTS);
		Assert.False(challenge.IsFinished);
		// Day 6 fills the seventh entry, which makes the challenge finished.
		challenge.UpdateFrom(new DailyChallengeResultDTO { Day = 6, Status = 1, NextDayTS = 6000 });
		Assert.True(challenge.IsFinished);
	}

	[Fact]
	public void GroupScoreIsFoundWithOrWithoutThePlayerPrefix()
	{
		SpecialCollectGroup group = new SpecialCollectGroup();
		// Lookups with the prefix find bare and prefixed keys alike, and an unknown player scores
		// 0; unsanitising adds the prefix only where it is missing and keeps the order.
		group.Scores["42"] = new UserSpecialGroupsDTO { Score = 7 };
		group.Scores["Player.43"] = new UserSpecialGroupsDTO { Score = 9 };

		Assert.Equal(7, group.GetPlayerScore("Player.42"));
		Assert.Equal(9, group.GetPlayerScore("Player.43"));
		Assert.Equal(0, group.GetPlayerScore("Player.44"));
		group.UnsanitisePlayerKeys();
		Assert.Equal(new[] { "Player.42", "Player.43" }, group.Scores.Keys);
	}

	[Fact]
	public void GroupPrizesAreThoseWhoseKeyHoldsTheGroupStub()
	{
		Boot();
		SpecialCollectGroups special = new SpecialCollectGroups();
		special.Prizes = new List<string> { "Prize.GOC_FAMILY_0", "Prize.DailyChallenge_Day0", "Prize.GOC_FAMILY_1", "Prize.GOC_FAMILY_9" };
		special.PrizeStubPerGroupID = new List<string> { "GOC_FAMILY", "DailyChallenge" };
		// Rank 0 maps to group 1, the DailyChallenge stub, which picks its one prize; an unknown
		// group gives no prizes and an out-of-range rank such as 9 falls back to group 0.
		special.GroupIDsPerRank = new List<int> { 1, 0 };

		Assert.Equal(2, special.GetPrizesForGroup(special.GetGroupIDForRank(1)).Count);
		Assert.Equal("Prize.DailyChallenge_Day0", special.GetPrizesForGroup(special.GetGroupIDForRank(0))[0].Key);
		Assert.Empty(special.GetPrizesForGroup(5));
		Assert.Equal(0, special.GetGroupIDForRank(9));
	}
}
