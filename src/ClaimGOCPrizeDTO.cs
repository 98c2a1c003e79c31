/// <summary>
/// Request to claim the prize of a completed family (0 to 6), or of all families (-1).
/// </summary>
public class ClaimGOCPrizeDTO : CDTOBase
{
	public int Family;

	public ClaimGOCPrizeDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.gameofcrowns.dto.ClaimGOCPrizeDTO";
	}
}
