/*
 * Drives the Facebook linking, merging and logout flows through the state machine against the
 * scripted sign-in on FB. Each test logs a guest in at a Home state, changes to LinkToFacebook or
 * LogoutFacebook, then runs frames until the player or the state shows the outcome. The Home state
 * gives these flows somewhere to return to.
 */
using System;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests : EngineTest
{
	private class HomeState : State
	{
		public HomeState() : base("Home")
		{
		}
	}

	public FacebookTests()
	{
		// Every test starts logged out with a fresh random user id, so a link made by one test
		// cannot match an account in another.
		FB.LogOut();
		FB.SignIn = new FacebookSignIn { UserId = Guid.NewGuid().ToString("N"), Name = "Sam Putter" };
	}

	private static Player _loginAtHome()
	{
		Player player = BootAndLogin();
		Gem.FSM.AddState(new HomeState());
		Gem.FSM.ChangeState("Home");
		return player;
	}

	private static void _linkAsNewAccount()
	{
		Player player = _loginAtHome();
		Gem.FSM.ChangeState("LinkToFacebook");
		// Runs until the link is stored on the player and the flow is back at Home.
		RunUntil(() => player.FacebookID != null && Gem.FSM.CurrState.Name == "Home");
	}

	[Fact]
	public void LinkingANewFacebookUserLinksThePlayerAndComesBack()
	{
		string log = CaptureLog(_linkAsNewAccount);

		Assert.Equal(FB.SignIn.UserId, Main.instance.Player.FacebookID);
		Assert.Contains("[Tracking] link_facebook", log);
	}

	[Fact]
	public void LinkingAKnownFacebookUserMergesIntoItsAccountWhenTheAnswerIsYes()
	{
		_linkAsNewAccount();
		string firstKey = Main.instance.Player.Key;
		// Resetting the engine and pointing the save folder at a new temporary path makes the next
		// login create a fresh guest, while FB.SignIn still answers with the already linked user
		// id.
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Player guest = _loginAtHome();
		Assert.NotEqual(firstKey, guest.Key);

		Gem.FSM.ChangeState("LinkToFacebook");
		RunUntil(() => AndroidDialog.Current != null);
		// Yes switches to the linked account: its key goes into the save, the machine goes to
		// Login and the guest loses its DailyChallenge.
		AndroidDialog.Current.Click(AndroidDialogResult.YES);
		RunUntil(() => Main.instance.Player != null && Main.instance.Player.Key == firstKey);

		Assert.Equal(firstKey, PlayerSave.Get().UserKey);
		Assert.Equal("Login", Gem.FSM.CurrState.Name);
		Assert.Null(guest.DailyChallenge);
	}

	[Fact]
	public void AnsweringNoToTheMergeGoesBackAsTheSamePlayer()
	{
		_linkAsNewAccount();
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Player guest = _loginAtHome();

		Gem.FSM.ChangeState("LinkToFacebook");
		RunUntil(() => AndroidDialog.Current != null);
		// No is checked straight after the click with no frames run, so the return to Home and the
		// unchanged guest happen within the click.
		AndroidDialog.Current.Click(AndroidDialogResult.NO);

		Assert.Equal("Home", Gem.FSM.CurrState.Name);
		Assert.Same(guest, Main.instance.Player);
		Assert.Null(guest.FacebookID);
	}

	[Theory]
	[InlineData("cancel")]
	[InlineData("error")]
	public void AFailedOrCancelledSignInGoesBack(string answer)
	{
		Player player = _loginAtHome();
		// Each answer is checked right after the state change with no frames run, so giving up on
		// the link happens at once.
		FB.SignIn.Answer = answer;

		Gem.FSM.ChangeState("LinkToFacebook");

		Assert.Equal("Home", Gem.FSM.CurrState.Name);
		Assert.Null(player.FacebookID);
	}

	[Fact]
	public void LogoutDisconnectsClearsTheSaveAndLogsInAsAGuest()
	{
		_linkAsNewAccount();
		Player linked = Main.instance.Player;

		string log = CaptureLog(() =>
		{
			Gem.FSM.ChangeState("LogoutFacebook");
			RunUntil(() => Main.instance.Player != null);
		});

		Assert.Contains("disconnected: RECONNECTING", log);
		Assert.False(FB.IsLoggedIn);
		Assert.NotEqual(linked.Key, Main.instance.Player.Key);
		Assert.Null(Main.instance.Player.FacebookID);
	}

	[Fact]
	public void GraphRequestReachesItsDelegateWithTheResult()
	{
		FB_Result result = null;
		// The first request, made before any login, fails and reaches its delegate at once; after
		// a login whose callback is ignored, the same request with a form succeeds and its raw
		// data carries the user id.
		new FB_GrapRequest_V7("/me?fields=id,name", HttpMethod.GET, r => result = r);
		Assert.False(result.IsSucceeded);

		new FacebookSocial().Login((success, cancelled) => { });
		new FB_GrapRequest_V7("/me?fields=id,name", HttpMethod.GET, r => result = r, new WWWForm());
		Assert.True(result.IsSucceeded);
		Assert.Contains(FB.SignIn.UserId, result.RawData);
	}
}
