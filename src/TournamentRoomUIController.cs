using System.Collections.Generic;

/// <summary>
/// The tournament room's UI controller: the winner and the finalists.
/// </summary>
public class TournamentRoomUIController : UIControllerBase
{
	public TournamentWinnerDisplayer WinnerDisplayer;
	public List<PlayerTournamentDisplayer> FinalistDisplayers;

	public PlayerTournamentDisplayer getPlayerFinalistDisplayer(string playerKey)
	{
		return FinalistDisplayers.Find(displayer => displayer.PlayerKey == playerKey);
	}
}
