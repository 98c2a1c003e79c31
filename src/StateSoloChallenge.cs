using ObvoVan.Gem;

/// <summary>
/// The "SoloChallenge" state: starts a solo-challenge game on the solo course, the player playing
/// the team event's ball of the chosen team (the argument) for the player's rank group, then builds
/// its level.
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
		player.GolfMastersTeam = (GolfMastersTeamType)arg;
		SpecialCollectGroups special = (SpecialCollectGroups)Main.instance.SpecialManager.GetSpecialActive(SpecialType.COLLECT_GROUPS);
		string ballKey = player.GolfMastersTeam.GetBallKey(special.GetGroupIDForRank(player.PlayerRank.RankID));
		player.CurrGame = Game.CreateForMainPlayer("Game.Solo." + player.Key, GameType.SOLO_CHALLENGE, LocalDB.Get<Course>(SOLO_COURSE), player.Key, ballKey);
		FSM.ChangeState("BuildLevel");
	}
}
