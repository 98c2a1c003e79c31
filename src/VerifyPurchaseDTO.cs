/// <summary>
/// A store purchase for the server to verify and credit.
/// </summary>
public class VerifyPurchaseDTO : CDTOBase
{
	public int Platform;
	public string ProductID;
	public string TransactionID;
	public string Receipt;
	public int ProductType;
	public int Amount;
	public string Price;
	public string CurrencyCode;
	public string PackPromoID;

	public VerifyPurchaseDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.purchase.dto.VerifyPurchaseDTO";
	}
}
