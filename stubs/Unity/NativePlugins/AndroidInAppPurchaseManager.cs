// Stand-in for the Android native plug-in's billing (AndroidInAppPurchaseManager): no Google Play
// here; its inventory gives a product's store details from the setting file AppStore.json beside
// the program. It never takes a payment.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public class GoogleProductTemplate
{
	public string SKU;
	public float Price;
	public string PriceCurrencyCode;
}

public class AndroidInventory
{
	private readonly List<IOSProductTemplate> m_catalog = JsonConvert.DeserializeObject<List<IOSProductTemplate>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppStore.json")));

	/// <summary>The product's store details, or null for a product the store does not sell.</summary>
	public GoogleProductTemplate GetProductDetails(string productId)
	{
		IOSProductTemplate product = m_catalog.Find(p => p.Id == productId);
		return product != null ? new GoogleProductTemplate { SKU = product.Id, Price = product.Price, PriceCurrencyCode = product.CurrencyCode } : null;
	}
}

public class AndroidInAppPurchaseManager
{
	private static AndroidInAppPurchaseManager s_instance;

	public static AndroidInAppPurchaseManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new AndroidInAppPurchaseManager();
			}
			return s_instance;
		}
	}

	public AndroidInventory Inventory { get; } = new AndroidInventory();
}
