using ObvoVan.Gem;

/// <summary>
/// The "SoloChallenge" state: starts a solo-challenge game on the solo course, the player playing
/// the team event's ball of the chosen team for the player's rank group, then builds its level.
/// </summary>
public class StateSoloChallenge : State
{
	private const string SOLO_COURSE = "Course.SoloChallenge";

	public StateSoloChallenge() : base("SoloChallenge")
	{
	}

	public override void Begin(object arg)
	{
		Player player = Main.instance.Player;
		SpecialCollectGroups special = (SpecialCollectGroups)Main.instance.SpecialManager.GetSpecialActive(SpecialType.COLLECT_GROUPS);
		GamePlayer gamePlayer = new GamePlayer { Key = player.Key, IsMainPlayer = true };
		gamePlayer.PlayerBall.BallKey = player.GolfMastersTeam.GetBallKey(special.GetGroupIDForRank(player.PlayerRank.RankID));
		Game game = new Game();
		game.Key = "Game.Solo." + player.Key;
		game.Type = (int)GameType.SOLO_CHALLENGE;
		game.Challenge = LocalDB.Get<Course>(SOLO_COURSE);
		game.Players.Add(gamePlayer);
		player.CurrGame = game;
		FSM.ChangeState("BuildLevel");
	}
}
