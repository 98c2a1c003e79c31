using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts on an empty engine, and Boot makes the boot object as the
/// host does.
/// </summary>
public abstract class EngineTest : IDisposable
{
	private static readonly Lazy<GameServer> s_server = new Lazy<GameServer>(() => GameServer.Start(GameServer.DEFAULT_PORT));

	protected EngineTest()
	{
		Engine.Reset();
		Time.deltaTime = 0.25f;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	protected static GameObject Boot()
	{
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<Gem>();
		boot.AddComponent<Main>();
		return boot;
	}

	/// <summary>Boots the game against the server stand-in and waits for the login.</summary>
	protected static Player BootAndLogin()
	{
		GameServer server = s_server.Value;
		Boot();
		RunUntil(() => Main.instance.Player != null);
		return Main.instance.Player;
	}

	/// <summary>Runs frames, in real time, until the condition holds (a server reply has come).</summary>
	protected static void RunUntil(Func<bool> condition)
	{
		for (int i = 0; i < 2000 && !condition(); i++)
		{
			Engine.Frame();
			Thread.Sleep(2);
		}
		Assert.True(condition(), "timed out waiting for the server");
	}

	protected static string CaptureLog(Action action)
	{
		TextWriter previous = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(previous);
		}
		return log.ToString();
	}
}
