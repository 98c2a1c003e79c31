/*
 * Plays a rank change: the rank container slides from its placed position to the centre, shows the
 * old rank, and one second later animates to the new rank. When the rank drops and the player save
 * has not yet recorded it, a one-time text about losing notches is set, saved as seen, and faded
 * in. While that text is up, the panel stays until a caller invokes Hide, which is blocked for its
 * first two seconds. Otherwise the panel hides itself. Hide slides the container back and later
 * sets IsFinished, which callers can poll.
 */
using System;
using System.Collections;
using ObvoVan;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class RankUpdateDisplayer : MonoBehaviour
{
    public Animator Animator;
    public RectTransform RankContainer;
    public PlayerRankingDisplayer RankingDisplayer;
    public bool IsFinished;
    /// <summary>
    /// Keeps values that were saved under the old field names when the scene or prefab loads.
    /// </summary>
    [FormerlySerializedAs("TxtMaxRank")]
    public Text TxtRankInfo;
    [FormerlySerializedAs("FadingTxtMaxRank")]
    public FadingComponent FadingTxtRankInfo;
    
    /// <summary>
    /// Stops Hide from running twice after a single Init.
    /// </summary>
    private bool m_hidden;
    private Vector3 m_originPosition;
   
    /// <summary>
    /// True when Init set the one-time notch text; it makes the text fade in and turns off the
    /// automatic hide.
    /// </summary>
    private bool m_isShowingRankInfoText;
    /// <summary>
    /// While false, Hide does nothing. Init clears it only when the text is shown, and _updateRank
    /// sets it again two seconds in.
    /// </summary>
    private bool m_canHide;

    /// <summary>
    /// Set this before Init. Init records the resulting local position as the point the container
    /// slides in from and back to.
    /// </summary>
    public Vector3 AnimationStartPosition
    {
        set { RankContainer.transform.position = value; }
    }

    public void OnDestroy()
    {
        Animator = null;
        RankContainer = null;
        RankingDisplayer = null;
        TxtRankInfo = null;
        FadingTxtRankInfo = null;
    }

    public void Init(PlayerRank oldRank, PlayerRank newRank)
    {
        RankingDisplayer.ShouldPlaySounds = true;
        gameObject.SetActive(true);
        
        m_originPosition = RankContainer.localPosition;
        
        m_isShowingRankInfoText = false;
        m_canHide = true;
        // A reused displayer starts over: shown, unfinished, its warning text ready to fade in.
        m_hidden = false;
        IsFinished = false;
        FadingTxtRankInfo.gameObject.SetActive(true);

        // Only a lower rank (Compare below zero) can trigger the message, and only if the save has
        // not already recorded it.
        if (PlayerRank.Compare(newRank, oldRank) < 0)
        {
            PlayerSave playerSave = PlayerSave.Get();

            if (!playerSave.HasSeenLostNotchPerMatchMsg)
            {
                Rank firstRankToLose = RankHelper.GetFirstRankToLoseNotches();
                
                // Falls back to the old rank; if that is null too, the number shown is 0.
                if (firstRankToLose == null)
                {
                    firstRankToLose = oldRank.Rank;
                }

                int rankNum = firstRankToLose != null ? firstRankToLose.DisplayNum : 0;

                string textWithTags = Localise.Get(LocaliseConstants.RANKING_NOW_YOU_CAN_LOSE);
                textWithTags = textWithTags.Replace(LocaliseConstants.RANKING_NOW_YOU_CAN_LOSE_TAG_NUM, rankNum + string.Empty);
                TxtRankInfo.text = textWithTags;
                
                m_isShowingRankInfoText = true;
                m_canHide = false;

                // Saved straight away, so any later rank drop skips this block.
                playerSave.HasSeenLostNotchPerMatchMsg = true;
                playerSave.Save();
            }
        }
        
        Vector3 centerPos = new Vector2(0, 0);
        // The slide to the centre waits 0.33 seconds and then takes 0.33 seconds, running
        // alongside the rank sequence started next.
        StartCoroutine(_move(RankContainer, m_originPosition, centerPos, 0.33f, 0.33f));
        StartCoroutine(_updateRank(oldRank, newRank));
    }

    public void Hide()
    {
        if (m_hidden || !m_canHide)
        {
            return;
        }

        // Set first, so a second call from the timer or from a caller returns at once.
        m_hidden = true;
        RankingDisplayer.StopAnimation();
        Animator.SetTrigger("hide");
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_GAIN_END, 1f);

        Vector3 centerPos = new Vector2(0, 0);
        StartCoroutine(_move(RankContainer, centerPos, m_originPosition, 0f, 0.25f));

        // IsFinished turns true 0.5 seconds after Hide, once the 0.25 second slide back is done.
        // The info text is also reset to invisible and inactive for the next Init.
        StartCoroutine(_setIsFinishedAfterDelay(0.5f));
    }

    private void _onRankingIsShowing()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_DISPLAY_RANK, 1f);
    }

    private IEnumerator _setIsFinishedAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        FadingTxtRankInfo.Alpha = 0;
        FadingTxtRankInfo.gameObject.SetActive(false);
        IsFinished = true;
    }

    /// <summary>
    /// Timeline from Init: the old rank appears at 0 s, the new rank at 1 s, Hide is allowed from 2
    /// s, and the panel hides itself at 4 s unless the info text is showing.
    /// </summary>
    private IEnumerator _updateRank(PlayerRank oldRank, PlayerRank newRank)
    {
        RankingDisplayer.SetPlayerRank(oldRank);
        yield return new WaitForSeconds(1f);
        RankingDisplayer.UpdateRank(oldRank, newRank);

        if (m_isShowingRankInfoText)
        {
            FadingTxtRankInfo.enabled = true;
        }

        yield return new WaitForSeconds(1f);
        m_canHide = true;

        yield return new WaitForSeconds(2f);
        if (!m_isShowingRankInfoText)
        {
            Hide();
        }
    }

    /// <summary>
    /// At half the duration the target sits halfway. Lerping through Vector2 sets the local z to 0.
    /// The loop stops if the target is destroyed, and the final assignment sets the exact end point
    /// even when the loop never ran.
    /// </summary>
    private IEnumerator _move(RectTransform target, Vector3 start, Vector3 end, float delay, float duration)
    {
        yield return new WaitForSeconds(delay);

        float clock = 0f;
        while (target != null && clock < duration)
        {
            clock += Time.deltaTime;
            target.localPosition = Vector2.Lerp(start, end, Mathf.Clamp01(clock / duration));
            yield return null;
        }
        if (target != null)
        {
            target.localPosition = end;
        }
    }
}
