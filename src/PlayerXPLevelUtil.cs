public static class PlayerXPLevelUtil
{
	public const int XP_PER_LEVEL = 100;

	/// <summary>The level reached with that XP (from 1), and how far into it, from 0 to 1.</summary>
	public static int GetLevel(int xp, out float percentInLevel)
	{
		percentInLevel = (xp % XP_PER_LEVEL) / (float)XP_PER_LEVEL;
		return xp / XP_PER_LEVEL + 1;
	}
}
