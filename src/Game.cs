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

	/// <summary>A game of the main player alone on a course, playing the given ball (null: none chosen).</summary>
	public static Game CreateForMainPlayer(string key, GameType type, Course course, string playerKey, string ballKey)
	{
		Game game = new Game { Key = key, Type = (int)type, Challenge = course };
		GamePlayer player = new GamePlayer { Key = playerKey, IsMainPlayer = true };
		player.PlayerBall.BallKey = ballKey;
		game.Players.Add(player);
		return game;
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
