/*
 * Shows a countdown in a TextMeshPro label and raises a finished signal after it reaches zero. An
 * Init overload stores the seconds and format options, draws the first text and activates the
 * object. Update then adds up frame time, and each time the current delay has passed it subtracts
 * that delay from the remaining seconds and redraws. From 3600 s upward it ticks every 60 s with
 * resolution 1 and symbols; below that it ticks every second with resolution 2 and no symbols. An
 * optional localised string has its tag replaced by the formatted time.
 */
using System;
using ObvoVan;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TimerDisplayer : MonoBehaviour {
    private const long M_SECONDS_REMAINING_FAST_UPDATE = 3600;
    private const int M_RESOLUTION_FAST_UPDATE = 2;
    private const int M_RESOLUTION_DEFAULT = 1;
    private const int M_DELAY_FAST_UPDATE = 1;
    private const int M_DELAY_DEFAULT = 60;
    public event SignalOnTimerHasFinishedHandler SignalOnTimerHasFinished;
    public TextMeshProUGUI TxtTimer;
    /// <summary>
    /// Stays -1 until an Init call sets it.
    /// </summary>
    private long m_secondsRemaining = -1;
    private bool m_timerIsStarted;
    private float m_currTime;
    /// <summary>
    /// Whole seconds between ticks, used both as the wait and as the amount subtracted.
    /// </summary>
    private int m_delayBeforeUpdate = -1;
    private int m_resolution = M_RESOLUTION_FAST_UPDATE;
    private bool m_useSymbols = true;
    private bool m_useSpaces = true;
    private bool m_shouldPadNumbers = true;
    private bool m_shouldPadFirstNumber = true;
    private bool m_shouldTrimEnd = true;
    private bool m_useSymbolsShort = true;
    private string m_textLoca;
    private string m_textLocaTag;
    public void Awake()
    {
    }
    public void OnDestroy()
    {
        this.SignalOnTimerHasFinished = null;
        this.TxtTimer = null;
        this.m_textLoca = null;
        this.m_textLocaTag = null;
    }
    public void Update()
    {
        if (!m_timerIsStarted)return;
        m_currTime += Time.deltaTime;
        #region delay
        // For example, with 3700 s left and a 60 s delay, ticks give 3640 and then 3580. That is
        // under 3600, so the timer switches to 1 s ticks.
        if (m_currTime >= m_delayBeforeUpdate)
        {
            // The tick that reaches 0 draws it and sets a 1 s delay, and the next tick stops. So 0
            // stays visible for about a second before the signal.
            if (m_secondsRemaining <= 0)
            {
                _stopTimer();
                return;
            }
            // Subtracting keeps the leftover fraction instead of dropping it.
            m_currTime -= m_delayBeforeUpdate;
            // Clamps a final partial step. For example, the detailed Init with 30 s waits 60 s and
            // then lands on 0.
            if ((m_secondsRemaining - m_delayBeforeUpdate) < 0)
            {
                m_secondsRemaining = 0;
            }
            else
            {
                m_secondsRemaining -= m_delayBeforeUpdate;
            }
            // Recomputed on every tick, so after the first tick the adaptive format replaces any
            // options given to the detailed Init.
            bool isSoon = m_secondsRemaining < M_SECONDS_REMAINING_FAST_UPDATE;
            m_resolution = isSoon ? M_RESOLUTION_FAST_UPDATE : M_RESOLUTION_DEFAULT;
            m_useSymbols = !isSoon;
            m_delayBeforeUpdate = isSoon ? M_DELAY_FAST_UPDATE : M_DELAY_DEFAULT;
            if (TxtTimer != null)
            {
                _setText(ObvoVan.DateTimeExtensions.FormatTime((int)m_secondsRemaining, m_resolution, m_useSymbols, m_useSpaces, m_shouldPadNumbers, m_shouldPadFirstNumber, m_shouldTrimEnd, m_useSymbolsShort));
            }
        }
        #endregion
    }
    public void Init(long seconds, string txtLoca, string txtLocaTag)
    {
        m_textLoca = txtLoca;
        m_textLocaTag = txtLocaTag;
        Init(seconds);
    }
    public void Init(long seconds)
    {
        m_secondsRemaining = seconds;
        // Zero hides the object without raising the signal. A negative value starts the timer,
        // which stops with the signal on the first tick.
        if (m_secondsRemaining == 0)
        {
            m_timerIsStarted = false;
            gameObject.SetActive(false);
            return;
        }
        bool isSoon = m_secondsRemaining < M_SECONDS_REMAINING_FAST_UPDATE;
        m_resolution = isSoon ? M_RESOLUTION_FAST_UPDATE : M_RESOLUTION_DEFAULT;
        m_useSymbols = !isSoon;
        m_useSpaces = true;
        m_shouldPadNumbers = true;
        m_shouldPadFirstNumber = true;
        m_shouldTrimEnd = false;
        m_useSymbolsShort = true;
        m_delayBeforeUpdate = isSoon ? M_DELAY_FAST_UPDATE : M_DELAY_DEFAULT;
        _setText(ObvoVan.DateTimeExtensions.FormatTime((int)m_secondsRemaining, m_resolution, m_useSymbols, m_useSpaces, m_shouldPadNumbers, m_shouldPadFirstNumber, m_shouldTrimEnd, m_useSymbolsShort));
        m_timerIsStarted = true;
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Uses the given format for the first text and a fixed 60 s first delay, whatever the
    /// remaining time.
    /// </summary>
    public void Init(long seconds, int resolution, bool useSymbols, bool useSpaces, bool shouldPadNumbers, bool shouldPadFirstNumber, bool shouldTrimEnd, bool useSymbolsShort)
    {
        m_secondsRemaining = seconds;
        if (m_secondsRemaining == 0)
        {
            m_timerIsStarted = false;
            this.gameObject.SetActive(false);
            return;
        }
        m_resolution = resolution;
        m_useSymbols = useSymbols;
        m_useSpaces = useSpaces;
        m_shouldPadNumbers = shouldPadNumbers;
        m_shouldPadFirstNumber = shouldPadFirstNumber;
        m_shouldTrimEnd = shouldTrimEnd;
        m_useSymbolsShort = useSymbolsShort;
        m_delayBeforeUpdate = M_DELAY_DEFAULT;
        _setText(ObvoVan.DateTimeExtensions.FormatTime((int)m_secondsRemaining, m_resolution, m_useSymbols, m_useSpaces, m_shouldPadNumbers, m_shouldPadFirstNumber, m_shouldTrimEnd, m_useSymbolsShort));
        m_timerIsStarted = true;
        this.gameObject.SetActive(true);
    }
    private void _stopTimer()
    {
        if (this.SignalOnTimerHasFinished != null)
        {
            this.SignalOnTimerHasFinished();
        }
        // Deactivating the object halts Update, while m_timerIsStarted stays true.
        this.gameObject.SetActive(false);
    }
    private void _setText(string time)
    {
        // Init(long) does not clear m_textLoca, so the text and tag from an earlier three-argument
        // Init keep applying.
        if (m_textLoca == null)
        {
            TxtTimer.text = time;
        }
        else
        {
            string txt = m_textLoca;
            txt = txt.Replace(m_textLocaTag, time);
            TxtTimer.text = txt;
        }
    }
    public delegate void SignalOnTimerHasFinishedHandler();
}
