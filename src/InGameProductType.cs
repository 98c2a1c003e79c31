/// <summary>
/// The ticket kinds of in-game products, under both of the names the game uses.
/// </summary>
public enum InGameProductType
{
	FREE_WORLD_CUP = 11,
	FREE_SPIN_TICKET = 12,
	FREE_SOLO = 13,
	FreeWCTournament = FREE_WORLD_CUP,
	FreePremiumSpin = FREE_SPIN_TICKET,
	FreeSoloGame = FREE_SOLO
}
