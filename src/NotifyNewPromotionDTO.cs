/// <summary>
/// The store's running commercial promotion: the store product it discounts, by how much (in
/// percent), from when (UTC milliseconds) and for how long.
/// </summary>
public class NotifyNewPromotionDTO : CDTOBase
{
	public string Key;
	public string StoreProductID;
	public int Discount;
	public long StartCampaignTimeMS;
	public int DurationInHours;

	public NotifyNewPromotionDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.promotion.dto.NotifyNewPromotionDTO";
	}
}
