/*
 * Draws one day of the player challenge. Init sets the reward, the current, complete and locked
 * markers, and a localised day label. InitTimer turns the time left before the next day into a
 * radial fill amount.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ObvoVan;
using ObvoVan.Gem;

public class LevelChallengeDisplayer : MonoBehaviour
{
    public TextMeshProUGUI TxtDay;

    public SpinRewardElement RewardElement;

    public GameObject LockedDisplayer;
    public GameObject IcnComplete;

    public GameObject IcnCurrent;

    public Image ImgTimerFilled;

    /// <summary>
    /// dayIndex is printed as given, so callers pass a 1-based number. The complete icon shows for
    /// both BEATEN and DOUBLED.
    /// </summary>
    public void Init(Prize prize, int dayIndex, bool isCurrent, DailyChallengeStatus status, bool isLocked)
    {
        RewardElement.Init(prize);

        IcnCurrent.SetActive(isCurrent);
        IcnComplete.SetActive(status == DailyChallengeStatus.BEATEN || status == DailyChallengeStatus.DOUBLED);
        LockedDisplayer.SetActive(isLocked);

        string txt = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_DAY);
        txt = txt.Replace(LocaliseConstants.PLAYER_CHALLENGE_DAY_TAG, dayIndex + string.Empty);
        TxtDay.text = txt;
    }

    public void OnDestroy()
    {
        TxtDay = null;
        RewardElement = null;
        LockedDisplayer = null;
        IcnComplete = null;
        IcnCurrent = null;
        ImgTimerFilled = null;
    }

    public void InitTimer(DateTime nextDay)
    {
        if(ImgTimerFilled != null)
        {
            // A difference of 1800 between the two timestamps gives 0.5. Unity clamps fillAmount
            // to 0–1, so 3600 or more shows full.
            ImgTimerFilled.fillAmount = (nextDay.GetUTCTimestampS() - DateTime.Now.GetUTCTimestampS()) / 3600f;
        }
    }

}
