public static class GameTypeExtension
{
	private const int M_PLAYERS_PER_TOURNAMENT_GROUP = 4;

	public static bool IsFriends(this GameType type)
	{
		return type == GameType.FRIENDS;
	}

	public static bool IsAI(this GameType type)
	{
		return type == GameType.AI;
	}

	public static bool IsMasters(this GameType type)
	{
		return type == GameType.MASTERS;
	}

	public static bool IsSoloChallenge(this GameType type)
	{
		return type == GameType.SOLO_CHALLENGE;
	}

	public static bool IsGroupGame(this GameType type)
	{
		return type == GameType.TOURNAMENT;
	}

	/// <summary>Players in each group of a group game; a game without groups is one group of one.</summary>
	public static int NumPlayersPerGroup(this GameType type)
	{
		return type.IsGroupGame() ? M_PLAYERS_PER_TOURNAMENT_GROUP : 1;
	}
}
