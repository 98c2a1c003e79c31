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
	private static GameServer s_server;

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

	/// <summary>Makes the boot object as the host does, with the server stand-in up.</summary>
	protected static GameObject Boot()
	{
		StartServer();
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<Gem>();
		boot.AddComponent<Main>();
		return boot;
	}

	/// <summary>Starts the server stand-in, a new one with no players, unless it is up.</summary>
	protected static void StartServer()
	{
		if (s_server == null)
		{
			s_server = GameServer.Start(GameServer.DEFAULT_PORT);
		}
	}

	/// <summary>Stops the server stand-in; the next Boot starts it again.</summary>
	protected static void StopServer()
	{
		s_server.Stop();
		s_server = null;
	}

	/// <summary>Boots the game against the server stand-in and waits for the login.</summary>
	protected static Player BootAndLogin()
	{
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
		return CaptureLog(action, null);
	}

	/// <summary>Runs the action, then frames until the text is logged when one is given; returns the log.</summary>
	protected static string CaptureLog(Action action, string untilLogged)
	{
		TextWriter previous = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
			if (untilLogged != null)
			{
				RunUntil(() => log.ToString().Contains(untilLogged));
			}
		}
		finally
		{
			Console.SetOut(previous);
		}
		return log.ToString();
	}
}
