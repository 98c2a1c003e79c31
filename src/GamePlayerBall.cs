/// <summary>
/// The ball a player plays with, and its colours.
/// </summary>
public class GamePlayerBall
{
	public string BallKey;
	public PlayerScoresColoursBase Colour = new PlayerScoresColoursBlue();
}
