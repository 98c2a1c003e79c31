/// <summary>
/// One player of the game being played: scores, place, and the ball on the course.
/// </summary>
public class GamePlayer
{
	public string Key;
	public long GolfUID;
	public string FacebookID;
	public bool IsMainPlayer;
	public bool PlayerHasLeft;
	public bool PlayerHadEnoughEnergy = true;
	public PlayerRank PlayerRank;
	public int CurrLevel;
	public int TotalScore;
	// The solo-challenge score, in thousandths (see ToClientFloat).
	public int TotalScoreIForSolo;
	// 0 is the winner.
	public int FinalPosition;
	// Distance to the tie-break target's centre, as a share of its radius: up to 1 is inside.
	public float TieBreakDistPC = -1f;
	public int GroupIndex;
	public Ball Ball;
	public PlayerScoresColoursBase Color = new PlayerScoresColoursBlue();
	public GamePlayerBall PlayerBall = new GamePlayerBall();
}
