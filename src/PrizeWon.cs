/// <summary>
/// A prize as the server awarded it: the prize, and what the player gets of it, Multiplier times.
/// </summary>
public class PrizeWon : CDTOBase
{
	public Prize Prize;
	public int Multiplier = 1;
	public long MoneyPrimary;
	public long MoneySecondary;

	/// <summary>Credits the player with what was won, once the server has awarded it.</summary>
	public void GiveToPlayer(Player player)
	{
		player.MoneyPrimary += MoneyPrimary;
		player.MoneySecondary += MoneySecondary;
	}
}
