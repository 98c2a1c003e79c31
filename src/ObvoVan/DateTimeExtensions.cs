using System;
using System.Collections.Generic;

namespace ObvoVan
{
	public static class DateTimeExtensions
	{
		private static readonly DateTime M_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private static readonly int[] M_UNIT_SECONDS = { 86400, 3600, 60, 1 };
		private static readonly string[] M_SYMBOLS_SHORT = { "d", "h", "m", "s" };
		private static readonly string[] M_SYMBOLS_LONG = { " days", " hours", " min", " sec" };

		/// <summary>The local time of a UTC timestamp in milliseconds since 1970.</summary>
		public static DateTime LocalFromUTCTimestampMS(this long utcMilliseconds)
		{
			return M_EPOCH.AddMilliseconds(utcMilliseconds).ToLocalTime();
		}

		/// <summary>The local time of a UTC timestamp in milliseconds since 1970.</summary>
		public static DateTime FromUTCMSTimestamp(this long utcMilliseconds)
		{
			return utcMilliseconds.LocalFromUTCTimestampMS();
		}

		/// <summary>Two digits, as hours, minutes and seconds are shown: 7 is "07".</summary>
		public static string GetTimeNumberFormat(this int value)
		{
			return value.ToString("00");
		}

		/// <summary>Milliseconds since 1970 (UTC) of a time, local times being converted first.</summary>
		public static long GetUTCTimestampMS(this DateTime time)
		{
			return (long)(time.ToUniversalTime() - M_EPOCH).TotalMilliseconds;
		}

		/// <summary>
		/// Formats a duration in days, hours, minutes and seconds, showing `resolution` units from
		/// the largest one that is not zero: 3725 s at resolution 2 is "1h 02m" with symbols and
		/// "01:02" without.
		/// </summary>
		public static string FormatTime(int seconds, int resolution, bool useSymbols, bool useSpaces, bool padNumbers, bool padFirstNumber, bool trimEnd, bool useSymbolsShort)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			int first = 0;
			while (first < M_UNIT_SECONDS.Length - 1 && seconds < M_UNIT_SECONDS[first])
			{
				first++;
			}
			List<string> parts = new List<string>();
			int kept = 0;
			int last = System.Math.Min(first + resolution, M_UNIT_SECONDS.Length);
			for (int unit = first; unit < last; unit++)
			{
				int value = seconds / M_UNIT_SECONDS[unit];
				seconds -= value * M_UNIT_SECONDS[unit];
				bool pad = unit == first ? padFirstNumber : padNumbers;
				string text = pad ? value.ToString("00") : value.ToString();
				if (useSymbols)
				{
					text += useSymbolsShort ? M_SYMBOLS_SHORT[unit] : M_SYMBOLS_LONG[unit];
				}
				parts.Add(text);
				if (value != 0 || !trimEnd)
				{
					kept = parts.Count;
				}
			}
			parts.RemoveRange(System.Math.Max(kept, 1), parts.Count - System.Math.Max(kept, 1));
			string separator = useSymbols ? (useSpaces ? " " : "") : ":";
			return string.Join(separator, parts);
		}
	}
}
