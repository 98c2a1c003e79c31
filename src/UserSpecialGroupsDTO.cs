/// <summary>
/// One player's score in a special event's group; the leaderboard sets the player's overall
/// ranking.
/// </summary>
public class UserSpecialGroupsDTO : UserDTO
{
	public int Score;
	public int OverallRanking;

	public bool IsMainPlayer
	{
		get { return Main.HasInstance && Main.instance.Player != null && Main.instance.Player.GolfUID == GolfUID; }
	}
}
