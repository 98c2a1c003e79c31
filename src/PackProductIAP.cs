using System;
using ObvoVan.Gem;

/// <summary>
/// The store product of a pack, and what it gives.
/// </summary>
[Serializable]
public class PackProductIAP : StoreProduct
{
	public string TitleKey;
	public string BonusStr;
	public int BallCategoryType = -1;
	public long PrimaryMoney;
	public long SecondaryMoney;
	public int NumCardsGiven;
	public bool OnlyUpgradeCards;
	public int NumRepairSlots;
	public int RepairSlotHours;
	public int NumFreeWorldCups;
	public int NumFreeSpinTickets;
	public int NumFreeSoloGames;

	public bool IncludesMoney
	{
		get { return PrimaryMoney > 0 || SecondaryMoney > 0; }
	}

	public bool IncludesCards
	{
		get { return NumCardsGiven > 0; }
	}

	/// <summary>The store's price, null until the store has given it.</summary>
	public string LocalisedPriceStr
	{
		get
		{
			PurchaseManager store = Main.HasInstance ? Main.instance.PurchaseManager : null;
			StoreProduct product = store != null && store.IsInited ? store.GetStoreProductByID(ProductID) : null;
			return product != null ? product.Price + " " + product.CurrencyCode : null;
		}
	}

	public string GetLocalisedTitle()
	{
		return Localise.Get(TitleKey);
	}
}
