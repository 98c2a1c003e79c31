/// <summary>
/// A prize of the data files: gold (MoneyPrimary), diamonds (MoneySecondary), an amount of an
/// in-game product (a ball or tickets) and a number of cards.
/// </summary>
public class Prize : CEntity
{
	public int MoneyPrimary;
	public int MoneySecondary;
	public string InGameProductKey;
	public int InGameProductAmount;
	public int NumCards;
}
