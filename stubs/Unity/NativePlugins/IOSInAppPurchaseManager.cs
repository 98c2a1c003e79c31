// Stand-in for the iOS native plug-in's StoreKit purchases (ISN_Singleton<IOSInAppPurchaseManager>
// and its results). There is no App Store here: the store's products and prices come from the
// setting file AppStore.json beside the program, and it answers unpaid: a purchase ends Failed
// and a restore fails, unless a test's own call, SetPaid(true), makes it pay. The receipt of a
// paid purchase is checked here, never with a real store.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ISN_Singleton<T> where T : new()
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new T();
			}
			return s_instance;
		}
	}

	public static T instance
	{
		get { return Instance; }
	}

	/// <summary>Stand-in only: a new run of the app starts with a new plug-in instance.</summary>
	public static void Reset()
	{
		s_instance = default(T);
	}
}

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Deferred,
	Failed
}

public class ISN_Result
{
	public string Error;

	public bool IsFailed
	{
		get { return Error != null; }
	}

	public bool IsSucceeded
	{
		get { return Error == null; }
	}
}

public class IOSStoreKitResult : ISN_Result
{
	public InAppPurchaseState State;
	public string ProductIdentifier;
	public string TransactionIdentifier;
}

public class IOSStoreKitRestoreResult : ISN_Result
{
	public int TransactionErrorCode;
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string productIdentifier;
	public string originalJSON;
	public string receipt;
}

public class IOSProductTemplate
{
	public string Id;
	public float Price;
	public string CurrencyCode;
}

public class IOSInAppPurchaseManager
{
	private const int M_STATUS_BAD_RECEIPT = 21002;
	private readonly List<string> m_productIds = new List<string>();
	private bool m_isPaid;
	private IOSStoreKitResult m_lastPurchase;

	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
	public static event Action<ISN_Result> OnStoreKitInitComplete;

	public bool IsStoreLoaded { get; private set; }

	public List<IOSProductTemplate> Products { get; private set; } = new List<IOSProductTemplate>();

	/// <summary>Stand-in only: a test's own call makes the next purchases and restores pay.</summary>
	public void SetPaid(bool isPaid)
	{
		m_isPaid = isPaid;
	}

	public void AddProductId(string productId)
	{
		m_productIds.Add(productId);
	}

	public void LoadStore()
	{
		List<IOSProductTemplate> catalog = JsonConvert.DeserializeObject<List<IOSProductTemplate>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppStore.json")));
		Products = catalog.FindAll(product => m_productIds.Contains(product.Id));
		IsStoreLoaded = true;
		OnStoreKitInitComplete?.Invoke(new ISN_Result());
	}

	public void BuyProduct(string productId)
	{
		IOSStoreKitResult result = new IOSStoreKitResult { ProductIdentifier = productId, State = InAppPurchaseState.Failed };
		if (Products.Find(product => product.Id == productId) == null)
		{
			result.Error = "unknown product " + productId;
		}
		else if (!m_isPaid)
		{
			result.Error = "the payment was not made";
		}
		else
		{
			result.State = InAppPurchaseState.Purchased;
			result.TransactionIdentifier = Guid.NewGuid().ToString("N");
			m_lastPurchase = result;
		}
		Debug.Log("[StoreKit] purchase of " + productId + ": " + (result.Error ?? "paid"));
		OnTransactionComplete?.Invoke(result);
	}

	public void RestorePurchases()
	{
		OnRestoreComplete?.Invoke(new IOSStoreKitRestoreResult { Error = m_isPaid ? null : "no purchase to restore" });
	}

	public void VerifyLastPurchase(string verifyUrl)
	{
		IOSStoreKitVerificationResponse response = new IOSStoreKitVerificationResponse { status = M_STATUS_BAD_RECEIPT };
		if (m_lastPurchase != null)
		{
			JObject receipt = new JObject { ["transaction_id"] = m_lastPurchase.TransactionIdentifier, ["product_id"] = m_lastPurchase.ProductIdentifier };
			response.status = 0;
			response.productIdentifier = m_lastPurchase.ProductIdentifier;
			response.originalJSON = new JObject { ["status"] = 0, ["receipt"] = receipt }.ToString(Formatting.None);
			response.receipt = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(receipt.ToString(Formatting.None)));
		}
		OnVerificationComplete?.Invoke(response);
	}
}
