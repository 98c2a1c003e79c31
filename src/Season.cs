using System;
using System.Collections.Generic;
using ObvoVan.Gem;

/// <summary>
/// A season of the ranking, from the data files; the current one is the last to have started.
/// </summary>
[Serializable]
public class Season : CEntity
{
	public int Num;
	public DateTime Start;

	public static Season Current
	{
		get
		{
			List<Season> started = LocalDB.GetByLocation<Season>("Season.", season => season.Start <= DateTime.UtcNow);
			started.Sort((a, b) => a.Start.CompareTo(b.Start));
			return started.Count > 0 ? started[started.Count - 1] : null;
		}
	}
}
