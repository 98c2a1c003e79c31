using System;
using System.Collections.Generic;
using ObvoVan.Gem;

/// <summary>
/// One day of the daily challenge, from the data files: a course (its levels), the par to beat and
/// the prize.
/// </summary>
[Serializable]
public class DailyChallenge : Course
{
	private const string M_KEY_LOCATION = "DailyChallenge.";

	public int Day;
	public int Par;
	public string PrizeKey;
	public bool CanDoublePrize;

	public Prize Prize
	{
		get { return LocalDB.Get<Prize>(PrizeKey); }
	}

	public static int GetNumMaxDay
	{
		get { return LocalDB.GetByLocation<DailyChallenge>(M_KEY_LOCATION).Count; }
	}

	public static DailyChallenge GetDailyChallengeForDay(int day)
	{
		List<DailyChallenge> days = LocalDB.GetByLocation<DailyChallenge>(M_KEY_LOCATION, challenge => challenge.Day == day);
		return days.Count > 0 ? days[0] : null;
	}
}
