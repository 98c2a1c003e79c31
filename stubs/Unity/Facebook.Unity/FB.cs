// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in stand-in. The user who
// signs in, and whether the sign-in succeeds, is cancelled or fails, come from the setting file
// FacebookUser.json beside the program (a test may change SignIn); FB.API answers "me" from that
// user. Callbacks are answered at once.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface ILoginResult : IResult
	{
		bool Cancelled { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}

	/// <summary>Stand-in only: who signs in, and how the sign-in ends ("success", "cancel" or "error").</summary>
	public class FacebookSignIn
	{
		public string UserId;
		public string Name;
		public string Answer = "success";
	}

	public static class FB
	{
		public static FacebookSignIn SignIn = JsonConvert.DeserializeObject<FacebookSignIn>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "FacebookUser.json")));

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Result result = new Result();
			result.Cancelled = SignIn.Answer == "cancel";
			result.Error = SignIn.Answer == "error" ? "sign-in failed" : null;
			if (!result.Cancelled && result.Error == null)
			{
				AccessToken.CurrentAccessToken = new AccessToken { UserId = SignIn.UserId, TokenString = "token-" + SignIn.UserId };
			}
			Debug.Log("[FB] sign-in of " + SignIn.UserId + ": " + SignIn.Answer);
			callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			Result result = new Result();
			string path = query.TrimStart('/').Split('?')[0];
			if (!IsLoggedIn)
			{
				result.Error = "not signed in";
			}
			else if (path == "me")
			{
				result.RawResult = new JObject { ["id"] = SignIn.UserId, ["name"] = SignIn.Name }.ToString(Formatting.None);
			}
			else
			{
				result.Error = "unknown path " + path;
			}
			callback(result);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			API(query, method, callback, (IDictionary<string, string>)null);
		}

		private class Result : IGraphResult, ILoginResult
		{
			public string Error { get; set; }
			public string RawResult { get; set; }
			public bool Cancelled { get; set; }
		}
	}
}
