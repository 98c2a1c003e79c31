/*
 * Shows the daily player challenge as a row of day cells plus a larger panel for the current day,
 * all built from the player's daily challenge data. Init builds the view once. Show refuses to
 * open if that failed. The timer displayer calls _onResetLevels when the next day arrives, and it
 * rebuilds from fresh data. The Play button raises SignalOnPlayChallenge with the current day
 * index. When the current day is DOUBLED, the button closes the popup instead.
 */
using System.Collections.Generic;
using TMPro;
using ObvoVan;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupNewPlayerChallenge : GamePopup
{
    public delegate void SignalOnPlayChallengeHandler(int currDayIndex);

    /// <summary>
    /// This is raised from the Play button with the current day index. The popup does not hide
    /// itself here.
    /// </summary>
    public event SignalOnPlayChallengeHandler SignalOnPlayChallenge;

    public TextMeshProUGUI TxtPopupTitle;
    public Button BtnClose;

    public Button BtnPlay;

    public TextMeshProUGUI TxtPlay;

    public List<LevelChallengeDisplayer> Levels;

    public LevelChallengeDisplayer CurrentLevel;
    public TimerDisplayer CurrentLevelTimerDisplayer;
    public Image ImgCurrentLevel;
    public TextMeshProUGUI TxtCurrentDesc;
    public List<Sprite> LevelSprites;

    private bool m_isInited;

    /// <summary>
    /// This stays -1 until _initLevels copies the day from the player data.
    /// </summary>
    private int m_currDayIndex = -1;

    public override void Awake()
    {
        m_canBeSkipped = false;
        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if(BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }

        if(BtnPlay != null)
        {
            BtnPlay.onClick.RemoveAllListeners();
        }

        _cleanTimerSignal();
        SignalOnPlayChallenge = null;

        TxtPopupTitle = null;
        BtnClose = null;
        BtnPlay = null;
        TxtPlay = null;
        Levels = null;
        CurrentLevel = null;
        CurrentLevelTimerDisplayer = null;
        ImgCurrentLevel = null;
        LevelSprites = null;
        TxtCurrentDesc = null;
    }

    /// <summary>
    /// Only the first successful call does any work. Later refreshes go through _onResetLevels.
    /// Without player data the popup stays uninitialised, so Show hides it.
    /// </summary>
    public void Init()
    {
        if (m_isInited)
        {
            return;
        }

        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(_onClose);
        BtnPlay.onClick.RemoveAllListeners();
        BtnPlay.onClick.AddListener(_onPlay);

        TxtPopupTitle.text = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_RESULTS_TITLE);

        PlayerDailyChallenge pdc = Main.HasInstance && Main.instance.Player != null ? Main.instance.Player.DailyChallenge : null;

        if(pdc == null)
        {
            m_isInited = false;
            return;
        }
        _initLevels(pdc);

        m_isInited = true;
    }

    public override void Show()
    {
        // An uninitialised popup is hidden at once instead of opening with empty cells.
        if(!m_isInited)
        {
            _hideImmediately(true, true);
            return;
        }
        base.Show();
    }

    public override void OnPointerClickOnScreenBg()
    {
        
    }

    /// <summary>
    /// Unsubscribing on hide stops a finishing timer from rebuilding a popup that is no longer
    /// shown.
    /// </summary>
    protected override void _cleanUpForHide()
    {
        base._cleanUpForHide();
        _cleanTimerSignal();
    }


    private void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);
        Hide(useProgressiveDelayClosing: true);
    }

    private void _onPlay()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        if(SignalOnPlayChallenge != null)
        {
            SignalOnPlayChallenge(m_currDayIndex);
        }
    }

    /// <summary>
    /// This fills every day cell and then works out the description, button text, button action and
    /// countdown from the current day's status.
    /// </summary>
    private void _initLevels(PlayerDailyChallenge pdc)
    {
        int idx = 0;
        
        int maxDayIndex = DailyChallenge.GetNumMaxDay;

        m_currDayIndex = pdc.CurrDayIndex;
        for(idx = 0; idx < maxDayIndex; idx++)
        {
            DailyChallenge dc = DailyChallenge.GetDailyChallengeForDay(idx);
            if(dc == null)
            {
                // A missing day ends the whole method. The description, button and timer setup
                // below are then skipped as well.
                return;
            }

            if(m_currDayIndex == idx)
            {
                if(CurrentLevel != null)
                {
                    // Inside this branch idx equals m_currDayIndex, so the panel is always shown
                    // as current and never locked.
                    CurrentLevel.Init(dc.Prize, idx + 1, idx == m_currDayIndex, pdc.GetStatusForDay(idx), idx > m_currDayIndex);
                }

                if(LevelSprites != null && LevelSprites.Count > idx && ImgCurrentLevel != null)
                {
                    ImgCurrentLevel.sprite = LevelSprites[idx];
                }
            }

            // Days after the current one are locked, except day 0. With a current index of 2, days
            // 3 and later are locked and are labelled 4 and up. Levels must hold at least
            // maxDayIndex entries.
            Levels[idx].Init(dc.Prize, idx + 1, idx == m_currDayIndex, pdc.GetStatusForDay(idx), idx > m_currDayIndex && idx > 0);
        }

        string txtPlay = Localise.Get(LocaliseConstants.PLAY).ToUpper();

        bool currDayExists = pdc.HasCurrDay;
        // With no current day, the status falls back to NOT_BEATEN, which keeps the default
        // description.
        DailyChallengeStatus status = currDayExists ? pdc.GetStatusForDay(m_currDayIndex) : DailyChallengeStatus.NOT_BEATEN;

        string txtCurrDesc = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_ACHIEVE_PAR);

        if(status == DailyChallengeStatus.BEATEN)
        {
            txtCurrDesc = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_PAR_EXPLAIN_DESC);
        }
        else if( status == DailyChallengeStatus.DOUBLED)
        {
            txtCurrDesc = Localise.Get(LocaliseConstants.PLAYERCHALLENGE_PAR_SCORED);
        }

        if(CurrentLevel != null)
        {
            // This runs after the loop, so it replaces the day label that CurrentLevel.Init just
            // set.
            CurrentLevel.TxtDay.text = Localise.Get(LocaliseConstants.TEAM_DAILY_TITLE); 
        }
        
        TxtCurrentDesc.text = txtCurrDesc;

        // Resetting to _onPlay matters when a rebuild follows a DOUBLED state, which had rewired
        // the button to close.
        BtnPlay.onClick.RemoveAllListeners();
        BtnPlay.onClick.AddListener(_onPlay);

        if(pdc.NextDayTS > 0)
        {
            if(status == DailyChallengeStatus.BEATEN || status == DailyChallengeStatus.DOUBLED)
            {
                int nextIdx = m_currDayIndex + 1;
                if(nextIdx < maxDayIndex)
                {
                    Levels[nextIdx].InitTimer(pdc.NextDay);
                }

                CurrentLevelTimerDisplayer.Init(pdc.NextDay.GetUTCTimestampS() - System.DateTime.Now.GetUTCTimestampS(), Localise.Get(LocaliseConstants.PLAYERCHALLENGE_NEXT_IN), LocaliseConstants.PLAYERCHALLENGE_NEXT_IN_TAG);
                _cleanTimerSignal();
                // The old handler is removed first, so repeated rebuilds keep a single
                // subscription.
                CurrentLevelTimerDisplayer.SignalOnTimerHasFinished += _onResetLevels;
            }

            if(status == DailyChallengeStatus.BEATEN)
            {
                DailyChallenge dc = DailyChallenge.GetDailyChallengeForDay(m_currDayIndex);
                bool canDouble = dc != null ? dc.CanDoublePrize : false;
                if(canDouble)
                {
                    // This uses TextMeshPro rich text to shrink the longer label to 70% so it fits
                    // the button.
                    txtPlay = "<size=70%>"+ Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_DOUBLE_YOUR_REWARDS).ToUpper()+"</size>";
                }

            }

            if(status == DailyChallengeStatus.DOUBLED) //already done
            {
                txtPlay = Localise.Get(LocaliseConstants.OK);
                // A doubled day has nothing left to play, so the button just closes the popup.
                BtnPlay.onClick.RemoveAllListeners();
                BtnPlay.onClick.AddListener(_onClose);
            }
        }

        TxtPlay.text = txtPlay;
    }

    private void _onResetLevels()
    {
        // A disabled popup ignores the timer. It is rebuilt only while it is visible.
        if(!isActiveAndEnabled)
        {
            return;
        }

        PlayerDailyChallenge pdc = Main.HasInstance && Main.instance.Player != null ? Main.instance.Player.DailyChallenge : null;

        if(pdc == null)
        {
            return;
        }

        _cleanTimerSignal();
        _initLevels(pdc);
    }

    

    private void _cleanTimerSignal()
    {
        if(CurrentLevelTimerDisplayer != null)
        {
            CurrentLevelTimerDisplayer.SignalOnTimerHasFinished -= _onResetLevels;
        }
    }
}
