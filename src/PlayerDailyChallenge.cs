/*
 * Tracks a player's daily-challenge progress as a list of per-day statuses, indexed by day, plus a
 * UTC millisecond timestamp at which the next day unlocks. CanPlayDay decides by day index and
 * time. HasCurrDay, HasNextDay and CurrDayIndex combine that check with DailyChallenge lookups,
 * and IsFinished checks the last configured day. A server snapshot replaces the state outright,
 * while a single result is merged in.
 */
using System;
using System.Collections.Generic;
using ObvoVan;


public class PlayerDailyChallenge : CDTOBase
{
    public long NextDayTS;
    /// <summary>
    /// Holds DailyChallengeStatus values as ints, and its count minus one is the latest started
    /// day.
    /// </summary>
    public List<int> Statuses = new List<int>();

    public PlayerDailyChallenge()
    {
        ServerClassName = "com.obvovan.masters.server.model.user.PlayerDailyChallenge";
    }

    public DateTime NextDay
    {
        get { return NextDayTS.LocalFromUTCTimestampMS(); }
    }

    /// <summary>
    /// An empty list counts as having day 0, and an unbeaten latest day always counts; a beaten one
    /// also needs CanPlayDay and challenge data.
    /// </summary>
    public bool HasCurrDay
    {
        get
        {
            if (Statuses == null || Statuses.Count == 0)
                return true;

            var currDay = Statuses.Count - 1;
            var currStatus = (DailyChallengeStatus) Statuses[currDay];
            if (currStatus == DailyChallengeStatus.NOT_BEATEN)
                return true;

            if (!CanPlayDay(currDay))
                return false;

            var challengeData = DailyChallenge.GetDailyChallengeForDay(currDay);
            return challengeData != null;
        }
    }

    /// <summary>
    /// Requires the latest day beaten, NextDayTS reached and challenge data for the following day.
    /// </summary>
    public bool HasNextDay
    {
        get
        {
            if (Statuses == null || Statuses.Count == 0)
                return true;

            var currDay = Statuses.Count - 1;
            var currStatus = (DailyChallengeStatus) Statuses[currDay];
            if (currStatus == DailyChallengeStatus.NOT_BEATEN)
                return false;

            var nextDay = currDay + 1;
            if (!CanPlayDay(nextDay))
                return false;

            var challengeData = DailyChallenge.GetDailyChallengeForDay(nextDay);
            return challengeData != null;
        }
    }

    /// <summary>
    /// Example: [1,0] gives 1; [1,1] gives 1 before NextDayTS, and afterwards gives 2 if day 2 has
    /// data, else -1.
    /// </summary>
    public int CurrDayIndex
    {
        get
        {
            if (Statuses == null || Statuses.Count == 0)
                return 0;

            var currDay = Statuses.Count - 1;
            var currStatus = (DailyChallengeStatus) Statuses[currDay];
            if (currStatus == DailyChallengeStatus.NOT_BEATEN)
                return currDay;

            if (CanPlayDay(currDay))
            {
                var challengeData = DailyChallenge.GetDailyChallengeForDay(currDay);
                return challengeData != null ? currDay : -1;
            }

            var nextDay = currDay + 1;
            var nextChallengeData = DailyChallenge.GetDailyChallengeForDay(nextDay);
            return nextChallengeData != null ? nextDay : -1;
        }
    }

    /// <summary>
    /// A CurrDayIndex of -1 counts as finished; otherwise the last configured day must not be
    /// NOT_BEATEN, and a GetNumMaxDay of zero gives false.
    /// </summary>
    public bool IsFinished
    {
        get
        {
            var error = CurrDayIndex == -1;
            if (error)
                return true;

            var last = false;
            var lastDay = DailyChallenge.GetNumMaxDay - 1;
            if (lastDay != -1)
                last = GetStatusForDay(lastDay) != DailyChallengeStatus.NOT_BEATEN;

            return last;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        Statuses = null;
    }

    /// <summary>
    /// A null list or an out-of-range day reads as NOT_BEATEN.
    /// </summary>
    public DailyChallengeStatus GetStatusForDay(int day)
    {
        var currCount = Statuses != null ? Statuses.Count : 0;
        if (day < 0 || day >= currCount)
            return DailyChallengeStatus.NOT_BEATEN;

        return (DailyChallengeStatus) Statuses[day];
    }

    /// <summary>
    /// Only day count-1 or day count qualify. A new day opens once now reaches NextDayTS, and the
    /// latest day closes only when it is beaten and NextDayTS has passed.
    /// </summary>
    public bool CanPlayDay(int day)
    {
        var currCount = Statuses != null ? Statuses.Count : 0;
        if (day != currCount && day != currCount - 1)
            return false;

        var timestamp = DateTime.UtcNow.GetUTCTimestampMS();
        if (day == currCount)
        {
            if (timestamp < NextDayTS)
                return false;
        }
        else
        {
            var status = GetStatusForDay(day);
            if (status != DailyChallengeStatus.NOT_BEATEN && timestamp >= NextDayTS)
                return false;
        }

        return true;
    }

    public void UpdateFrom(PlayerDailyChallenge server)
    {
        NextDayTS = server.NextDayTS;
        // Shares the server's list reference rather than copying it.
        Statuses = server.Statuses;
    }

    /// <summary>
    /// NextDayTS only moves forward. Example: with [1] and Day 3, the list pads to [1,0,0,0], then
    /// index 3 takes dto.Status.
    /// </summary>
    public void UpdateFrom(DailyChallengeResultDTO dto)
    {
        if (NextDayTS < dto.NextDayTS)
            NextDayTS = dto.NextDayTS;

        if (Statuses == null)
            Statuses = new List<int>();

        if (dto.Day >= Statuses.Count)
        {
            for (var d = Statuses.Count; d <= dto.Day; d++)
            {
                Statuses.Add((int) DailyChallengeStatus.NOT_BEATEN);
            }
        }

        Statuses[dto.Day] = dto.Status;
    }
}
