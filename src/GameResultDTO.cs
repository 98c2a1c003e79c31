using System.Collections.Generic;

/// <summary>
/// What the local player won in a finished game, as the server reckons it, with the player's new
/// rank and victory count.
/// </summary>
public class GameResultDTO : CDTOBase
{
	public int XPWon;
	public int MoneyPrimaryWon;
	public List<string> CardsWonKeys = new List<string>();
	public PlayerRank PlayerRank;
	public int NumMastersCardVictories;

	public GameResultDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.game.dto.GameResultDTO";
	}
}
