/// <summary>
/// Request to buy Amount cards of one kind with collection points.
/// </summary>
public class BuyGOCCardsDTO : CDTOBase
{
	public string CardKey;
	public int Amount;

	public BuyGOCCardsDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.gameofcrowns.dto.BuyGOCCardsDTO";
	}
}
