using UnityEngine;

/// <summary>
/// The "CleanUpGame" state: ends the current game; the players room's BackToHome tells whether the
/// player goes back home or asked for a new game.
/// </summary>
public class StateCleanUpGame : State
{
	public StateCleanUpGame() : base("CleanUpGame")
	{
	}

	public override void Begin(object arg)
	{
		if (Main.instance.Tutorial != null)
		{
			Main.instance.Tutorial.Destroy();
			Main.instance.Tutorial = null;
		}
		Player player = Main.instance.Player;
		if (player != null)
		{
			player.CurrGame = null;
		}
		bool backToHome = FSM.GetState<StatePlayersRoom>().BackToHome;
		Debug.Log("[CleanUpGame] the game is over; " + (backToHome ? "back to home" : "a new game is asked"));
	}
}
