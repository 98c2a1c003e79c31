/*
 * One pooled leaderboard row that shows either a player entry or a rewards entry by switching
 * between its two child displayers. The list popup reuses it by calling the Init overload that
 * matches the row kind.
 */
using UnityEngine;

using ObvoVan.Gem;

/// <summary>
/// Leaderboard entry
/// </summary>
public class SpecialLeaderboardDisplayer : MonoBehaviour
{
    #region inspector
    public GeneralRankingPlayerDisplayer PlayerDisplayer;
    public SpecialLeaderboardRewardsDisplayer RewardsDisplayer;
    #endregion
    
    #region class methods
    public virtual void Awake()
    {
    }

    public virtual void OnDestroy()
    {
        PlayerDisplayer = null;
        RewardsDisplayer = null;
    }

    public virtual void Clear()
    {
        PlayerDisplayer.gameObject.SetActive(false);
        RewardsDisplayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Init the prize displayer
    /// </summary>
    public void Init(Prize prize, int index)
    {
        PlayerDisplayer.gameObject.SetActive(false);  
        RewardsDisplayer.gameObject.SetActive(true);  

        RewardsDisplayer.Init(prize, index);
    }

    /// <summary>
    /// Separator row: the rewards displayer is shown with no prize, the same as Init(null, index).
    /// </summary>
    public void Init(int index)
    {
        PlayerDisplayer.gameObject.SetActive(false);
        RewardsDisplayer.gameObject.SetActive(true);

        RewardsDisplayer.Init(null, index);
    }

    public void Init(UserSpecialGroupsDTO player, int index)
    {
        RewardsDisplayer.gameObject.SetActive(false);
        PlayerDisplayer.gameObject.SetActive(true);

        // For player rows the index is the overall rank, set before the player data.
        PlayerDisplayer.OverallRanking = index;
        PlayerDisplayer.SetPlayer(player);        
    }

    #endregion
}
