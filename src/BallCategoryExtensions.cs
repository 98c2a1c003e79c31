public static class BallCategoryExtensions
{
	/// <summary>Hours a ball of the category takes to repair: 1, 2, 4, then 8.</summary>
	public static int GetRepairHours(this BallCategory category)
	{
		return 1 << (int)category;
	}

	public static int GetRepairHours(this int category)
	{
		return ((BallCategory)category).GetRepairHours();
	}
}
