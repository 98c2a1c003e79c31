/// <summary>
/// NONE takes 0, so TOTAL is 3 and counts NONE too.
/// </summary>
public enum GolfMastersTeamType
{
    // ReSharper disable once InconsistentNaming
    NONE = 0,
    EU,
    USA,
    TOTAL
};
