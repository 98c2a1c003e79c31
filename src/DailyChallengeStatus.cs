/// <summary>
/// Per-day outcome stored as int; TOTAL equals the three states' count.
/// </summary>
public enum DailyChallengeStatus
{
    NOT_BEATEN = 0,
    BEATEN,
    DOUBLED,
    TOTAL
};
