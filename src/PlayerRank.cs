using ObvoVan.Gem;

/// <summary>
/// A player's place in the ranking: the rank (RankID, going up) and the notches won in it.
/// </summary>
public class PlayerRank
{
	public int RankID;
	public int Notches;

	public Rank Rank
	{
		get { return LocalDB.Get<Rank>("Rank." + RankID); }
	}

	public int RankDisplayNum
	{
		get { return Rank != null ? Rank.DisplayNum : 0; }
	}

	/// <summary>Negative when a is the lower place, positive when it is the higher; null is lowest.</summary>
	public static int Compare(PlayerRank a, PlayerRank b)
	{
		if (a == null || b == null)
		{
			return (a == null ? 0 : 1) - (b == null ? 0 : 1);
		}
		return a.RankID != b.RankID ? a.RankID.CompareTo(b.RankID) : a.Notches.CompareTo(b.Notches);
	}

	public static bool HasChanged(PlayerRank a, PlayerRank b)
	{
		return Compare(a, b) != 0;
	}
}
