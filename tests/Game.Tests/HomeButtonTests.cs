/*
 * Checks which home screen buttons show, and what they show, for a logged-in test player depending
 * on owned balls, tags, the daily challenge and the solo event score, and that the rotating
 * container cycles through the buttons that qualify.
 */
using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class HomeButtonTests : EngineTest
{
	/// <summary>A button as the home screen's RotatedContainer starts it: asked whether it can show first.</summary>
	private static T _button<T>() where T : BtnHomeDisplayer
	{
		T button = new GameObject(typeof(T).Name).AddComponent<T>();
		bool canClick = button.CanClick;
		// One frame lets the button decide its visibility and fill its texts.
		Engine.Run(1);
		return button;
	}

	[Fact]
	public void BallsOfferShowsWhileABallOfItsCategoryIsNotOwned()
	{
		Player player = BootAndLogin();
		BtnHomeBallsOffer offer = _button<BtnHomeBallsOffer>();
		Assert.True(offer.CanClick);
		Assert.True(offer.gameObject.activeSelf);
		Assert.Equal("Balls available", offer.TxtTitle.text);
		Assert.Equal("Ball.Ball_Comet", offer.BallsContainer.SelectedBall.Key);

		// Owning the offered ball hides a freshly made offer.
		player.AllBalls.Keys.Add("Ball.Ball_Comet");
		BtnHomeBallsOffer owned = _button<BtnHomeBallsOffer>();
		Assert.False(owned.gameObject.activeSelf);
	}

	[Fact]
	public void DiamondsOfferAndCardsCollectionShowWithTheirTags()
	{
		Player player = BootAndLogin();
		// Waits for the card collection to load before the card buttons are made.
		RunUntil(() => player.GOCCards != null);
		Assert.Equal(Localise.Get(LocaliseConstants.DIAMONDS_PERCENTAGE_OFFERS), _button<BtnHomeDiamondsOffer>().TxtDiamondsOffers.text);
		Assert.True(_button<BtnHomeSliderCardsCollection>().gameObject.activeSelf);

		// Without tags every tag-gated button stays hidden.
		player.Tags.Names.Clear();
		Assert.False(_button<BtnHomeDiamondsOffer>().gameObject.activeSelf);
		Assert.False(_button<BtnHomeSliderCardsCollection>().gameObject.activeSelf);
		Assert.False(_button<BtnHomeSliderBallActionAvailable>().gameObject.activeSelf);
		Assert.False(_button<BtnHomeSliderUpgradePerformance>().gameObject.activeSelf);
	}

	[Fact]
	public void TargetedPromoShowsForATargetedPlayerWithItsBonusAndTimer()
	{
		Player player = BootAndLogin();
		BtnHomeTargetedPromo promo = _button<BtnHomeTargetedPromo>();
		Assert.Equal("PackProduct.SuperDeal", promo.TargetedPromo.Key);
		Assert.Equal("Super deal", promo.TxtTitle.text);
		Assert.Contains("+50%", promo.TxtPercentage.text);
		Assert.True(promo.SuperDealIllu.activeSelf);
		Assert.True(promo.TimerDisplayer.gameObject.activeSelf);

		// Removing the targeting tag hides the promo.
		player.Tags.Names.Remove("promo_targeted_1");
		Assert.False(_button<BtnHomeTargetedPromo>().gameObject.activeSelf);
	}

	[Fact]
	public void DailyChallengeButtonShowsUntilTheChallengeIsFinished()
	{
		Player player = BootAndLogin();
		BtnHomePlayerChallenge challenge = _button<BtnHomePlayerChallenge>();
		Assert.Equal(Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_PLAY_NOW), challenge.TxtPlayNow.text);
		Assert.True(challenge.CanClick);

		// Seven beaten days finish the challenge, which hides the button.
		player.DailyChallenge.Statuses = new List<int> { 1, 1, 1, 1, 1, 1, 1 };
		Assert.False(_button<BtnHomePlayerChallenge>().gameObject.activeSelf);
	}

	[Fact]
	public void SoloButtonFetchesTheEventScoreOnceAndShowsIt()
	{
		Player player = BootAndLogin();
		string clicked = null;
		// The static signal reports the clicked button's name.
		BtnHomeDisplayer.SignalOnClicked += name => clicked = name;
		BtnHomeSoloDisplayer solo = _button<BtnHomeSoloDisplayer>();
		solo.BtnName = BtnHomeNameConstants.SOLO;
		solo.Button.onClick.Invoke();
		Assert.Equal(BtnHomeNameConstants.SOLO, clicked);

		// The event score is fetched after the first show and starts at 0.
		RunUntil(() => solo.TxtCurrentPointEvent.text != "");
		Assert.Equal("0", solo.TxtCurrentPointEvent.text);
		Assert.Equal(0, player.SpecialCollectGroupScore);
		Assert.True(solo.TimerDisplayer.gameObject.activeSelf);

		// A second button shows the stored score with a thousands separator instead of fetching
		// again, so 1234 reads "1,234".
		player.SpecialCollectGroupScore = 1234;
		BtnHomeSoloDisplayer again = _button<BtnHomeSoloDisplayer>();
		Assert.Equal("1,234", again.TxtCurrentPointEvent.text);
	}

	[Fact]
	public void RotatedContainerCyclesThroughTheEligibleButtons()
	{
		BootAndLogin();
		RotatedContainer container = new GameObject("Rotated").AddComponent<RotatedContainer>();
		BtnHomeDiamondsOffer diamonds = new GameObject("Diamonds").AddComponent<BtnHomeDiamondsOffer>();
		BtnHomeSliderUpgradePerformance never = new GameObject("Never").AddComponent<BtnHomeSliderUpgradePerformance>();
		BtnHomeTargetedPromo promo = new GameObject("Promo").AddComponent<BtnHomeTargetedPromo>();
		container.AllBtns.AddRange(new BtnHomeDisplayer[] { diamonds, never, promo });
		// The promo starts hidden, so the first frames show only the diamonds offer.
		promo.gameObject.SetActive(false);

		Engine.Run(2);
		Assert.True(diamonds.gameObject.activeSelf);
		Assert.False(promo.gameObject.activeSelf);
		// After 24 frames the container swaps to the promo and after 24 more back to diamonds,
		// never showing the upgrade button.
		Engine.Run(24);
		Assert.False(diamonds.gameObject.activeSelf);
		Assert.True(promo.gameObject.activeSelf);
		Engine.Run(24);
		Assert.True(diamonds.gameObject.activeSelf);
		Assert.False(never.gameObject.activeSelf);
	}
}
