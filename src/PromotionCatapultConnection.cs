/// <summary>
/// The store's commercial promotion as the server announces it, held as
/// Main.instance.Catapult.Promotion.
/// </summary>
public class PromotionCatapultConnection
{
	public const string EVENT_NOTIFY_NEW_PROMOTION = "com.obvovan.masters.server.event.promotion.NotifyNewPromotion";

	public PromotionCatapultConnection()
	{
		Gem.Catapult.AddCallback(EVENT_NOTIFY_NEW_PROMOTION, _onNotifyNewPromotion, false);
	}

	/// <summary>The running promotion, null when there is none.</summary>
	public NotifyNewPromotionDTO CommercialPromotion { get; private set; }

	/// <summary>Asks the server for the running promotion; it answers with the promotion notice.</summary>
	public void GetCommercialPromotion()
	{
		Gem.Catapult.Publish(EVENT_NOTIFY_NEW_PROMOTION, null, null);
	}

	private void _onNotifyNewPromotion(CEventDTO dto)
	{
		CommercialPromotion = dto.Validate<NotifyNewPromotionDTO>(true, false) ? (NotifyNewPromotionDTO)dto.Attachment : null;
		dto.Attachment = null;
	}
}
