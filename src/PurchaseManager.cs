/*
 * Subclasses, such as the PurchaseManagerIOS that Main makes on iPhone, implement buying,
 * restoring and inventory checks. They raise the signals through the protected _dispatch methods,
 * because a C# event can be invoked only inside the class that declares it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the platform purchase managers, held as Main.instance.PurchaseManager: the store
/// products, buying and restoring, and the signals that tell how a purchase ended.
/// </summary>
public abstract class PurchaseManager
{
	protected bool m_shouldCheckWithSandbox;

	public event SignalOnPurchaseHandler SignalOnInit;
	public event SignalOnPurchaseHandler SignalOnTransactionSucceeded;
	public event SignalOnPurchaseHandler SignalOnTransactionFailed;
	public event SignalOnPurchaseHandler SignalOnRestoreTransactionFailed;

	public List<StoreProduct> AllProducts { get; set; }

	public bool IsInited { get; set; }

	public abstract bool HasPurchases { get; }

	public abstract void BuyItem(string productID);

	public abstract void RestorePurchases();

	public abstract void CheckInventoryPurchases();

	/// <summary>
	/// Drops every subscriber. An override that skips this base call leaves them attached.
	/// </summary>
	public virtual void Destroy()
	{
		SignalOnInit = null;
		SignalOnTransactionSucceeded = null;
		SignalOnTransactionFailed = null;
		SignalOnRestoreTransactionFailed = null;
	}

	public StoreProduct GetStoreProductByID(string productID)
	{
		// Requires AllProducts to be set; gives null when no product has that ID.
		return AllProducts.Find(product => product.ProductID == productID);
	}

	/// <summary>
	/// Only writes to the Unity log: ERROR as an error, and every other level as a plain message.
	/// </summary>
	protected void _logOrSendMsg(string message, LogLevel level)
	{
		if (level == LogLevel.ERROR)
		{
			Debug.LogError(message);
		}
		else
		{
			Debug.Log(message);
		}
	}

	protected void _dispatchSignalOnInit()
	{
		if (SignalOnInit != null)
		{
			SignalOnInit();
		}
	}

	protected void _dispatchSignalTransactionSucceeded()
	{
		if (SignalOnTransactionSucceeded != null)
		{
			SignalOnTransactionSucceeded();
		}
	}

	protected void _dispatchSignalTransactionFailed()
	{
		if (SignalOnTransactionFailed != null)
		{
			SignalOnTransactionFailed();
		}
	}

	protected void _dispatchSignalRestoreTransactionFailed()
	{
		if (SignalOnRestoreTransactionFailed != null)
		{
			SignalOnRestoreTransactionFailed();
		}
	}

	public delegate void SignalOnPurchaseHandler();
}
