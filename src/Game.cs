using System.Collections.Generic;

/// <summary>
/// The game being played, held as Player.CurrGame: its kind, players and level.
/// </summary>
public class Game
{
	public string Key;
	public int Type;
	public Course Challenge;
	public Level CurrLevel;
	public int CurrLevelIndex;
	public bool IsSpectating;
	public List<GamePlayer> Players = new List<GamePlayer>();

	public GameType TypeAsGameType
	{
		get { return (GameType)Type; }
	}

	public GamePlayer GetMainGamePlayer()
	{
		return Players.Find(player => player.IsMainPlayer);
	}

	public GamePlayer GetPlayerByKey(string playerKey)
	{
		return Players.Find(player => player.Key == playerKey);
	}

	/// <summary>The players whose ball ended inside the tie-break target, a new list.</summary>
	public List<GamePlayer> GetPlayersInTieBreakTarget()
	{
		return Players.FindAll(player => player.TieBreakDistPC >= 0f && player.TieBreakDistPC <= 1f);
	}
}
