/*
 * Begin builds a FinishGameDTO from the current game's players and publishes it with _onGameResult
 * as the callback. The callback credits the result to the player and hands the room its parameters
 * through the PlayersRoom state. It goes to Error with a message when there is no game or when the
 * reply fails validation.
 */
using UnityEngine;

/// <summary>
/// The "WaitForServerMsg" state: sends the finished game to the server and waits for what the
/// player won, which it credits, then opens the players room on the finished game.
/// </summary>
public class StateWaitForServerMsg : State
{
	public StateWaitForServerMsg() : base("WaitForServerMsg")
	{
	}

	public override void Begin(object arg)
	{
		Player player = Main.instance.Player;
		Game game = player != null ? player.CurrGame : null;
		if (game == null)
		{
			FSM.ChangeState("Error", "[StateWaitForServerMsg] there is no game to finish");
			return;
		}
		FinishGameDTO dto = new FinishGameDTO();
		dto.GameKey = game.Key;
		dto.Type = game.Type;
		foreach (GamePlayer gamePlayer in game.Players)
		{
			dto.Scores.Add(new FinishGameDTO.PlayerScore { Key = gamePlayer.Key, TotalScore = gamePlayer.TotalScore, FinalPosition = gamePlayer.FinalPosition });
		}
		Catapult.Publish(FinishGameDTO.EVENT, dto, _onGameResult);
	}

	private void _onGameResult(CEventDTO dto)
	{
		// A reply that comes after the machine has left this state is dropped and credits nothing.
		if (FSM.CurrState != this)
		{
			return;
		}
		if (!dto.Validate<GameResultDTO>(true, true))
		{
			FSM.ChangeState("Error", "[StateWaitForServerMsg] the server refused the finished game");
			return;
		}
		GameResultDTO result = (GameResultDTO)dto.Attachment;
		Player player = Main.instance.Player;
		// Money and XP are added to the player's amounts, while the rank and the masters card
		// victories take the server's totals.
		player.MoneyPrimary += result.MoneyPrimaryWon;
		player.CurrXP += result.XPWon;
		player.PlayerRank = result.PlayerRank;
		player.Stats.NumMastersCardVictories = result.NumMastersCardVictories;
		player.Cards.Keys.AddRange(result.CardsWonKeys);
		Debug.Log("[WaitForServerMsg] won " + result.XPWon + " XP and " + result.MoneyPrimaryWon + " gold");

		PlayersRoomParams roomParams = new PlayersRoomParams();
		roomParams.PlayersRoomState = PlayersRoomState.END_GAME_ROOM;
		roomParams.Game = player.CurrGame;
		roomParams.XPWon = result.XPWon;
		roomParams.MoneyPrimaryWon = result.MoneyPrimaryWon;
		roomParams.CardsWonKeys = result.CardsWonKeys;
		// Set on the state object before the change rather than passed as its arg. If the reply
		// comes during this state's own Begin, the FSM queues the change and runs it after Begin.
		FSM.GetState<StatePlayersRoom>().PlayersRoomParams = roomParams;
		FSM.ChangeState("PlayersRoom");
	}
}
