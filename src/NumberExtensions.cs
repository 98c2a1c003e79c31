using System.Globalization;

/// <summary>
/// The server's fixed-point numbers: thousandths, so 12345 is 12.345.
/// </summary>
public static class NumberExtensions
{
	public static float ToClientFloat(this int fixedPoint)
	{
		return fixedPoint / 1000f;
	}

	public static string FormatFloat(this float value)
	{
		return value.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
