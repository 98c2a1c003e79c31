using System;
using Facebook.Unity;

/// <summary>
/// The game's Facebook sign-in, held as Main.instance.Social, on top of the Facebook SDK.
/// </summary>
public class FacebookSocial
{
	public bool IsInited
	{
		get { return FB.IsInitialized; }
	}

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public string UserID
	{
		get { return FB.IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.UserId : null; }
	}

	public string AccessToken
	{
		get { return FB.IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.TokenString : null; }
	}

	public void Init(Action onInited)
	{
		FB.Init(() => onInited());
	}

	/// <summary>Signs in; onDone gets whether it succeeded and whether the player cancelled.</summary>
	public void Login(Action<bool, bool> onDone)
	{
		FB.LogInWithReadPermissions(new[] { "public_profile" }, result => onDone(result.Error == null && !result.Cancelled, result.Cancelled));
	}

	public void Logout()
	{
		FB.LogOut();
	}
}
