/// <summary>
/// The local player, as the server sends it on login, with what the game adds up while playing.
/// </summary>
public class Player : UserDTO
{
	public string SessionToken;
	public long MoneyPrimary;
	public long MoneySecondary;
	public PlayerTags Tags = new PlayerTags();
	public PlayerDailyChallenge DailyChallenge;
	public PlayerGOCCards GOCCards;
	// -1 until the score is fetched from the server.
	public int SpecialCollectGroupScore = -1;
	public GolfMastersTeamType GolfMastersTeam;
	public string Country;
	public Game CurrGame;
	public int CurrXP;
	public PlayerStats Stats = new PlayerStats();
	public PlayerChat Chat = new PlayerChat();
	public PlayerFriends Friends = new PlayerFriends();
	public PlayerCards Cards = new PlayerCards();
	public PlayerAllBalls AllBalls = new PlayerAllBalls();
	// False mutes the chat messages of the other players.
	public bool ChatSetting = true;

	public Player()
	{
		ServerClassName = "com.obvovan.masters.server.model.user.Player";
	}

	/// <summary>The gold a tournament pays its winner.</summary>
	public long GetChallengeJackpotPrimary(Tournament tournament)
	{
		return tournament.JackpotPrimary;
	}

	public int GetChallengeNumCardsToWin(Tournament tournament)
	{
		return tournament.NumCardsToWin;
	}

	/// <summary>Whether the player has amount of the money (a MoneyType code).</summary>
	public bool CanAfford(int moneyType, int amount)
	{
		return (moneyType == (int)MoneyType.PRIMARY ? MoneyPrimary : MoneySecondary) >= amount;
	}

	public override void Destroy()
	{
		base.Destroy();
		if (DailyChallenge != null)
		{
			DailyChallenge.Destroy();
			DailyChallenge = null;
		}
		if (GOCCards != null)
		{
			GOCCards.Destroy();
			GOCCards = null;
		}
	}

	/// <summary>The kinds of what the player wins, with the same codes as InGameProduct.Type.</summary>
	public enum PlayerIWGPType
	{
		BALL = ProductType.BALL
	}
}
