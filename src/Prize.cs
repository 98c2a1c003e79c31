/// <summary>
/// A prize of the data files: gold (MoneyPrimary), diamonds (MoneySecondary), an amount of an
/// in-game product (a ball or tickets) and a number of cards; BallType is -1 unless it is a ball,
/// CardsType 0 unless it gives cards.
/// </summary>
public class Prize : CEntity
{
	public int MoneyPrimary;
	public int MoneySecondary;
	public string InGameProductKey;
	public int InGameProductAmount;
	public int NumCards;
	public int BallType = -1;
	public int CardsType;
}
