/// <summary>
/// The league parts of a league pack's GroupKey.
/// </summary>
public static class PromoLeagueTags
{
	public const string LEAGUE_4_GROUP_KEY = "league_4";
	public const string LEAGUE_10_GROUP_KEY = "league_10";
	public const string LEAGUE_14_GROUP_KEY = "league_14";
	public const string LEAGUE_7_GROUP_KEY = "league_7";
}
