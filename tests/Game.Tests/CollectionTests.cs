/*
 * Drives the sticker collection popup end to end. Each case logs a player in, buys whole slots
 * through the collection connection, builds the popup by hand and checks its texts, containers,
 * pages and reward flow. Purchases, claims and reward panels arrive later, so every step that
 * waits on the server or on an animation goes through RunUntil before asserting. The worked
 * numbers follow one price list: a player starts with 9,000 points, and a common, rare or
 * legendary sticker costs 10, 30 or 100.
 */
using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class CollectionTests : EngineTest
{
	/// <summary>
	/// Fixes the slot order in every family: index 0 is common, 1 is rare and 2 is legendary, which
	/// every assertion on AllCards relies on.
	/// </summary>
	private static readonly CardRarity[] RARITIES = { CardRarity.COMMON, CardRarity.RARE, CardRarity.LEGENDARY };

	/// <summary>The popup as its prefab lays it out: help, seven families of three slots, the ball page and nine dots.</summary>
	private static PopupFamilyCollect _openPopup(Player player)
	{
		// The object stays inactive until every page, slot and dot is attached, so code that runs
		// when it activates finds the full layout. The nine pages line up one to one with the nine
		// dots.
		GameObject go = new GameObject("PopupFamilyCollect");
		go.SetActive(false);
		PopupFamilyCollect popup = go.AddComponent<PopupFamilyCollect>();
		popup.AllPages.Add(new GameObject("Help").transform);
		for (int f = 0; f < 7; f++)
		{
			FamilyCollectDisplayer family = new GameObject("Family").AddComponent<FamilyCollectDisplayer>();
			// Values 0 to 6 of the enum, which _displayer later maps to GOCFamilyType through
			// GetCorrespondantType.
			family.FamilyType = (CardsCollectFamilyEnum)f;
			family.LockedContainer.SetActive(false);
			foreach (CardRarity rarity in RARITIES)
			{
				CardsCollectCardDisplayer slot = new GameObject("Slot").AddComponent<CardsCollectCardDisplayer>();
				slot.Rarity = rarity;
				family.AllCards.Add(slot);
			}
			popup.AllFamilies.Add(family);
			popup.AllPages.Add(family.transform);
		}
		popup.AllPages.Add(new GameObject("Ball").transform);
		for (int i = 0; i < 9; i++)
		{
			popup.AllPaginiation.Add(new GameObject("Dot"));
		}
		// The rewards panel starts hidden, so the tests can wait for it to appear as the sign that
		// a claim has come back.
		popup.CardsCollectRewardsDisplayer.gameObject.SetActive(false);
		go.SetActive(true);
		// Init takes the player's fetched collection, which is why callers go through
		// _loginWithCards first.
		popup.Init(player.GOCCards);
		popup.Show();
		return popup;
	}

	/// <summary>
	/// Buys 25 of each given sticker. No slot holds more than 25, and a purchase is capped at what
	/// the slot still lacks, so 25 fills a common (25), rare (15) or legendary (5) slot.
	/// ConnectionTests shows 30 commons coming back as 25.
	/// </summary>
	private static Player _loginWithCards(params string[] cardKeysToComplete)
	{
		Player player = BootAndLogin();
		GOCCatapultConnection goc = Main.instance.Catapult.GameOfCrowns;
		bool fetched = false;
		int bought = 0;
		goc.SignalOnGetPlayerGOCCards += () => fetched = true;
		// Counts replies, not successes, so the wait below ends once every purchase has answered
		// either way.
		goc.SignalOnBuyGOCCards += (key, amount, total, points) => bought++;
		goc.GetPlayerGOCCards();
		RunUntil(() => fetched);
		foreach (string key in cardKeysToComplete)
		{
			goc.BuyGOCCards(key, 25);
		}
		RunUntil(() => bought == cardKeysToComplete.Length);
		return player;
	}

	private static string[] _family(string name)
	{
		return new[] { "GOCCard." + name + "_Common", "GOCCard." + name + "_Rare", "GOCCard." + name + "_Legendary" };
	}

	private static FamilyCollectDisplayer _displayer(PopupFamilyCollect popup, GOCFamilyType family)
	{
		// Gives null when no displayer maps to the family.
		return popup.AllFamilies.Find(displayer => displayer.FamilyType.GetCorrespondantType() == family);
	}

	private static void _pageTo(PopupFamilyCollect popup, UnityEngine.UI.Button arrow)
	{
		arrow.onClick.Invoke();
		// Waits for the snap scroll to settle, then runs one more frame before the dots and arrows
		// are checked.
		RunUntil(() => !popup.ScrollRectSnap.IsScrolling);
		Engine.Frame();
	}

	[Fact]
	public void PopupShowsEachFamilysCountsPrizeAndTheWholeCollectionsCompletion()
	{
		// Stark ends with its common and rare slots full and its legendary slot empty. That is 40
		// of its 45 stickers, shown as 89%, and 40 of the collection's 315 (seven families of 45),
		// shown as 13% on the ball page. The points are 9,000 less 250 for the commons and 450 for
		// the rares, which leaves 8,300.
		Player player = _loginWithCards("GOCCard.Stark_Common", "GOCCard.Stark_Rare");
		PopupFamilyCollect popup = _openPopup(player);

		FamilyCollectDisplayer stark = _displayer(popup, GOCFamilyType.STARK);
		Assert.Equal("25/25", stark.AllCards[0].CardTxtPc.text);
		Assert.Equal("15/15", stark.AllCards[1].CardTxtPc.text);
		Assert.Equal("0/5", stark.AllCards[2].CardTxtPc.text);
		// A full slot hides its buy button.
		Assert.False(stark.AllCards[0].CardButton.gameObject.activeSelf);
		Assert.Equal("Get it for 100 points", stark.AllCards[2].CardTxtBuy.text);
		Assert.Equal("89%", stark.TxtCurrentJauge.text);
		Assert.Equal("1,000", stark.TxtNumGold.text);
		Assert.False(stark.LockedContainer.activeSelf);

		FamilyCollectDisplayer baratheon = _displayer(popup, GOCFamilyType.BARATHEON);
		Assert.True(baratheon.IGPContainer.activeSelf);
		Assert.Equal("X2", baratheon.TxtNumIGP.text);
		Assert.Equal("Card.FreeSoloGame", baratheon.IGPCardDisplayer.Card.Key);
		Assert.False(baratheon.GoldContainer.activeSelf);
		Assert.True(_displayer(popup, GOCFamilyType.GREYJOY).DiamondsContainer.activeSelf);
		Assert.True(_displayer(popup, GOCFamilyType.TYRELL).CardsContainer.activeSelf);

		Assert.Equal("13%", popup.TxtBallCompleteAllPC.text);
		Assert.Equal("Your points: 8,300", popup.TxtHelpCurrentPoints.text);
		Assert.True(popup.HelpDuplicate.activeSelf);
		// No family is complete, so opening claims nothing and the screen stays unblocked.
		Assert.False(BMUI.IsScreenBlocked);
	}

	[Fact]
	public void FirstOpeningStartsOnPageFiveAndArrowsPageWithTheDotsToTheEnds()
	{
		// An inactive dot marks the current page. The first opening lands on page 5, and three
		// right arrows reach the last page, 8, where the right arrow hides.
		Player player = _loginWithCards();
		PopupFamilyCollect popup = _openPopup(player);
		Assert.False(popup.AllPaginiation[5].activeSelf);

		_pageTo(popup, popup.BtnGoRight);
		_pageTo(popup, popup.BtnGoRight);
		_pageTo(popup, popup.BtnGoRight);
		Assert.False(popup.AllPaginiation[8].activeSelf);
		Assert.True(popup.AllPaginiation[5].activeSelf);
		Assert.False(popup.BtnGoRight.gameObject.activeSelf);
		_pageTo(popup, popup.BtnGoLeft);
		Assert.False(popup.AllPaginiation[7].activeSelf);
		Assert.True(popup.BtnGoRight.gameObject.activeSelf);

		// A second opening for the same player starts at page 0 instead, with the left arrow
		// hidden.
		PopupFamilyCollect second = _openPopup(player);
		Assert.False(second.AllPaginiation[0].activeSelf);
		Assert.False(second.BtnGoLeft.gameObject.activeSelf);
	}

	[Fact]
	public void FinishedFamilyIsClaimedOnOpeningAndItsRewardsShownThenItsCards()
	{
		// Completing Tyrell's three slots makes the popup claim its prize as soon as it opens. The
		// screen stays blocked until the claim comes back and the rewards panel appears.
		Player player = _loginWithCards(_family("Tyrell"));
		long gold = player.MoneyPrimary;
		int cards = player.Cards.Keys.Count;
		PopupFamilyCollect popup = _openPopup(player);
		Assert.True(BMUI.IsScreenBlocked);

		CardsCollectRewardsDisplayer rewards = popup.CardsCollectRewardsDisplayer;
		RunUntil(() => rewards.gameObject.activeSelf);
		Assert.False(BMUI.IsScreenBlocked);
		Assert.Equal("500", rewards.TxtNumGold.text);
		Assert.Equal("3", rewards.TxtNumCards.text);
		Assert.Equal("You completed a family!", rewards.TxtCongrats.text);
		// The claim paid 500 gold and three new cards to the player, and it locked the family's
		// page.
		Assert.Equal(gold + 500, player.MoneyPrimary);
		Assert.Equal(cards + 3, player.Cards.Keys.Count);
		Assert.True(_displayer(popup, GOCFamilyType.TYRELL).LockedContainer.activeSelf);

		// The first OK turns the rewards panel to the won cards, the first of them being the first
		// key added after the old card count. The second OK hides the panel and leaves the popup
		// open.
		popup.BtnOk.onClick.Invoke();
		Assert.True(rewards.gameObject.activeSelf);
		Assert.Equal(player.Cards.Keys[cards], rewards.CardGiftManager.CardsShown[0].Key);
		popup.BtnOk.onClick.Invoke();
		Assert.False(rewards.gameObject.activeSelf);
		Assert.False(BMUI.IsScreenBlocked);
		Assert.True(popup.IsShowing);
		popup.BtnClose.onClick.Invoke();
		Assert.False(popup.IsShowing);
	}

	[Fact]
	public void EveryFamilyIsClaimedInTurnThenTheWholeCollectionGivesTheBall()
	{
		List<string> keys = new List<string>();
		// All 21 slots are filled, so the ball page starts at 100%.
		foreach (string name in new[] { "Arryn", "Greyjoy", "Baratheon", "Tyrell", "Stark", "Lannister", "Targaryen" })
		{
			keys.AddRange(_family(name));
		}
		Player player = _loginWithCards(keys.ToArray());
		PopupFamilyCollect popup = _openPopup(player);
		CardsCollectRewardsDisplayer rewards = popup.CardsCollectRewardsDisplayer;
		Assert.Equal("100%", popup.TxtBallCompleteAllPC.text);

		// Claims come one family at a time in the order of Families. The number of OK presses
		// differs from one reward to the next, so OK is pressed until the panel hides.
		for (int family = 0; family < 7; family++)
		{
			RunUntil(() => rewards.gameObject.activeSelf);
			Assert.True(player.GOCCards.Families[family].Claimed);
			Assert.True(rewards.PrizeContainer.activeSelf);
			while (rewards.gameObject.activeSelf)
			{
				popup.BtnOk.onClick.Invoke();
			}
		}
		// After the seventh family, the whole-collection claim shows the ball instead of a prize.
		RunUntil(() => rewards.gameObject.activeSelf);

		Assert.True(player.GOCCards.Claimed);
		Assert.True(rewards.BallContainer.activeSelf);
		Assert.False(rewards.PrizeContainer.activeSelf);
		Assert.Equal("You completed all the families!", rewards.TxtCongrats.text);
		Assert.True(player.AllBalls.HasBall(LocalDB.Get<InGameProduct>("InGameProduct.Ball_GoT").ProductKey));
		popup.BtnOk.onClick.Invoke();
		Assert.False(BMUI.IsScreenBlocked);
		Assert.False(rewards.gameObject.activeSelf);
	}

	[Fact]
	public void StickerIsBoughtWithPointsFromItsSlotAndOffersHideWhenPointsAreShort()
	{
		Player player = _loginWithCards();
		GOCCatapultConnection goc = Main.instance.Catapult.GameOfCrowns;
		PopupFamilyCollect popup = _openPopup(player);
		// The popup only raises SignalOnBuyCards. Here that signal is wired to a one-sticker
		// purchase, and each reply reloads the popup by hand.
		popup.SignalOnBuyCards += card => goc.BuyGOCCards(card.Key, 1);
		goc.SignalOnBuyGOCCards += (key, amount, total, points) => popup.Reload(player.GOCCards, LocalDB.Get<GOCCard>(key));
		CardsCollectCardDisplayer[] slots = _displayer(popup, GOCFamilyType.STARK).AllCards.ToArray();

		slots[1].CardButton.onClick.Invoke();
		// One rare at 30 points turns 9,000 into 8,970, and 1 of Stark's 45 stickers rounds to 2%.
		RunUntil(() => slots[1].CardTxtPc.text == "1/15");
		Assert.Equal("Your points: 8,970", popup.TxtHelpCurrentPoints.text);
		Assert.Equal("2%", _displayer(popup, GOCFamilyType.STARK).TxtCurrentJauge.text);

		// With 20 points only the common (10) stays affordable, so the rare (30) and legendary
		// (100) buttons hide.
		player.GOCCards.Points = 20;
		popup.Reload(player.GOCCards, LocalDB.Get<GOCCard>("GOCCard.Stark_Common"));
		Assert.True(slots[0].CardButton.gameObject.activeSelf);
		Assert.False(slots[1].CardButton.gameObject.activeSelf);
		Assert.False(slots[2].CardButton.gameObject.activeSelf);
	}

	[Fact]
	public void StickersDoubledNoticeOpensWithItsTextAndEitherButtonClosesIt()
	{
		BootAndLogin();
		PopupCardsCollectionStickersDoubled popup = new GameObject("Doubled").AddComponent<PopupCardsCollectionStickersDoubled>();
		popup.Init();
		popup.Show();
		Assert.Equal("Stickers are doubled!", popup.TxtSubTitle.text);
		popup.BtnOk.onClick.Invoke();
		Assert.False(popup.IsShowing);

		// Opened a second time so that the close button is checked as well as OK.
		popup.Init();
		popup.Show();
		popup.BtnClose.onClick.Invoke();
		Assert.False(popup.IsShowing);
	}
}
