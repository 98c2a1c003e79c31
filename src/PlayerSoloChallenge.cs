/// <summary>
/// The player's solo challenge: the room played (null when never played), the tries (-1 when never
/// played), the best score (-1 when none) and the room's scores.
/// </summary>
public class PlayerSoloChallenge : CDTOBase
{
	public string ChallengeKey;
	public int NumTries = -1;
	public int BestScore = -1;
	public SoloChallengeScores CurrScores;

	/// <summary>
	/// The room's record (-1 when none) and the share of players at or above the player's best, from
	/// 0 to 1 (0 when not ranked).
	/// </summary>
	public class SoloChallengeScores : CDTOBase
	{
		public int CurrSoloChallengeTopScore = -1;
		public float PositionPC;
	}
}
