/*
 * Exercises the players room shown after a match, plus a few helpers used around it. _finishMatch
 * logs the main player in through BootAndLogin and logs a second account straight into the local
 * server through _post. It then builds a PlayersRoomUIController with three rows of displayers,
 * attaches a finished three-player game to the player and drives the state machine from
 * WaitForServerMsg into PlayersRoom. Tests then read UI text, fire button handlers or post as the
 * second account, and use RunUntil to pump frames until asynchronous results arrive. The
 * chat-filter, error, tournament-animation and rank-rule tests need no room.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class PlayersRoomTests : EngineTest
{
	/// <summary>
	/// Set by _finishMatch; tests call that helper before reading it.
	/// </summary>
	private PlayersRoomUIController m_ui;
	private Player m_player;
	/// <summary>
	/// Holds only the "attachment" part of the second account's login reply; tests read its Key and
	/// SessionToken from it.
	/// </summary>
	private JObject m_other;

	/// <summary>Another player, logged in on its own, who talks to the server directly.</summary>
	private static JObject _post(string eventName, string session, JObject attachment)
	{
		// A fresh client for each call, disposed on return; both .Result calls block, so the
		// server's reply is in hand before the test continues.
		using (HttpClient http = new HttpClient())
		{
			JObject request = new JObject { ["event"] = eventName, ["session"] = session, ["attachment"] = attachment };
			// The body is a JSON object with event, session and attachment, and the whole reply is
			// parsed. Callers pick out "attachment" or "notifications" themselves.
			return JObject.Parse(http.PostAsync("http://127.0.0.1:3000/catapult", new StringContent(request.ToString())).Result.Content.ReadAsStringAsync().Result);
		}
	}

	/// <summary>A finished three-player match won by the player, and the room as its scene holds it.</summary>
	private void _finishMatch()
	{
		m_player = BootAndLogin();
		// No session yet, so the login event is posted with a null session.
		m_other = (JObject)_post("com.obvovan.masters.server.event.user.Login", null, new JObject())["attachment"];
		Gem.Scene.LoadScene("PlayersRoom");
		m_ui = new GameObject("PlayersRoomUI").AddComponent<PlayersRoomUIController>();
		// Three entries to match NumPlayers = 3 and the three GamePlayer entries added below, one
		// displayer per player.
		m_ui.PlayersDisplayer = new PlayerImageNameDisplayer[3];
		m_ui.RankingDisplayers = new PlayerRankingDisplayer[3];
		for (int i = 0; i < 3; i++)
		{
			// Each player displayer sits two levels below a row object (row, then slot, then
			// player). The chat test climbs transform.parent.parent from a displayer to reach its
			// row and look for chat bubbles, so this nesting must stay.
			GameObject row = new GameObject("Row" + i);
			GameObject slot = new GameObject("Slot" + i);
			slot.transform.SetParent(row.transform);
			m_ui.PlayersDisplayer[i] = new GameObject("Player" + i).AddComponent<PlayerImageNameDisplayer>();
			m_ui.PlayersDisplayer[i].transform.SetParent(slot.transform);
			m_ui.RankingDisplayers[i] = new GameObject("Rank" + i).AddComponent<PlayerRankingDisplayer>();
			m_ui.Animations.Add(new GameObject("Animations" + i).AddComponent<AnimationsContener>());
		}
		// The game key is built from the player's key, so each login gets its own game key, which
		// the chat test sends back to the server.
		Game game = new Game { Key = "Game.Room." + m_player.Key, Type = (int)GameType.QUICK_GAME, Challenge = new Course { Key = "Course.Pines", NumPlayers = 3 } };
		// Lowest score and FinalPosition 0: this is the winner the first test expects to show the
		// winner border and "VICTORY".
		game.Players.Add(new GamePlayer { Key = m_player.Key, IsMainPlayer = true, TotalScore = 3, FinalPosition = 0, PlayerRank = m_player.PlayerRank });
		game.Players.Add(new GamePlayer { Key = (string)m_other["Key"], TotalScore = 5, FinalPosition = 1 });
		// PlayerHasLeft makes the room show "X" instead of this player's score of 7.
		game.Players.Add(new GamePlayer { Key = "Player.Left", TotalScore = 7, FinalPosition = 2, PlayerHasLeft = true });
		m_player.CurrGame = game;
		// The room is not opened directly; the test goes through WaitForServerMsg and waits for
		// the machine to move on to PlayersRoom by itself.
		Gem.FSM.ChangeState("WaitForServerMsg");
		RunUntil(() => Gem.FSM.CurrState.Name == "PlayersRoom");
	}

	[Fact]
	public void RoomShowsTheMatchThenRevealsTheCardsWonOneByOne()
	{
		List<string> cardsShown = new List<string>();
		_finishMatch();
		// Subscribed before any frame runs after setup, so every card hidden during the reveal is
		// recorded in order.
		m_ui.CardAnimation.SignalOnHide += cardKey => cardsShown.Add(cardKey);

		// One score per displayer in displayer order: 3 and 5 as numbers, "X" for the player who
		// left.
		Assert.Equal(new[] { "3", "5", "X" }, System.Array.ConvertAll(m_ui.PlayersDisplayer, d => d.PlayerEndLevelDisplayer.TextScore.text));
		Assert.True(m_ui.PlayersDisplayer[0].PlayerEndLevelDisplayer.BorderWinner.activeSelf);
		Assert.False(m_ui.PlayersDisplayer[1].PlayerEndLevelDisplayer.BorderWinner.activeSelf);
		Assert.Equal("VICTORY", m_ui.PlayersDisplayer[0].PlayerEndLevelDisplayer.TextVictoryState.text);
		Assert.Equal("10", m_ui.RankingDisplayers[0].TxtRank.text);
		Assert.StartsWith("MASTERS", m_ui.TxtTitle.text);

		// Cards are revealed one after another; the test pumps frames until the second card has
		// been hidden.
		RunUntil(() => cardsShown.Count == 2);

		Assert.Equal("+30XP", m_ui.XPNotificationText.text);
		Assert.Equal("1", m_ui.RankingDisplayers[0].TxtNotches.text);
		Assert.Equal(new[] { "Card.FreeSoloGame", "Card.FreeWCTournament" }, cardsShown);
		Assert.Equal(200, m_player.MoneyPrimary);

		// A second win on the same room lights the fireworks again for their full time.
		RunUntil(() => !m_ui.FireworkSystem.gameObject.activeSelf);
		// Waiting first for the fireworks to go off means the next activation comes from this
		// call. The extra frame after it lights shows the new run is not cut short by the old
		// timer.
		m_ui.InitEndLevel(1, 0f, 0, 0, new List<string>(), 1, m_player.PlayerRank, m_player.PlayerRank);
		RunUntil(() => m_ui.FireworkSystem.gameObject.activeSelf);
		Engine.Frame();
		Assert.True(m_ui.FireworkSystem.gameObject.activeSelf);
	}

	[Fact]
	public void ChatReceivedIsShownOverItsSenderAndChatSentReachesTheServer()
	{
		_finishMatch();
		// The second account sends HELLO for the main player's game with its own session token, as
		// another client would.
		_post("com.obvovan.masters.server.event.game.PlayerSendChatMsg", (string)m_other["SessionToken"], new JObject { ["GameKey"] = m_player.CurrGame.Key, ["MsgType"] = (int)ChatMsgType.HELLO });

		// The bubble must show up under row 1, the second account's row, and exactly once.
		RunUntil(() => m_ui.PlayersDisplayer[1].transform.parent.parent.gameObject.GetComponentsInChildren<ChatMsgDisplayer>().Length == 1);
		Assert.Equal("Hello!", m_ui.PlayersDisplayer[1].transform.parent.parent.gameObject.GetComponentsInChildren<ChatMsgDisplayer>()[0].TxtMsg.text);

		// Sending from the room's chat shows the bubble over the main player's own row 0.
		m_ui.ChatButton.Chat.OnClickMsg(ChatMsgType.THANKS);
		RunUntil(() => m_ui.PlayersDisplayer[0].transform.parent.parent.gameObject.GetComponentsInChildren<ChatMsgDisplayer>().Length == 1);
		// A Ping as the second account returns its pending notifications; one must carry the main
		// player's key and THANKS.
		JArray notifications = (JArray)_post("com.obvovan.masters.server.event.user.Ping", (string)m_other["SessionToken"], null)["notifications"];
		Assert.Contains(notifications, n => (string)n["attachment"]["FromKey"] == m_player.Key && (int)n["attachment"]["MsgType"] == (int)ChatMsgType.THANKS);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BackOrNewGameCleansUpTheGame(bool isBack)
	{
		_finishMatch();

		(isBack ? m_ui.BtnBack : m_ui.BtnNewGame).onClick.Invoke();

		// Checked right after the click, with no frames pumped: the switch to CleanUpGame and the
		// clearing of CurrGame happen within the click. BackToHome records which button was used.
		Assert.Equal("CleanUpGame", Gem.FSM.CurrState.Name);
		Assert.Equal(isBack, Gem.FSM.GetState<StatePlayersRoom>().BackToHome);
		Assert.Null(m_player.CurrGame);
	}

	[Fact]
	public void FriendAddedFromTheRoomIsAddedAndTheGameEnds()
	{
		_finishMatch();
		// CaptureLog collects log output only while the lambda runs, so RunUntil sits inside it to
		// catch the tracking line written during the asynchronous add.
		string log = CaptureLog(() =>
		{
			m_ui.PlayersDisplayer[1].PlayerEndLevelDisplayer.BtnAddFriends.onClick.Invoke();
			RunUntil(() => m_player.Friends.Friends.Count == 1);
		});

		Assert.Equal((string)m_other["Key"], m_player.Friends.Friends[0].Key);
		Assert.Contains("[Tracking] invite_friends PlayersRoom 1", log);
		Assert.Equal("CleanUpGame", Gem.FSM.CurrState.Name);
		// Adding a friend from the room also ends the game and returns home, like the back button.
		Assert.True(Gem.FSM.GetState<StatePlayersRoom>().BackToHome);
		Assert.Null(m_player.CurrGame);
	}

	[Fact]
	public void ChatOfAnotherGameIsNotReplayedInTheRoom()
	{
		m_player = BootAndLogin();
		// Stored while no current game is set and under another key, so it must not count as a
		// living message once Game.Now is current.
		m_player.Chat.AddMessage("Game.Before", ChatMsgType.HELLO, "Player.Old");
		m_player.CurrGame = new Game { Key = "Game.Now" };
		m_player.Chat.AddMessage("Game.Now", ChatMsgType.THANKS, "Player.New");

		Assert.Equal(new[] { "Player.New" }, m_player.Chat.GetLivingMessages().ConvertAll(message => message.fromKey));
	}

	[Fact]
	public void RoomWithoutParamsGoesToError()
	{
		BootAndLogin();
		// Entering PlayersRoom straight after login gives the state no params, and it logs an
		// error instead of building the room.
		string log = CaptureLog(() => Gem.FSM.ChangeState("PlayersRoom"));
		Assert.Contains("[Error] [StatePlayersRoom] Params are not set", log);
	}

	[Fact]
	public void LoserAnimationEndsOnTheFinalistsGainsAndCanBeStopped()
	{
		Player player = BootAndLogin();
		TournamentRoomUIController ui = new GameObject("TournamentRoom").AddComponent<TournamentRoomUIController>();
		PlayerTournamentDisplayer finalist = new GameObject("Finalist").AddComponent<PlayerTournamentDisplayer>();
		finalist.PlayerKey = player.Key;
		ui.FinalistDisplayers.Add(finalist);
		// Built by hand with only the UI it needs; the finalist's PlayerKey matches the logged-in
		// player so the gains text is written to it.
		TournamentEndLoserAnim anim = new TournamentEndLoserAnim { UI = ui };
		bool finished = false;
		anim.OnAnimFinished += () => finished = true;

		// The arguments 150 and 40 come back in the finalist's gains text as "+150 / +40XP".
		anim.StartAnim(new GamePlayer { Key = "Player.Winner" }, 150, 40);
		for (int i = 0; i < 3; i++)
		{
			anim.Update();
		}
		// Stopped after three updates; forty more updates must not raise OnAnimFinished.
		anim.StopAnim();
		for (int i = 0; i < 40; i++)
		{
			anim.Update();
		}
		Assert.False(finished);

		anim.StartAnim(new GamePlayer { Key = "Player.Winner" }, 150, 40);
		// A fresh start runs to the end within forty updates; the loop stops as soon as the event
		// fires.
		for (int i = 0; i < 40 && !finished; i++)
		{
			anim.Update();
		}
		Assert.True(finished);
		Assert.Equal("+150 / +40XP", finalist.TxtGains.text);
		Assert.Equal("Player.Winner", ui.WinnerDisplayer.TxtName.text);
	}

	[Fact]
	public void RankRulesOrderRanksAndNotches()
	{
		Boot();
		PlayerRank low = new PlayerRank { RankID = 2, Notches = 2 };
		PlayerRank high = new PlayerRank { RankID = 3, Notches = 0 };
		// Lower RankID compares lower even with more notches (2 and 2 against 3 and 0). A change
		// from null to a rank counts, and null to null does not.
		Assert.True(PlayerRank.Compare(low, high) < 0);
		Assert.True(PlayerRank.HasChanged(null, low));
		Assert.False(PlayerRank.HasChanged(null, null));
		// RankID 3 is shown as 7; the profile tests show RankID 1 as 9 and RankID 2 as 8.
		Assert.Equal(7, high.RankDisplayNum);
		Assert.Equal("Rank.3", RankHelper.GetFirstRankToLoseNotches().Key);
		float percent;
		// 250 XP gives level 3, and the out value says the player is half way through it.
		Assert.Equal(3, PlayerXPLevelUtil.GetLevel(250, out percent));
		Assert.Equal(0.5f, percent);
	}
}
