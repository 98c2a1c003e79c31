/// <summary>
/// Card rarities, from the most to the least common.
/// </summary>
public enum CardRarity
{
	COMMON,
	RARE,
	LEGENDARY
}
