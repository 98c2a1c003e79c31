using System.Collections.Generic;

/// <summary>
/// The "BuildLevel" state, in the Game scene: loads the current game's level (its course's level at
/// CurrLevelIndex), builds its map (the tie-break zooms on its hole) and the players' balls, then
/// lets the player choose where to start.
/// </summary>
public class StateBuildLevel : StateUIBase<GameUIController>
{
	private readonly LevelLoaderLocal m_loader = new LevelLoaderLocal();

	public StateBuildLevel() : base("BuildLevel", "Game")
	{
		m_loader.SignalOnLevelsLoaded += _onLevelLoaded;
	}

	public override void Begin(object arg)
	{
		Game game = Main.instance.Player.CurrGame;
		m_loader.Load(new List<string> { game.Challenge.Levels[game.CurrLevelIndex] });
	}

	public override void End()
	{
		m_loader.StopLoading();
		base.End();
	}

	private void _onLevelLoaded(List<Level> levels)
	{
		Game game = Main.instance.Player.CurrGame;
		game.CurrLevel = levels[0];
		MapBuilder.Build(game.CurrLevel);
		FSM.GetState<StateZoomTieBreak>().PositionToZoom = MapBuilder.FirstHolePos;
		foreach (GamePlayer player in game.Players)
		{
			if (player.Ball == null)
			{
				player.Ball = new UnityEngine.GameObject("Ball " + player.Key).AddComponent<Ball>();
			}
		}
		FSM.ChangeState("ChooseStartingPoint");
	}
}
