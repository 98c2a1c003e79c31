/*
 * Tests the shop UI: the buy popup for in-game products, the card reveal popup, the booster tile,
 * the targeted and league pack displayers and the promotion countdown banner. Each test logs in,
 * loads products from LocalDB, and checks the texts and the signals raised by button clicks. The
 * constructor resets the purchase singleton for each test, as in the purchase tests.
 */
using System;
using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class ShopTests : EngineTest
{
	public ShopTests()
	{
		ISN_Singleton<IOSInAppPurchaseManager>.Reset();
	}

	/// <summary>
	/// CardKeyUsed and InGameProduct are set before Show. The signal joins product key and card key
	/// with a space, so a purchase without a card ends in a trailing space.
	/// </summary>
	private static PopupBuyInGameProduct _buyPopup(string productKey, string cardKeyUsed, List<string> signals)
	{
		PopupBuyInGameProduct popup = new GameObject("PopupBuy").AddComponent<PopupBuyInGameProduct>();
		popup.SignalOnBuyInGameProduct += (product, cardKey) => signals.Add(product.Key + " " + cardKey);
		popup.CardKeyUsed = cardKeyUsed;
		popup.InGameProduct = LocalDB.Get<InGameProduct>(productKey);
		popup.Show();
		return popup;
	}

	[Fact]
	public void BuyPopupShowsABallWithItsBonusesAndSignalsItOnceWhenBought()
	{
		BootAndLogin();
		List<string> signals = new List<string>();
		PopupBuyInGameProduct popup = _buyPopup("InGameProduct.Ball_Comet", null, signals);
		// Show runs twice (once in the helper, once here) and one click still gives exactly one
		// signal.
		popup.Show();

		Assert.True(popup.BallSkinDisplayer.activeSelf);
		Assert.Equal("+15", popup.TxtStrength.text);
		Assert.Equal(new Color(1f, 231f / 255f, 99f / 255f), popup.TxtStrength.color);
		Assert.Equal("120", popup.TxtPrice.text);
		// A ball with no card is priced in primary money: 120 with the primary money displayer
		// showing.
		Assert.True(popup.PrimaryMoneyDisplayer.activeSelf);
		popup.BtnBuy.onClick.Invoke();

		Assert.Equal(new[] { "InGameProduct.Ball_Comet " }, signals);
	}

	[Fact]
	public void BuyPopupTitlesCardsAndGoldAndPaysWithACardWhenOneIsGiven()
	{
		BootAndLogin();
		List<string> signals = new List<string>();
		PopupBuyInGameProduct cards = _buyPopup("InGameProduct.Cards_5", null, signals);
		// A cards product gets a "Buy 5 cards" title and the accept label.
		Assert.Equal("Buy 5 cards", cards.TxtTitle.text);
		Assert.True(cards.TxtAccept.gameObject.activeSelf);

		// With a card given, the title counts the gold, the "get it" label replaces the price and
		// both money displayers are hidden. The buy signal carries the card key.
		PopupBuyInGameProduct gold = _buyPopup("InGameProduct.Gold_1000", "Card.Gold_100", signals);
		Assert.Equal("Buy 1000 gold", gold.TxtTitle.text);
		Assert.True(gold.TxtGetIt.gameObject.activeSelf);
		Assert.False(gold.PrimaryMoneyDisplayer.activeSelf);
		Assert.False(gold.SecondaryMoneyDisplayer.activeSelf);
		gold.BtnBuy.onClick.Invoke();
		Assert.Equal(new[] { "InGameProduct.Gold_1000 Card.Gold_100" }, signals);

		// Once closed, calling Show again leaves the popup hidden.
		gold.BtnClose.onClick.Invoke();
		Assert.False(gold.IsShowing);
		gold.Show();
		Assert.False(gold.IsShowing);
	}

	[Fact]
	public void CardsAreRevealedOneByOneThenAllAtOnceEndingOnTheMoneyBar()
	{
		Player player = BootAndLogin();
		player.MoneyPrimary = 1234;
		GameObject go = new GameObject("PopupCards");
		// Kept inactive while the Animator and the RotateShake on the product image are added, so
		// the popup finds them when it activates.
		go.SetActive(false);
		go.AddComponent<Animator>();
		PopupBuyInGameProductWithCards popup = go.AddComponent<PopupBuyInGameProductWithCards>();
		popup.ImageInGameProduct.gameObject.AddComponent<RotateShake>();
		go.SetActive(true);
		MoneyBarDisplayer moneyBar = new GameObject("MoneyBar").AddComponent<MoneyBarDisplayer>();
		popup.MoneyBar = moneyBar;
		popup.InGameProduct = LocalDB.Get<InGameProduct>("InGameProduct.Cards_5");
		popup.Show();

		// Four card keys with Card.Gold_100 twice. The first click on the product reveals the
		// first card; after Engine.Run the remaining cards are shown all at once.
		popup.ShowCardRetrievalAnimation(new List<string> { "Card.Gold_100", "Card.Energy_1", "Card.Gold_100", "Card.Gems_5" });
		popup.BtnInGameProduct.onClick.Invoke();
		Assert.Equal("Card.Gold_100", popup.CardAnimation.TxtCard.text);
		Engine.Run(7);
		popup.BtnShowAllCards.onClick.Invoke();
		RunUntil(() => popup.TxtGoldEarned.text == "+100" && popup.TxtDiamsEarned.text == "+5");

		Assert.Equal(1, popup.GridEnergy.childCount);
		// One card in the energy grid and two in the money grid.
		Assert.Equal(2, popup.GridMoney.childCount);
		popup.BtnRetrieveAllCards.onClick.Invoke();
		// Collecting everything hands over to the money bar, which shows the player's 1234 as
		// "1,234", and the popup closes.
		RunUntil(() => moneyBar.TxtGold.text == "1,234");
		Assert.False(popup.IsShowing);
	}

	[Fact]
	public void BoosterTileShowsItCannotBeAffordedAndSelectsTheProduct()
	{
		BootAndLogin();
		BoostInGameProduct tile = new GameObject("Boost").AddComponent<BoostInGameProduct>();
		string selected = null;
		tile.SignalOnSelectBoost = key => selected = key;

		// The amount is shown in a colour other than white, and clicking still signals the product
		// key.
		tile.Init(LocalDB.Get<InGameProduct>("InGameProduct.Booster_PowerShot"));
		tile.BtnSelect.onClick.Invoke();

		Assert.Equal("300", tile.MoneyBarDisplayer.TxtAmount.text);
		Assert.NotEqual(Color.white, tile.MoneyBarDisplayer.TxtAmount.color);
		Assert.Equal("InGameProduct.Booster_PowerShot", selected);
	}

	[Fact]
	public void TargetedPackShowsItsPriceBonusRewardsAndTimerAndSignalsSelectAndClose()
	{
		BootAndLogin();
		PackTargetedDisplayer pack = new GameObject("Pack").AddComponent<PackTargetedDisplayer>();
		List<string> signals = new List<string>();
		pack.SignalOnSelectPackProductDisplayer += (productID, ballKey) => signals.Add(productID + " " + ballKey);
		pack.SignalOnClose += () => signals.Add("close");

		// The pack is given one ball product; its key, Ball.Ball_Comet, comes back in the select
		// signal next to the store product ID.
		pack.Init(LocalDB.Get<PackProduct>("PackProduct.SuperDeal"), new List<InGameProduct> { LocalDB.Get<InGameProduct>("InGameProduct.Ball_Comet") });

		Assert.Equal("Super deal", pack.TxtTitle.text);
		Assert.Equal("9.99 EUR", pack.TxtProductPrice.text);
		Assert.Contains("+50%", pack.TxtPercentage.text);
		Assert.Equal("5,000", pack.PromoRewardsContainer.GoldAmountDisplayer.TxtAmount.text);
		Assert.Equal("4h", pack.PromoRewardsContainer.RepairSlotProduct.TxtHours.text);
		Assert.Equal("2", pack.PromoRewardsContainer.PackPromoUniqueCardContainer.TxtNumCards.text);
		Assert.True(pack.SuperDealIllu.activeSelf);
		Assert.False(pack.MassiveDealIllu.activeSelf);
		// The remaining time shows as "01d".
		Assert.Equal("01d", pack.TimerDisplayer.TxtTimer.text);
		pack.BtnProduct.onClick.Invoke();
		pack.BtnClose.onClick.Invoke();
		Assert.Equal(new[] { "com.obvovan.golf.promo_super_deal_1 Ball.Ball_Comet", "close" }, signals);
	}

	[Fact]
	public void SmallTargetedPackListsItsRewardsAndBuysThroughTheProductButton()
	{
		BootAndLogin();
		PackTargetedSmallDisplayer pack = new GameObject("Pack").AddComponent<PackTargetedSmallDisplayer>();
		string bought = null;
		pack.SignalOnBuyProduct += productID => bought = productID;

		pack.Init(LocalDB.Get<PackProduct>("PackProduct.SuperDeal"), new List<InGameProduct> { LocalDB.Get<InGameProduct>("InGameProduct.Ball_Comet") });
		pack.BtnProduct.onClick.Invoke();

		// The rewards text lists both the 5,000 gold and the 100.
		Assert.Contains("5,000", pack.TxtRewards.text);
		Assert.Contains("100", pack.TxtRewards.text);
		Assert.Equal("com.obvovan.golf.promo_super_deal_1", bought);
	}

	[Fact]
	public void LeaguePackShowsItsLeaguePriceRewardsAndBallAndSignalsSelectAndClose()
	{
		BootAndLogin();
		PackPromoLeagueDisplayer pack = new GameObject("Pack").AddComponent<PackPromoLeagueDisplayer>();
		List<string> signals = new List<string>();
		pack.SignalOnSelectPackProductDisplayer += (productID, ballKey) => signals.Add(productID + " " + ballKey);
		pack.SignalOnClose += () => signals.Add("close");

		pack.Init(LocalDB.Get<PackProduct>("PackProduct.LeagueLondon"), new List<InGameProduct> { LocalDB.Get<InGameProduct>("InGameProduct.Ball_Classic") });

		Assert.Contains("1.99 EUR", pack.TxtPrice.text);
		// The London league picks the London sprite.
		Assert.Same(pack.SpriteLondon, pack.ImgLeague.sprite);
		Assert.Equal("-30%", pack.ReductionContainer.TxtBonus.text);
		Assert.Equal("2,000", pack.MoneyAmountDisplayer.TxtAmount.text);
		Assert.True(pack.CardsDisplayer.IcnUpgrade.activeSelf);
		Assert.Equal("+5", pack.TxtBallForce.text);
		pack.BtnPrize.onClick.Invoke();
		pack.BtnClose.onClick.Invoke();
		Assert.Equal(new[] { "com.obvovan.golf.gold_1 Ball.Ball_Classic", "close" }, signals);
	}

	[Fact]
	public void PromotionBannerCountsDownAndHidesAtTheEnd()
	{
		BootAndLogin();
		ContainerPromoPack banner = new GameObject("Banner").AddComponent<ContainerPromoPack>();
		bool clicked = false;
		banner.SignalOnClick += () => clicked = true;
		// Milliseconds since the Unix epoch (DateTime ticks are 100 ns, so ticks / 10000 gives
		// ms), starting 24 hours minus 2.5 seconds ago. With a 24-hour campaign about 2.5 seconds
		// remain, shown truncated as "00:00:02".
		long start = DateTime.UtcNow.AddHours(-24).AddSeconds(2.5).Subtract(new DateTime(1970, 1, 1)).Ticks / 10000;
		banner.CommercialPromotion = new NotifyNewPromotionDTO { StoreProductID = "com.obvovan.golf.promo_super_deal_1", Discount = 30, StartCampaignTimeMS = start, DurationInHours = 24 };

		banner.Show();
		Assert.Equal("-30%", banner.TxtReduction.text);
		Assert.Equal("00:00:02", banner.TxtTimeRemaining.text);
		Engine.Run(4);
		Assert.Equal("00:00:01", banner.TxtTimeRemaining.text);
		banner.BtnBuy.onClick.Invoke();
		// After the click the banner keeps counting; once time runs out it deactivates, and the
		// click signal has already fired.
		Engine.Run(12);

		Assert.True(clicked);
		Assert.False(banner.gameObject.activeSelf);
	}
}
