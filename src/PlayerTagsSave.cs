using System;
using System.Collections.Generic;
using ObvoVan;

/// <summary>
/// When the player's timed tags end (UTC milliseconds), kept in one file of Gem.Save. Get returns
/// the one instance of the running game, read back from that file the first time.
/// </summary>
public class PlayerTagsSave
{
	private const string M_FILE_NAME = "PlayerTagsSave.dat";
	private static PlayerTagsSave s_instance;
	private static Gem s_game;

	public Dictionary<string, long> TagsEndMS = new Dictionary<string, long>();

	public static PlayerTagsSave Get()
	{
		if (s_instance == null || s_game != Gem.instance)
		{
			s_game = Gem.instance;
			s_instance = Gem.Save.LoadObject<PlayerTagsSave>(M_FILE_NAME) ?? new PlayerTagsSave();
		}
		return s_instance;
	}

	public void Save()
	{
		Gem.Save.SaveObject(this, M_FILE_NAME);
	}

	/// <summary>Seconds left on a timed tag; 0 when it has ended or is not timed.</summary>
	public double GetTagTimedRemainS(string tag)
	{
		long endMS;
		return TagsEndMS.TryGetValue(tag, out endMS) ? Math.Max(0, (endMS - DateTime.UtcNow.GetUTCTimestampMS()) / 1000.0) : 0;
	}
}
