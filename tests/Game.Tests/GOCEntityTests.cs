/*
 * Checks card counting, family completion and buying for the player's card collection using cards
 * from the local data files.
 */
using System.Collections.Generic;
using ObvoVan.Gem;
using Xunit;

public class GOCEntityTests : EngineTest
{
	[Fact]
	public void CardsAddUpToTheRarityMaxAndFinishAFamilyAt45()
	{
		Boot();
		PlayerGOCCards cards = new PlayerGOCCards();
		cards.EnsureFamilies();
		Assert.Equal(7, cards.Families.Count);

		// Thirty commons add only 25, the common cap, and the return is the number actually added.
		Assert.Equal(25, cards.AddCards(LocalDB.Get<GOCCard>("GOCCard.Stark_Common"), 30));
		// One card per known key is added and the unknown key is skipped.
		Assert.Equal(1, cards.AddCards(new List<string> { "GOCCard.Stark_Rare", "GOCCard.Nobody" }));
		// Setting 99 rares stores the rare cap of 15.
		cards.SetCardsNum(LocalDB.Get<GOCCard>("GOCCard.Stark_Rare"), 99);
		// With legendaries capped at 5, 25 + 15 + 5 = 45 finishes the family, whose completion can
		// then be claimed once.
		cards.AddCards(new Dictionary<string, int> { { "GOCCard.Stark_Legendary", 5 } });

		PlayerGOCFamily stark = cards.GetPlayerGOCFamily(GOCFamilyType.STARK);
		Assert.Equal(15, stark.NumRare);
		Assert.True(stark.IsFinished);
		Assert.True(cards.CanClaimFamilyComplete(GOCFamilyType.STARK));
		cards.ClaimFamilyComplete(GOCFamilyType.STARK);
		Assert.False(cards.CanClaimFamilyComplete(GOCFamilyType.STARK));
		Assert.False(cards.CanClaimAllFamiliesComplete());
	}

	[Fact]
	public void NoFamilyIsFoundForNone()
	{
		PlayerGOCCards cards = new PlayerGOCCards();
		cards.EnsureFamilies();
		Assert.Null(cards.GetPlayerGOCFamily(GOCFamilyType.NONE));
		Assert.Null(cards.GetPlayerGOCFamily(GOCFamilyType.TOTAL));
	}

	[Fact]
	public void BuyingIsPricedAndAffordedOnTheCappedCount()
	{
		Boot();
		GOCCard legendary = LocalDB.Get<GOCCard>("GOCCard.Arryn_Legendary");
		PlayerGOCCards cards = new PlayerGOCCards { Points = 500 };
		// Eight legendaries are priced as the capped 5, so they cost the same 500 that affords
		// them, and 499 falls short.
		Assert.Equal(500, cards.GetCostForCards(legendary, 8));
		Assert.True(cards.CanAfford(legendary, 8));
		cards.Points = 499;
		Assert.False(cards.CanAfford(legendary, 5));
	}
}
