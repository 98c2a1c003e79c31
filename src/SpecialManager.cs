using System;
using System.Collections.Generic;
using ObvoVan.Gem;

/// <summary>
/// The special events of the data files, held as Main.instance.SpecialManager: the one running now
/// of a kind, or for a kind of game.
/// </summary>
public class SpecialManager
{
	public Special GetSpecialActive(SpecialType type)
	{
		return _getActive(special => special.Type == type);
	}

	public Special GetSpecialActiveForGameType(GameType type)
	{
		return _getActive(special => special.GameType == type);
	}

	private static Special _getActive(Predicate<Special> filter)
	{
		DateTime now = DateTime.UtcNow;
		List<Special> specials = LocalDB.GetByLocation<Special>("Special.", special => special.Start <= now && now < special.End && filter(special));
		return specials.Count > 0 ? specials[0] : null;
	}
}
