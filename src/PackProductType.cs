/// <summary>
/// Kinds of pack product: BALL_AVAIALBLE, TARGETED_PROMO and LEAGUE_PROMO.
/// </summary>
public enum PackProductType
{
	BALL_AVAIALBLE,
	TARGETED_PROMO,
	LEAGUE_PROMO
}
