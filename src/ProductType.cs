public static class ProductType
{
	// The code of a ball among in-game products.
	public const int BALL = 1;
}
