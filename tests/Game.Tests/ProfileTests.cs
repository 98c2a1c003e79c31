/*
 * Tests the profile popups: friend search result, flag picker, tournament displayer and rank
 * update animation. The first friend test needs two accounts: it keeps the first login as the
 * friend, then calls Engine.Reset and points persistentDataPath at a new temp folder so the second
 * BootAndLogin starts from empty local data. The other tests read catalogue data from LocalDB and
 * player state from the logged-in Player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class ProfileTests : EngineTest
{
	/// <summary>
	/// Shown before SetUser, so each test fills the popup while it is already visible.
	/// </summary>
	private static PopupFriendResult _friendResult()
	{
		PopupFriendResult popup = new GameObject("FriendResult").AddComponent<PopupFriendResult>();
		popup.Show();
		return popup;
	}

	[Fact]
	public void FriendResultAddsANewFriendThenDisablesTheButtonForThem()
	{
		Player friend = BootAndLogin();
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Player player = BootAndLogin();
		// Only this DTO supplies a nickname, level and rank; the second lookup below leaves them
		// out.
		UserDTO found = new UserDTO { Key = friend.Key, GolfUID = friend.GolfUID, GolfNickname = "Ace", CurrLevel = 7, PlayerRank = new PlayerRank { RankID = 2 } };

		PopupFriendResult popup = _friendResult();
		popup.SetUser(found, friend.GolfUID);
		Assert.Equal("Ace", popup.TxtFriendName.text);
		Assert.Equal("7", popup.TxtFriendLevel.text);
		// RankID 2 is shown as "8".
		Assert.Equal("8", popup.PlayerRankingDisplayer.TxtRank.text);
		Assert.Equal(96f, popup.FriendAvatar.sprite.rect.width);
		Assert.True(popup.BtnAdd.interactable);

		// The add goes through the server; the popup closes once it succeeds, and only then is the
		// friend list checked.
		popup.BtnAdd.onClick.Invoke();
		RunUntil(() => !popup.IsShowing);
		Assert.True(player.Friends.HasFriend(friend.Key, friend.GolfUID, null));

		PopupFriendResult again = _friendResult();
		// This DTO has no nickname or level, yet "Ace" and "7" still show, and AddOrUpdateUser
		// returns the very object passed first. UserDB keeps one entry per key and updates it, so
		// the popup reads the stored user.
		again.SetUser(new UserDTO { Key = friend.Key, GolfUID = friend.GolfUID }, friend.GolfUID);
		// The button is disabled because this user is already a friend.
		Assert.False(again.BtnAdd.interactable);
		Assert.Equal(new[] { "Ace", "7" }, new[] { again.TxtFriendName.text, again.TxtFriendLevel.text });
		Assert.Same(found, Main.instance.UserDB.AddOrUpdateUser(new UserDTO { Key = friend.Key }));
	}

	[Fact]
	public void FriendResultShowsTheSearchErrorAndStaysOpenWhenTheServerRefusesTheAdd()
	{
		Player player = BootAndLogin();
		PopupFriendResult popup = _friendResult();
		// A null user means the search found nobody: the error quotes the searched ID (42) and the
		// friend panel is hidden.
		popup.SetUser(null, 42);
		Assert.Equal("No player found with the ID 42.", popup.TxtError.text);
		Assert.False(popup.FriendGameObject.activeSelf);

		// A key the server does not know: the add is refused, the error text changes, the popup
		// stays open and no friend is stored.
		popup.SetUser(new UserDTO { Key = "Player.nobody", GolfUID = 1 }, 1);
		popup.BtnAdd.onClick.Invoke();
		RunUntil(() => popup.TxtError.text == "This player couldn't be added to your friends.");
		Assert.True(popup.IsShowing);
		Assert.Empty(player.Friends.Friends);
	}

	[Fact]
	public void FlagPickerListsTheSheetsFlagsMarksThePlayersCountryAndRaisesTheChosenOne()
	{
		Player player = BootAndLogin();
		player.Country = "FR";
		GameObject go = new GameObject("Flags");
		// Kept inactive while the component is added and FlagObject is set, so anything the
		// component does on activation already sees the flag template.
		go.SetActive(false);
		PopupChangeFlag popup = go.AddComponent<PopupChangeFlag>();
		popup.FlagObject = new GameObject("Flag").AddComponent<FlagDisplayer>().gameObject;
		go.SetActive(true);
		List<string> chosen = new List<string>();
		popup.SignalOnChangeFlag += key => chosen.Add(key);
		popup.Init();
		popup.Show();

		List<FlagDisplayer> flags = new List<FlagDisplayer>();
		foreach (Transform flag in popup.GridLayoutTransform)
		{
			flags.Add(flag.GetComponent<FlagDisplayer>());
		}
		// Seven flags in alphabetical order of code; the player's FR is at index 2 and is the only
		// one marked.
		Assert.Equal(new[] { "DE", "ES", "FR", "GB", "IT", "JP", "US" }, flags.ConvertAll(flag => flag.TxtCountryCode.text));
		Assert.True(flags[2].SelectedGO.activeSelf);
		Assert.False(flags[0].SelectedGO.activeSelf);

		// Running Init again with no country keeps seven children (the cells are reused, not
		// added) and clears the mark.
		player.Country = null;
		popup.Init();
		Assert.Equal(7, popup.GridLayoutTransform.childCount);
		Assert.False(flags[2].SelectedGO.activeSelf);

		// Choosing a cell signals its lower-case key once and closes the popup.
		flags[5].BtnChoose.onClick.Invoke();
		Assert.Equal(new[] { "jp" }, chosen);
		Assert.False(popup.IsShowing);
	}

	[Fact]
	public void TournamentShowsItsJackpotAndCardsToWinAndIsSetOnce()
	{
		BootAndLogin();
		TournamentDisplayer gold = new GameObject("Gold").AddComponent<TournamentDisplayer>();
		Assert.False(gold.CardGainGO.activeSelf);
		// Setting Tournament fills the jackpot with a thousands separator, shows the card gain and
		// enables the effect.
		gold.Tournament = LocalDB.Get<Tournament>("Tournament.Gold");
		Assert.Equal("12,000", gold.MoneyTypeDisplayer.TxtAmount.text);
		Assert.True(gold.CardGainGO.activeSelf);
		Assert.Equal("+3", gold.TxtAdditionalGain.text);
		Assert.True(gold.TournamentEffect.enabled);

		// A second assignment is ignored once a tournament is set; the displayer keeps Gold.
		gold.Tournament = LocalDB.Get<Tournament>("Tournament.Bronze");
		Assert.True(gold.TournamentIsSetted);
		Assert.Equal("Tournament.Gold", gold.Tournament.Key);

		TournamentDisplayer bronze = new GameObject("Bronze").AddComponent<TournamentDisplayer>();
		bronze.Tournament = LocalDB.Get<Tournament>("Tournament.Bronze");
		Assert.Equal("2,500", bronze.MoneyTypeDisplayer.TxtAmount.text);
		// Bronze has a jackpot but no card gain, so that block stays hidden.
		Assert.False(bronze.CardGainGO.activeSelf);
	}

	[Fact]
	public void RankUpdateAnimatesUpAndDownAndWarnsOfLosingRankOnlyOnce()
	{
		BootAndLogin();
		RankUpdateDisplayer rank = new GameObject("RankUpdate").AddComponent<RankUpdateDisplayer>();

		// Going from RankID 1 to 2 starts on "9" and ends on "8" when the animation finishes.
		rank.Init(new PlayerRank { RankID = 1 }, new PlayerRank { RankID = 2 });
		Assert.Equal("9", rank.RankingDisplayer.TxtRank.text);
		RunUntil(() => rank.IsFinished);
		Assert.Equal("8", rank.RankingDisplayer.TxtRank.text);

		// Going down from 4 to 3 shows a warning about losing rank and saves that the player has
		// seen it. The animation then waits, still unfinished after 30 frames, until Hide is
		// called.
		rank.Init(new PlayerRank { RankID = 4 }, new PlayerRank { RankID = 3 });
		Assert.False(rank.IsFinished);
		Assert.Equal("From now on you can lose rank 7.", rank.TxtRankInfo.text);
		Assert.True(PlayerSave.Get().HasSeenLostNotchPerMatchMsg);
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
		}
		Assert.False(rank.IsFinished);
		Assert.True(rank.FadingTxtRankInfo.enabled);
		rank.Hide();
		RunUntil(() => rank.IsFinished);

		// The text is cleared so the test can tell whether the warning is written again. With the
		// saved flag set, the same drop finishes by itself and leaves the text empty.
		rank.TxtRankInfo.text = string.Empty;
		rank.Init(new PlayerRank { RankID = 4 }, new PlayerRank { RankID = 3 });
		Assert.True(rank.FadingTxtRankInfo.gameObject.activeSelf);
		RunUntil(() => rank.IsFinished);
		Assert.Equal(string.Empty, rank.TxtRankInfo.text);
	}
}
