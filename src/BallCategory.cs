/// <summary>
/// The categories of balls, from the most common.
/// </summary>
public enum BallCategory
{
	COMMON,
	RARE,
	EPIC,
	LEGENDARY
}
