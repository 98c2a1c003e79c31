/// <summary>
/// Reply to a card purchase: how many were bought, how many the player now has, the points left.
/// </summary>
public class BuyGOCCardsRetDTO : CDTOBase
{
	public string CardKey;
	public int Amount;
	public int NewTotal;
	public int Points;

	public BuyGOCCardsRetDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.gameofcrowns.dto.BuyGOCCardsRetDTO";
	}
}
