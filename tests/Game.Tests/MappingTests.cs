/*
 * Checks enum mappings and extension helpers: family conversions, prize keys, colours, tags, ball
 * keys, tracking labels, flag bit helpers, palettes, analytics modes and a creation cache.
 */
using ObvoVan;
using Xunit;

public class MappingTests
{
	[Fact]
	public void CollectionFamiliesMapBothWaysToServerFamilies()
	{
		// Every collection family maps to a valid server family and back to itself.
		for (CardsCollectFamilyEnum family = CardsCollectFamilyEnum.FAMILY_1; family <= CardsCollectFamilyEnum.FAMILY_7; family++)
		{
			GOCFamilyType server = family.GetCorrespondantType();
			Assert.True(server.IsValid());
			Assert.Equal(family, server.GetCorrespondantType());
		}
		Assert.Equal(GOCFamilyType.ARRYN, CardsCollectFamilyEnum.FAMILY_7.GetCorrespondantType());
		Assert.Equal(CardsCollectFamilyEnum.NONE, GOCFamilyType.NONE.GetCorrespondantType());
		Assert.Equal(GOCFamilyType.NONE, CardsCollectFamilyEnum.NONE.GetCorrespondantType());
	}

	[Fact]
	public void FamilyPrizeKeyFollowsTheFamilyAndInvalidFamiliesHaveNone()
	{
		// Prize keys are taken from the constant list in family order.
		Assert.Equal(ServerConstants.GAME_OF_CROWNS_FAMILY_PRIZE_KEYS[0], GOCFamilyType.ARRYN.GetPrizeKey());
		Assert.Equal(ServerConstants.GAME_OF_CROWNS_FAMILY_PRIZE_KEYS[6], GOCFamilyType.TARGARYEN.GetPrizeKey());
		Assert.Null(GOCFamilyType.NONE.GetPrizeKey());
		Assert.Null(GOCFamilyType.TOTAL.GetPrizeKey());
	}

	[Fact]
	public void FamilyColourFallsBackToTheFirstFamily()
	{
		Assert.Equal(CardsCollectConst.FAMILY_3_COLOR, CardsCollectFamilyEnum.FAMILY_3.GetColor());
		// NONE has no colour of its own and gets the first family's.
		Assert.Equal(CardsCollectConst.FAMILY_1_COLOR, CardsCollectFamilyEnum.NONE.GetColor());
	}

	[Fact]
	public void SpinThemesGiveTheirPlayerTag()
	{
		Assert.Equal("spin_easter", SpinTags.EASTER.ToTag());
		Assert.Equal("spin_gameOfCrown", SpinTags.GAME_OF_CROWN.ToTag());
		Assert.Null(SpinTags.NONE.ToTag());
	}

	[Fact]
	public void TeamBallKeyDependsOnTeamAndGroup()
	{
		// Group 3 and team NONE give no ball key.
		Assert.Equal("Ball.GolfMasters2019_USA_10", GolfMastersTeamType.USA.GetBallKey(1));
		Assert.Equal("Ball.GolfMasters2019_EU_15", GolfMastersTeamType.EU.GetBallKey(2));
		Assert.Null(GolfMastersTeamType.EU.GetBallKey(3));
		Assert.Null(GolfMastersTeamType.NONE.GetBallKey(0));
	}

	[Fact]
	public void TutorialStepsHaveTrackingLabels()
	{
		Assert.Equal("place_ball_1", TutoState.PLACE_BALL_1.ToTrackingString());
		Assert.Equal("playAIGame", TutoState.PLAY_AI_GAME.ToTrackingString());
		// Values outside the enum give "unknown" and the number.
		Assert.Equal("unknown 99", ((TutoState)99).ToTrackingString());
	}

	[Fact]
	public void FlagExtensionsSetClearAndTestBits()
	{
		// 0101 plus 0010 is 0111, and removing 0010 returns 0101; HasFlag needs every bit of 0011,
		// while HasAnyFlag needs one shared bit, and NONE has no bits to share.
		TeamAdminPermissionFlags flags = ((TeamAdminPermissionFlags)0b0101).AddFlag((TeamAdminPermissionFlags)0b0010);
		Assert.Equal((TeamAdminPermissionFlags)0b0111, flags);
		Assert.Equal((TeamAdminPermissionFlags)0b0101, flags.RemoveFlag((TeamAdminPermissionFlags)0b0010));
		// HasFlag is called as a static method because an instance call would bind to Enum.HasFlag
		// instead of the extension.
		Assert.True(TeamAdminPermissionFlagsExtensions.HasFlag(flags, (TeamAdminPermissionFlags)0b0011));
		Assert.False(TeamAdminPermissionFlagsExtensions.HasFlag((TeamAdminPermissionFlags)0b0001, (TeamAdminPermissionFlags)0b0011));
		Assert.True(((TeamAdminPermissionFlags)0b0001).HasAnyFlag((TeamAdminPermissionFlags)0b0011));
		Assert.False(flags.HasAnyFlag(TeamAdminPermissionFlags.NONE));

		// Contains needs every bit of its argument, so SHOP alone does not contain SHOP and HOME
		// together.
		PackProductPlacementFlags both = PackProductPlacementFlags.SHOP | PackProductPlacementFlags.HOME;
		Assert.True(both.Contains(PackProductPlacementFlags.HOME));
		Assert.False(PackProductPlacementFlags.SHOP.Contains(both));
		Assert.True(((ProductAdvantageFlag)3).Contains((ProductAdvantageFlag)2));
		Assert.False(((ProductAdvantageFlag)1).Contains((ProductAdvantageFlag)2));
	}

	[Fact]
	public void PalettesReuseTheirDefaultColourForDarkAndFinalWin()
	{
		PlayerScoresColoursBase blue = new PlayerScoresColoursBlue();
		PlayerScoresColoursBase green = new PlayerScoresColoursGreen();
		// Each palette reuses its default background for dark and final win.
		Assert.Equal(blue.COLOR_BACKGROUND_DEFAULT, blue.COLOR_BACKGROUND_DARK);
		Assert.Equal(green.COLOR_BACKGROUND_DEFAULT, green.COLOR_BACKGROUND_SCORE_FINAL_WIN);
		Assert.NotEqual(blue.COLOR_BACKGROUND_DEFAULT, green.COLOR_BACKGROUND_DEFAULT);
	}

	[Theory]
	[InlineData(AnalyticsMode.TEST, true, false)]
	[InlineData(AnalyticsMode.STAGING, true, false)]
	[InlineData(AnalyticsMode.RELEASE, false, true)]
	public void AnalyticsModeSelectsTheEndpoints(AnalyticsMode mode, bool test, bool normal)
	{
		AnalyticsConstants catalytics = new CatalyticsConstants(mode, "key");
		AnalyticsConstants omniata = new OmniataConstants(mode, "key");
		// TEST and STAGING use the test API; only RELEASE uses the normal one.
		Assert.Equal(test, catalytics.IsForTestAPI);
		Assert.Equal(normal, catalytics.IsForNormalAPI);
		Assert.Equal(test, omniata.IsForTestAPI);
		Assert.Equal(normal, omniata.IsForNormalAPI);
	}

	[Fact]
	public void ThreadSafeStoreCreatesEachValueOnce()
	{
		int created = 0;
		// The factory counts its calls and returns ten times the count, so a cached "a" still
		// gives 10 and only two values are created.
		Newtonsoft.Json.Utilities.ThreadSafeStore<string, int> store = new Newtonsoft.Json.Utilities.ThreadSafeStore<string, int>(key => ++created * 10);
		Assert.Equal(10, store.Get("a"));
		Assert.Equal(20, store.Get("b"));
		Assert.Equal(10, store.Get("a"));
		Assert.Equal(2, created);
	}
}
