public static class CardRarityExtensions
{
	/// <summary>
	/// The most cards of one rarity a family collects; a family's three add up to the 45 that
	/// complete it.
	/// </summary>
	public static int GetGOCRarityMax(CardRarity rarity)
	{
		switch (rarity)
		{
		case CardRarity.COMMON:
			return 25;
		case CardRarity.RARE:
			return 15;
		case CardRarity.LEGENDARY:
			return 5;
		default:
			return 0;
		}
	}
}
