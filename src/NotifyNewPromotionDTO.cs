/// <summary>
/// The store's running commercial promotion: the store product it discounts.
/// </summary>
public class NotifyNewPromotionDTO : CDTOBase
{
	public string Key;
	public string StoreProductID;

	public NotifyNewPromotionDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.promotion.dto.NotifyNewPromotionDTO";
	}
}
