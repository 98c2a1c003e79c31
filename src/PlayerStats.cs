/// <summary>
/// The player's counts kept by the server.
/// </summary>
public class PlayerStats
{
	// Victories towards the next victory card (Masters and AI games).
	public int NumMastersCardVictories;
}
