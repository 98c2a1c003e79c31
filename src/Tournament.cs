/// <summary>
/// A tournament of the data files: the gold jackpot it pays and the cards it gives to win.
/// </summary>
public class Tournament : CEntity
{
	public long JackpotPrimary;
	public int NumCardsToWin;
}
