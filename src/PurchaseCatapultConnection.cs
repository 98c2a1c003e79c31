using UnityEngine;

/// <summary>
/// The store purchases sent to the server, held as Main.instance.Catapult.Purchase, with the
/// promotion recorded for the purchase under way.
/// </summary>
public class PurchaseCatapultConnection
{
	public const string EVENT_VERIFY_PURCHASE = "com.obvovan.masters.server.event.purchase.VerifyPurchase";

	public NotifyNewPromotionDTO CommercialPromotion;

	/// <summary>Queues a purchase with the server, which verifies and credits it.</summary>
	public void AddPurchaseToVerify(VerifyPurchaseDTO purchase)
	{
		Gem.Catapult.Publish(EVENT_VERIFY_PURCHASE, purchase, dto =>
		{
			if (dto.Validate())
			{
				Debug.Log("[Purchase] the server queued " + purchase.ProductID + " (" + purchase.TransactionID + ", promotion " + purchase.PackPromoID + "), " + dto.Attachment + " to verify");
			}
		});
	}
}
