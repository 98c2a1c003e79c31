/*
 * Loads levels through the local and remote loaders and checks their status, contents, ownership
 * and play counting. _load subscribes a fresh handler, starts the load and runs frames until the
 * levels arrive. m_numSignals counts every signal, so a test can tell whether an interrupted load
 * also reported.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
	private List<Level> m_levels;
	private int m_numSignals;

	private List<Level> _load(LevelLoaderLocal loader, params string[] names)
	{
		m_levels = null;
		loader.SignalOnLevelsLoaded += levels =>
		{
			m_levels = levels;
			m_numSignals++;
		};
		loader.Load(new List<string>(names));
		RunUntil(() => m_levels != null);
		return m_levels;
	}

	private static LevelStatus[] _statuses(List<Level> levels)
	{
		return levels.ConvertAll(level => level.Status).ToArray();
	}

	[Fact]
	public void LocalLevelsLoadInOrderWithTheirStatus()
	{
		Boot();
		List<Level> levels = _load(new LevelLoaderLocal(), "Level682", "Nope", "LevelBroken", "Level389");

		Assert.Equal(new[] { "Level682", "Nope", "LevelBroken", "Level389" }, levels.ConvertAll(level => level.Name));
		// Order follows the request: an unknown name is DOESNT_EXIST and an unreadable file
		// CANT_PARSE.
		Assert.Equal(new[] { LevelStatus.PLAYABLE, LevelStatus.DOESNT_EXIST, LevelStatus.CANT_PARSE, LevelStatus.PLAYABLE }, _statuses(levels));
		Level level = levels[3];
		Assert.Equal("Tutorial 1", level.DisplayName);
		Assert.Equal(38, level.Cols);
		// Tile (1, 2) sits at x 2.5 and y 1.5, scaled by 0.32.
		Assert.Equal(new Vector2(2.5f * 0.32f, 1.5f * 0.32f), level.GetTile(1, 2).TilePos);
		Assert.Null(level.GetTile(24, 0));
		Assert.Equal(6.08f, level.WallsCircular[0].Center.x, 3);
	}

	[Fact]
	public void ANewLoadStopsTheOneRunning()
	{
		Boot();
		LevelLoaderLocal loader = new LevelLoaderLocal();
		// If this stopped load still reported, the handler added by _load would hear it and the
		// count would exceed 1.
		loader.Load(new List<string> { "Level682", "Level683" });
		Assert.True(loader.IsLoading);

		List<Level> levels = _load(loader, "Level391", "Level389");
		// Extra frames give a stopped load time to report.
		Engine.Run(3);

		Assert.Equal(new[] { "Level391", "Level389" }, levels.ConvertAll(level => level.Name));
		Assert.Equal(new[] { LevelStatus.PLAYABLE, LevelStatus.PLAYABLE }, _statuses(levels));
		Assert.Equal(1, m_numSignals);
		Assert.False(loader.IsLoading);
	}

	[Fact]
	public void RemoteLevelsLoadWithTheirStatusAndDraftsOnlyForTheirOwner()
	{
		Player player = BootAndLogin();
		// GolfUID 4242 owns the draft, so it loads as NOT_PUBLISHED with about seven days to live,
		// while published levels carry DateTime.MinValue; under GolfUID 1 the draft does not
		// exist.
		player.GolfUID = 4242;
		List<Level> levels = _load(new LevelLoaderRemote(), "pub-canyon", "pub-draft", "pub-unknown", "pub-banned", "pub-garbled");

		Assert.Equal(new[] { LevelStatus.PLAYABLE, LevelStatus.NOT_PUBLISHED, LevelStatus.DOESNT_EXIST, LevelStatus.BANNED, LevelStatus.CANT_PARSE }, _statuses(levels));
		PublicLevel canyon = (PublicLevel)levels[0];
		PublicLevel draft = (PublicLevel)levels[1];
		Assert.Equal("Windy Canyon", canyon.DisplayName);
		Assert.Equal(DateTime.MinValue, canyon.TimeToLive);
		Assert.False(canyon.IsOwner);
		Assert.True(draft.IsOwner);
		Assert.InRange(draft.TimeToLive, DateTime.Now.AddDays(6.9), DateTime.Now.AddDays(7.1));

		player.GolfUID = 1;
		Assert.Equal(LevelStatus.DOESNT_EXIST, _load(new LevelLoaderRemote(), "pub-draft")[0].Status);
	}

	[Fact]
	public void RemoteLevelsAreNotLoadedWhenTheServerIsDown()
	{
		BootAndLogin();
		// With the server down every requested level stays NOT_LOADED.
		StopServer();

		List<Level> levels = _load(new LevelLoaderRemote(), "pub-canyon", "pub-draft");

		Assert.Equal(new[] { LevelStatus.NOT_LOADED, LevelStatus.NOT_LOADED }, _statuses(levels));
	}

	[Fact]
	public void APlayIsCountedOnTheLevelServer()
	{
		Boot();
		Func<int> plays = () =>
		{
			using (HttpClient http = new HttpClient())
			{
				// Reads the play count straight from the level server, apart from the loader.
				string reply = http.PostAsync("http://127.0.0.1:3000/level/get?golfUID=1&ids=pub-canyon", new StringContent("")).Result.Content.ReadAsStringAsync().Result;
				return (int)JObject.Parse(reply)["levels"][0]["plays"];
			}
		};
		int before = plays();

		new LevelLoaderRemote().AddPlayToLevel("pub-canyon");

		// Waits until the count rises by one.
		RunUntil(() => plays() == before + 1);
	}

	[Fact]
	public void OwnLevelsArePlayableAndOnlyLoadedOnesAreStoredLocally()
	{
		Assert.True(LevelStatus.NOT_PUBLISHED.IsPlayable());
		Assert.False(LevelStatus.BANNED.IsPlayable());
		Assert.True(LevelStatus.NOT_LOADED.CanStoreLocally());
		Assert.False(LevelStatus.DOESNT_EXIST.CanStoreLocally());
		Assert.False(new PublicLevel { Status = LevelStatus.PLAYABLE }.IsOwner);
	}
}
