using System;

/// <summary>
/// A product of the shop bought with the game's money (PriceMoneyType, a MoneyType code): a ball,
/// cards, gold, a booster or a ticket (Type), giving ProductAmount of ProductKey.
/// </summary>
[Serializable]
public class InGameProduct : CImageEntity
{
	public int PriceMoneyType;
	public int PriceAmount;
	public string ProductKey;
	public int Type;
	public int ProductAmount;

	public enum InGameProductType
	{
		BALL = ProductType.BALL
	}
}
