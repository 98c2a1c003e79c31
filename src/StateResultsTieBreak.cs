using System.Collections.Generic;

/// <summary>
/// The "ResultsTieBreak" state: the tie-break is settled, so the players in it (the argument, nearest
/// first) take their places in that order, and the finished game goes to the server.
/// </summary>
public class StateResultsTieBreak : State
{
	public StateResultsTieBreak() : base("ResultsTieBreak")
	{
	}

	public override void Begin(object arg)
	{
		List<GamePlayer> players = arg as List<GamePlayer>;
		for (int i = 0; players != null && i < players.Count; i++)
		{
			players[i].FinalPosition = i;
		}
		FSM.ChangeState("WaitForServerMsg");
	}
}
