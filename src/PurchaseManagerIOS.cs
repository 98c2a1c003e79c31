/*
 * Runs iOS in-app purchases through IOSInAppPurchaseManager. The constructor loads every
 * StoreProduct from LocalDB and registers the product IDs with the native store. It subscribes to
 * the store's static events and loads the store if needed. When StoreKit init succeeds, local
 * prices and currency codes are copied from the store templates and IsInited is set. A purchase
 * goes BuyItem, then _onTransactionComplete, then receipt verification against Apple production,
 * retried once against sandbox. It ends in _onVerificationResponse, which queues a
 * VerifyPurchaseDTO with Catapult. Each branch that ends a purchase or restore hides the
 * preloader, and the failing ones also dispatch a failure signal.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObvoVan;
using ObvoVan.Gem;

public class PurchaseManagerIOS : PurchaseManager
{
    /* CONSTRUCTOR */

	public PurchaseManagerIOS() : base()
	{
        AllProducts = LocalDB.GetByLocation<StoreProduct>("StoreProduct.", null);
        AllProducts.Sort();

        // Every local product ID is registered before LoadStore is called below.
        foreach (StoreProduct product in AllProducts)
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product.ProductID);

        // These static subscriptions are removed in Destroy. The init handler also removes itself
        // when it first runs.
        IOSInAppPurchaseManager.OnTransactionComplete += _onTransactionComplete;
        IOSInAppPurchaseManager.OnRestoreComplete += _onRestoreTransactionComplete;
        IOSInAppPurchaseManager.OnVerificationComplete += _onVerificationResponse;
        IOSInAppPurchaseManager.OnStoreKitInitComplete += _onStoreKitInited;

        if (!ISN_Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded)
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
	}

    /* GETTERS AND SETTERS */

    public override bool HasPurchases
    {
        get {
            // Returns false until StoreKit init succeeded. After that, it is true only when local
            // products exist and the store returned at least one product template.
            if (!IsInited)
                return false;
            return AllProducts != null && AllProducts.Count > 0 && ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products.Count > 0;
        }
    }

    /* PUBLIC METHODS */
	
    public override void Destroy()
    {
        base.Destroy();

        IOSInAppPurchaseManager.OnTransactionComplete -= _onTransactionComplete;
        IOSInAppPurchaseManager.OnRestoreComplete -= _onRestoreTransactionComplete;
        IOSInAppPurchaseManager.OnVerificationComplete -= _onVerificationResponse;
        IOSInAppPurchaseManager.OnStoreKitInitComplete -= _onStoreKitInited;
    }

    public override void BuyItem(string productID)
    {
        if (!ISN_Singleton<IOSInAppPurchaseManager>.instance.IsStoreLoaded)
        {
            _logOrSendMsg("[PurchaseManager] Couldn't buy " + productID + " as the store isn't loaded yet", LogLevel.ERROR);
            return;
        }

        // A pending commercial promotion is attached to Catapult's purchase only when it targets
        // this product. _onVerificationResponse reads it later to set PackPromoID.
        NotifyNewPromotionDTO commercialPromotion = Main.instance.Catapult != null && Main.instance.Catapult.Promotion != null ? Main.instance.Catapult.Promotion.CommercialPromotion : null;
        if (commercialPromotion != null && commercialPromotion.StoreProductID == productID && Main.instance.Catapult != null && Main.instance.Catapult.Purchase != null)
            Main.instance.Catapult.Purchase.CommercialPromotion = commercialPromotion;

        BMUI.ShowPreloader();

        _logOrSendMsg("[PurchaseManageriOS] Player " + Main.instance.Player + " is starting the purchase of " + productID, LogLevel.INFO);

        ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(productID);
    }

    public override void RestorePurchases()
    {
        if (!ISN_Singleton<IOSInAppPurchaseManager>.instance.IsStoreLoaded)
        {
            Debug.LogError("[PurchaseManager] Can't restore previously purchase products as we aren't ready yet");
            return;
        }

        BMUI.ShowPreloader();

        _logOrSendMsg("[PurchaseManageriOS] Player " + Main.instance.Player + " is restoring their purchases", LogLevel.INFO);

        ISN_Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases();
    }

    public override void CheckInventoryPurchases()
    {

    }

    /* PROTECTED AND PRIVATE METHODS */

    protected void _onStoreKitInited(ISN_Result result)
    {
        IOSInAppPurchaseManager.OnStoreKitInitComplete -= _onStoreKitInited;

        if (result.IsFailed)
        {
            _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " Couldn't init the store key: error: " + result.Error, LogLevel.ERROR);
            return;
        }

        foreach (StoreProduct product in AllProducts)
        {
            IOSProductTemplate templ = _getTemplateByID(product.ProductID);
            // Products the store did not return keep their LocalDB price and currency. Price is
            // stored as text, for example 0.99 becomes "0.99".
            if (templ != null)
            {
                product.Price = templ.Price + string.Empty;
                product.CurrencyCode = templ.CurrencyCode;
            }
        }

        IsInited = true;
        _dispatchSignalOnInit();
    }

    protected void _onTransactionComplete(IOSStoreKitResult response)
    {
        if (response.State == InAppPurchaseState.Purchased || response.State == InAppPurchaseState.Restored)
        {
            // Verification restarts against production for each purchase. _onVerificationResponse
            // sets this to true before a sandbox retry.
            m_shouldCheckWithSandbox = false;

            _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " purchased " + _printIOSStoreKitResult(response) + " verifying it with the apple server", LogLevel.INFO);
            // The flow continues in _onVerificationResponse. The preloader stays up and no signal
            // is sent yet.
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.VerifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");
            return;
        } else if (response.State == InAppPurchaseState.Failed)
        {
            _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " failed to purchase " + _printIOSStoreKitResult(response) + ", error: " + response.Error, LogLevel.ERROR);
        } else
        {
            _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " unknown state: " + response.State, LogLevel.ERROR);
        }

        // This is reached for Failed and for any state other than Purchased or Restored.
        _dispatchSignalTransactionFailed();
        BMUI.HidePreloader();
    }

    protected void _onRestoreTransactionComplete(IOSStoreKitRestoreResult response)
    {
        // A null response, or one that is neither failed nor succeeded, falls through to the
        // failure path below.
        if (response != null)
        {
            if (response.IsFailed)
            {
                _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " failed to restore: error: " + response.Error + ", code: " + response.TransactionErrorCode, LogLevel.ERROR);
                _dispatchSignalRestoreTransactionFailed();
                BMUI.HidePreloader();
                return;
            }
            else if (response.IsSucceeded)
            {
                _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " restored purchases", LogLevel.INFO);
                // A successful restore only hides the preloader here and dispatches no signal.
                BMUI.HidePreloader();
                return;
            }
        }

        _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " failed to restore purchase - response returned is null", LogLevel.ERROR);

        _dispatchSignalRestoreTransactionFailed();
        BMUI.HidePreloader();
    }

    protected void _onVerificationResponse(IOSStoreKitVerificationResponse response)
    {
        // A non-zero status means Apple rejected the receipt. On the first rejection the flag is
        // false, so it is set and the receipt is sent to the sandbox URL. A second rejection finds
        // the flag true and ends the purchase as failed.
        if (response.status != 0)
        {
            if (m_shouldCheckWithSandbox)
            {
                _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " couldn't verify " + response.productIdentifier + ", status: " + response.status, LogLevel.ERROR);
                _dispatchSignalTransactionFailed();
                BMUI.HidePreloader();
            } else
            {
                m_shouldCheckWithSandbox = true;
                _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " couldn't verify " + response.productIdentifier + " with Apple production; trying sandbox", LogLevel.INFO);
                ISN_Singleton<IOSInAppPurchaseManager>.Instance.VerifyLastPurchase("https://sandbox.itunes.apple.com/verifyReceipt");
            }

            return;
        }

        // The verified product ID must match a local StoreProduct to know its type, amount and
        // price.
        StoreProduct storeProduct = GetStoreProductByID(response.productIdentifier);
        // This return and the one after a JSON parse failure end the flow as failed.
        if (storeProduct == null)
        {
            _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " After verifying " + response.productIdentifier + " with Apple, we couldn't find the StoreProduct for it", LogLevel.ERROR);
            _dispatchSignalTransactionFailed();
            BMUI.HidePreloader();
            return;
        }

        string transactionID = null;
        if (response != null)
        {
            try
            {
                JObject jObj = JObject.Parse(response.originalJSON);
                // The ID is read from receipt.transaction_id. If either key is missing, the
                // indexer yields null and the chained access or ToString throws, which the catch
                // turns into a failure.
                transactionID = jObj["receipt"]["transaction_id"].ToString();
            }
            catch (Exception ex)
            {
                _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " After verifying " + response.productIdentifier + " with Apply, we couldn't get the transaction ID from the returned JSON: exception: " + ex, LogLevel.ERROR);
                _dispatchSignalTransactionFailed();
                BMUI.HidePreloader();
                return;
            }
        }

        VerifyPurchaseDTO purchaseInfo = new VerifyPurchaseDTO();
        // The platform enum is sent as its integer value.
        purchaseInfo.Platform = (int)Gem.Platform;
        purchaseInfo.ProductID = storeProduct.ProductID;
        purchaseInfo.TransactionID = transactionID;
        purchaseInfo.Receipt = response.receipt;
        purchaseInfo.ProductType = storeProduct.Type;
        purchaseInfo.Amount = storeProduct.Amount;
        purchaseInfo.Price = storeProduct.Price;
        purchaseInfo.CurrencyCode = storeProduct.CurrencyCode;

        // Type 2 products carry the promotion key recorded in BuyItem for this product.
        if (storeProduct.Type == 2 && Main.instance.Catapult.Purchase.CommercialPromotion != null && Main.instance.Catapult.Purchase.CommercialPromotion.StoreProductID == storeProduct.ProductID)
            purchaseInfo.PackPromoID = Main.instance.Catapult.Purchase.CommercialPromotion.Key;

        _logOrSendMsg("[PurchaseManageriOS] " + Main.instance.Player + " has purchased and verified " + response.productIdentifier + " (" + transactionID + ") with Apple, verifying StoreProduct " + storeProduct, LogLevel.INFO);

        // Success is signalled as soon as the purchase is queued with Catapult.
        Main.instance.Catapult.Purchase.AddPurchaseToVerify(purchaseInfo);

        _dispatchSignalTransactionSucceeded();
        BMUI.HidePreloader();
    }

    protected IOSProductTemplate _getTemplateByID(string purchaseID)
    {
        // This is a linear search over the store's templates. It returns null when no template has
        // the ID.
        foreach(IOSProductTemplate templ in ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products)
        {
            if (templ.Id == purchaseID)
                return templ;
        }

        return null;
    }

    private string _printIOSStoreKitResult(IOSStoreKitResult res)
    {
        if (res == null)
            return string.Empty;

        // This builds a one-line summary for logs, and returns an empty string for null.
        return "[IOSStoreKitResult productID: " + res.ProductIdentifier + ", state: " + res.State + ", transactionID: " + res.TransactionIdentifier + "]";
    }
}
