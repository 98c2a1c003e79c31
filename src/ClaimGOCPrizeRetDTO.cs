/// <summary>
/// Reply to a prize claim: the family (-1 for all) and the prize won.
/// </summary>
public class ClaimGOCPrizeRetDTO : CDTOBase
{
	public int Family;
	public PrizeWon Prize;

	public ClaimGOCPrizeRetDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.gameofcrowns.dto.ClaimGOCPrizeRetDTO";
	}
}
