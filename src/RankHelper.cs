using System.Collections.Generic;
using ObvoVan.Gem;

public static class RankHelper
{
	/// <summary>The first rank, going up, where a lost game costs a notch; null when none does.</summary>
	public static Rank GetFirstRankToLoseNotches()
	{
		List<Rank> ranks = LocalDB.GetByLocation<Rank>("Rank.", rank => rank.CanLoseNotches);
		return ranks.Count > 0 ? ranks[0] : null;
	}
}
