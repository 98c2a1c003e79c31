using System.Globalization;

public static class StringFormatUtil
{
	/// <summary>A number with thousands separators, and numDecimals decimals.</summary>
	public static string FormatInteger(int value, int numDecimals = 0)
	{
		return value.ToString("N" + numDecimals, CultureInfo.InvariantCulture);
	}

	public static string FormatLong(long value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}
}
