using System.Collections.Generic;

/// <summary>
/// A prize as the server awarded it: the prize, and what the player gets of it, Multiplier times:
/// money, the cards drawn (key and count), a ball and an in-game product.
/// </summary>
public class PrizeWon : CDTOBase
{
	public Prize Prize;
	public int Multiplier = 1;
	public long MoneyPrimary;
	public long MoneySecondary;
	public Dictionary<string, int> CardKeysMap;
	public string BallKey;
	public string InGameProductKey;

	/// <summary>Credits the player with what was won, once the server has awarded it.</summary>
	public void GiveToPlayer(Player player)
	{
		player.MoneyPrimary += MoneyPrimary;
		player.MoneySecondary += MoneySecondary;
		if (CardKeysMap != null)
		{
			foreach (KeyValuePair<string, int> cards in CardKeysMap)
			{
				for (int i = 0; i < cards.Value; i++)
				{
					player.Cards.Keys.Add(cards.Key);
				}
			}
		}
		if (BallKey != null && !player.AllBalls.HasBall(BallKey))
		{
			player.AllBalls.Keys.Add(BallKey);
		}
	}
}
