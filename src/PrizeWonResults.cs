/// <summary>
/// A special event's result as the server gives it: the player's final position and the prize won.
/// </summary>
public class PrizeWonResults : CDTOBase
{
	public int FinalPos;
	public PrizeWon PrizeWon;
}
