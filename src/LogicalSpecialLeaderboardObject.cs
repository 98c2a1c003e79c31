/*
 * Plain data for one leaderboard row: separator flag, prize, group data and index.
 */
using UnityEngine;

public class LogicalSpecialLeaderboardObject
{
    public bool IsSeparator;
    public Prize Prize;
    public UserSpecialGroupsDTO UserSpecialGroupsDTO;
    public int Index;
}
