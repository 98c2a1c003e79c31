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

	/// <summary>A bonus in thousandths as the percentage shown after a "+": 150 is "15".</summary>
	public static string toPCI(this int fixedPoint)
	{
		return UnityEngine.Mathf.RoundToInt(fixedPoint.ToClientFloat() * 100f).ToString();
	}

	public static string FormatFloat(this float value)
	{
		return value.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
