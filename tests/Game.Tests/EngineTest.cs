using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts on an empty engine, and Boot makes the boot object as the
/// host does.
/// </summary>
public abstract class EngineTest : IDisposable
{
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
