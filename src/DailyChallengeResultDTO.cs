/*
 * Holds a daily-challenge result: day, score, raw status, prize and next-day timestamp. The status
 * is stored as an int and cast on read. The two DOUBLED helpers split that status by the prize
 * multiplier.
 */
using UnityEngine;
using ObvoVan;

public class DailyChallengeResultDTO : CDTOBase
{
    public int Day      = -1;
    public int Score    = -1;

    public int Status;
    public DailyChallengeStatus StatusAsDailyChallengeStatus
    {
        get { return (DailyChallengeStatus)this.Status; }
    }

    public PrizeWon Prize;
    /// <summary>
    /// A multiplier above 1 counts here and exactly 1 counts in DidDoublePrizeAfterBeating. A null
    /// prize, or a multiplier of 0 or less, satisfies neither.
    /// </summary>
    public bool DidBeatAndDoublePrize
    {
        get
        {
            return (this.StatusAsDailyChallengeStatus == DailyChallengeStatus.DOUBLED)
                && this.Prize != null
                && this.Prize.Multiplier > 1;
        }
    }

    public bool DidDoublePrizeAfterBeating
    {
        get
        {
            return (this.StatusAsDailyChallengeStatus == DailyChallengeStatus.DOUBLED)
                && this.Prize != null
                && this.Prize.Multiplier == 1;
        }
    }

    public long NextDayTS;

    public DailyChallengeResultDTO()
    {
        this.ServerClassName = "com.obvovan.masters.server.event.dailychallenge.dto.DailyChallengeResultDTO";
    }

    public override void Destroy()
    {
        this.Prize = null;
    }
}
