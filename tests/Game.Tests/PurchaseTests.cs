/*
 * Drives PurchaseManager against the in-app purchase singleton, which is reset for each test.
 * _bootStore boots the game and records the three transaction signals in m_signals in the order
 * they fire. Purchases fail while the store is unpaid; SetPaid(true) makes them succeed, and the
 * log then shows the server queueing the purchase for verification.
 */
using System.Collections.Generic;
using Xunit;

public class PurchaseTests : EngineTest
{
	/// <summary>
	/// Store product IDs used as BuyItem arguments and looked up with GetStoreProductByID.
	/// </summary>
	private const string GOLD = "com.obvovan.golf.gold_1";
	private const string PROMO = "com.obvovan.golf.promo_super_deal_1";

	private readonly List<string> m_signals = new List<string>();

	public PurchaseTests()
	{
		// xUnit builds a new instance for every test, so each test starts with a reset purchase
		// singleton.
		ISN_Singleton<IOSInAppPurchaseManager>.Reset();
	}

	private PurchaseManager _bootStore()
	{
		Boot();
		PurchaseManager store = Main.instance.PurchaseManager;
		store.SignalOnTransactionSucceeded += () => m_signals.Add("succeeded");
		store.SignalOnTransactionFailed += () => m_signals.Add("failed");
		store.SignalOnRestoreTransactionFailed += () => m_signals.Add("restore failed");
		return store;
	}

	[Fact]
	public void StoreLoadsAndCopiesItsPricesIntoTheProducts()
	{
		PurchaseManager store = _bootStore();

		Assert.True(store.IsInited);
		Assert.True(store.HasPurchases);
		// Price and currency code come from the store and are copied onto each product; products
		// can carry different currencies.
		Assert.Equal("1.99", store.GetStoreProductByID(GOLD).Price);
		Assert.Equal("EUR", store.GetStoreProductByID(GOLD).CurrencyCode);
		Assert.Equal("USD", store.GetStoreProductByID("com.obvovan.golf.offline_1").CurrencyCode);
		Assert.Equal("StoreProduct.Diamonds_1", store.AllProducts[0].Key);
	}

	[Fact]
	public void PurchaseAnswersUnpaidAndFailsWithThePreloaderHidden()
	{
		PurchaseManager store = _bootStore();

		// An unpaid known product and an unknown product each fail and signal once; the preloader
		// is hidden afterwards.
		store.BuyItem(GOLD);
		store.BuyItem("com.obvovan.golf.unknown");

		Assert.Equal(new[] { "failed", "failed" }, m_signals);
		Assert.False(BMUI.IsPreloaderShowing);
	}

	[Fact]
	public void RestoreFailsWithThePreloaderHidden()
	{
		_bootStore().RestorePurchases();

		Assert.Equal(new[] { "restore failed" }, m_signals);
		Assert.False(BMUI.IsPreloaderShowing);
	}

	[Fact]
	public void PaidPurchaseIsVerifiedAndQueuedWithTheServerWithItsPromotion()
	{
		PurchaseManager store = _bootStore();
		// The promotion comes from the server after login, so the test waits for both before
		// buying the promo product.
		RunUntil(() => Main.instance.Player != null && Main.instance.Catapult.Promotion.CommercialPromotion != null);
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.SetPaid(true);
		string promotion = Main.instance.Catapult.Promotion.CommercialPromotion.Key;

		string log = CaptureLog(() => store.BuyItem(PROMO), "to verify");

		Assert.Equal(new[] { "succeeded" }, m_signals);
		Assert.False(BMUI.IsPreloaderShowing);
		Assert.Contains("the server queued " + PROMO, log);
		// The log must name the promotion key and report one purchase waiting for verification.
		Assert.Contains("promotion " + promotion + "), 1 to verify", log);
	}
}
