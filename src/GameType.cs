/// <summary>
/// The kinds of game; TOURNAMENT plays its players in groups.
/// </summary>
public enum GameType
{
	QUICK_GAME,
	FRIENDS,
	AI,
	TOURNAMENT,
	MASTERS,
	SOLO_CHALLENGE,
	DAILY_CHALLENGE
}
