/// <summary>
/// Keys shared with the game server.
/// </summary>
public static class ServerConstants
{
	// One prize a family, in GOCFamilyType order (ARRYN to TARGARYEN).
	public static readonly string[] GAME_OF_CROWNS_FAMILY_PRIZE_KEYS =
	{
		"Prize.GOC_ARRYN",
		"Prize.GOC_GREYJOY",
		"Prize.GOC_BARATHEON",
		"Prize.GOC_TYRELL",
		"Prize.GOC_STARK",
		"Prize.GOC_LANNISTER",
		"Prize.GOC_TARGARYEN"
	};
}
