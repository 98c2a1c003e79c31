/// <summary>
/// Keys shared with the game server.
/// </summary>
public static class ServerConstants
{
	// One prize a family, indexed by GOCFamilyType (ARRYN to TARGARYEN).
	public static readonly string[] GAME_OF_CROWNS_FAMILY_PRIZE_KEYS =
	{
		"Prize.GOC_FAMILY_0",
		"Prize.GOC_FAMILY_1",
		"Prize.GOC_FAMILY_2",
		"Prize.GOC_FAMILY_3",
		"Prize.GOC_FAMILY_4",
		"Prize.GOC_FAMILY_5",
		"Prize.GOC_FAMILY_6"
	};
}
