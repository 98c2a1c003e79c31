/*
 * Maps a team and a group index to a ball key for the local database.
 */
using UnityEngine;
using ObvoVan.Gem;

public static class GolfMastersTeamTypeExtensions
{
    /// <summary>
    /// Groups 0, 1 and 2 pick the _5, _10 and _15 key, so USA with group 1 gives the USA _10 key.
    /// Any other group or team value returns null.
    /// </summary>
    public static string GetBallKey(this GolfMastersTeamType type, int group)
    {
        if (type == GolfMastersTeamType.EU && group == 0)
        {
            return "Ball.GolfMasters2019_EU_5";
        }
        else if (type == GolfMastersTeamType.USA && group == 0)
        {
            return "Ball.GolfMasters2019_USA_5";
        }
        else if (type == GolfMastersTeamType.EU && group == 1)
        {
            return "Ball.GolfMasters2019_EU_10";
        }
        else if (type == GolfMastersTeamType.USA && group == 1)
        {
            return "Ball.GolfMasters2019_USA_10";
        }
        else if (type == GolfMastersTeamType.EU && group == 2)
        {
            return "Ball.GolfMasters2019_EU_15";
        }
        else if (type == GolfMastersTeamType.USA && group == 2)
        {
            return "Ball.GolfMasters2019_USA_15";
        }

        return null;
    }
}
