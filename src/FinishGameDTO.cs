using System.Collections.Generic;

/// <summary>
/// A finished game sent to the server: its key, kind and each player's score and place.
/// </summary>
public class FinishGameDTO : CDTOBase
{
	public const string EVENT = "com.obvovan.masters.server.event.game.FinishGame";

	public string GameKey;
	public int Type;
	public List<PlayerScore> Scores = new List<PlayerScore>();

	public FinishGameDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.game.dto.FinishGameDTO";
	}

	public class PlayerScore
	{
		public string Key;
		public int TotalScore;
		public int FinalPosition;
	}
}
