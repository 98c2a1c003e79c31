/// <summary>
/// The kinds of cards (Card.Type); other kinds, such as tickets, count as none of these.
/// </summary>
public static class CardConstants
{
	public const int CARD_TYPE_GOLD = 1;
	public const int CARD_TYPE_GEM = 2;
	public const int CARD_TYPE_ENERGY = 3;
	public const int CARD_TYPE_BALL = 4;
	public const int CARD_TYPE_UPGRADE_GOLD = 5;
	public const int CARD_TYPE_UPGRADE_GEM = 6;
}
