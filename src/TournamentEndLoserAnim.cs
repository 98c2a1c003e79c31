/*
 * Runs an end-of-tournament sequence that presents the winner, as a state machine that its owner
 * advances by calling Update once per frame. StartAnim stores the winner and the gains and enters
 * START. Each state does its setup on the first Update after it is entered and advances on later
 * ones. A change written to m_nextState takes effect only at the end of that Update. The sequence
 * pauses, fades in the winner displayer at the centre, plays the defeat sound and shrinks it back
 * to its place, and shows the local player's gains. It then raises OnAnimFinished and returns to
 * IDLE. UI must be set before the fade-in state is reached.
 */
using ObvoVan;
using ObvoVan.Gem;
using UnityEngine;

class TournamentEndLoserAnim
{
    //State
    enum State
    {
        /// <summary>
        /// Keep the members in this order, because states advance with m_state + 1.
        /// </summary>
        IDLE,
        START,
        PAUSE_AT_START,
        FADEIN_PLAYER_CONTAINER,
        SCALE_DOWN_PLAYER_CONTAINER,
        SHOW_FINALIST_GAINS,
        FINISHED,
    }

    //Signals
    public delegate void SignalOnAnimFinished();
    /// <summary>
    /// Raised once from FINISHED, on the Update after the gains appear; Destroy removes all
    /// handlers.
    /// </summary>
    public event SignalOnAnimFinished OnAnimFinished;

    //UI
    public TournamentRoomUIController UI { get; set; }

    //Anim
    State m_prevState = State.IDLE;
    /// <summary>
    /// m_state is handled this frame and m_prevState was handled last frame. m_nextState is copied
    /// into m_state at the end of Update and is not reset, so a state repeats until it writes a new
    /// one.
    /// </summary>
    State m_state = State.IDLE;
    State m_nextState = State.IDLE;
    bool m_stateChanged = false;

    GamePlayer m_winner;
    long m_goldWon;
    long m_xpWon;

    /// <summary>
    /// These are set on entering the fade-in state. The displayer starts centred at scale 3,
    /// shrinks to 2 while fading in, then returns to its saved position at scale 1.
    /// </summary>
    Vector2 m_winnerDisplayerAnchPosCenter = Vector2.zero;
    Vector2 m_winnerDisplayerAnchPosNormal = Vector2.zero;
    RectTransform m_winnerDisplayerTransf;
    ObvoVan.Tween m_tweenWinnerDisplayer;
    float m_winnerDisplayerScaleOut = 0f;
    float m_winnerDisplayerScaleBig = 0f;
    float m_winnerDisplayerScaleNormal = 0f;

    ObvoVan.Tween m_tweenTimer;

    public void Destroy()
    {
        m_winner = null;
        m_winnerDisplayerTransf = null;
        OnAnimFinished = null;
        m_tweenTimer = null;
        UI = null;
    }

    public void StartAnim(GamePlayer winner, long goldWon, long xpWon)
    {
        // With no winner, nothing animates: m_state is left as it is and FINISHED is queued.
        // Starting from IDLE, the handlers run on the second Update.
        if (winner == null)
        {
            m_nextState = State.FINISHED;
            return;
        }

        m_winner = winner;
        m_goldWon = goldWon;
        m_xpWon = xpWon;
        m_state = State.START;
    }

    public void StopAnim()
    {
        // The pending next state is cleared too, or the next Update would carry the animation on.
        m_state = State.IDLE;
        m_nextState = State.IDLE;
    }

    public void Update()
    {
        // Entry is detected by comparing with the previous frame's state, so each branch below
        // runs its setup once per entry.
        if (m_state != m_prevState)
        {
            m_stateChanged = true;
        }

        if (m_state == State.IDLE)
        {
        }
        else if (m_state == State.START)
        {
            m_nextState = m_state + 1;
        }
        else if (m_state == State.PAUSE_AT_START)
        {
            // The first frame creates a tween from 0 to 1 that serves only as a timer. Later
            // frames advance it and move on when it reads exactly 1.
            if (m_stateChanged == true)
            {
                m_tweenTimer = new ObvoVan.Tween();
                m_tweenTimer.TweenFloat(0f, 1f, "easeIn", 1f, 0f);
            }
            else
            {
                m_tweenTimer.Update();

                if (m_tweenTimer.CurrValF == 1f)
                {
                    m_tweenTimer = null;
                    m_nextState = m_state + 1;
                }
            }
        }
        else if (m_state == State.FADEIN_PLAYER_CONTAINER)
        {
            if (m_stateChanged == true)
            {
                UI.WinnerDisplayer.SetPlayer(m_winner, false);
                // The displayer's placed anchored position is saved before moving it to the
                // centre, so the next state can return it there.
                m_winnerDisplayerTransf = (RectTransform)UI.WinnerDisplayer.transform;
                m_winnerDisplayerAnchPosNormal = m_winnerDisplayerTransf.anchoredPosition;
                m_winnerDisplayerAnchPosCenter = new Vector2(0f, 0f);
                m_winnerDisplayerScaleOut = 3f;
                m_winnerDisplayerScaleBig = 2f;
                m_winnerDisplayerScaleNormal = 1f;


                m_winnerDisplayerTransf.anchoredPosition = m_winnerDisplayerAnchPosCenter;
                m_winnerDisplayerTransf.localScale = new Vector3(m_winnerDisplayerScaleOut, m_winnerDisplayerScaleOut, 1f);
                // The winner displayer needs a CanvasGroup; its alpha starts at 0.
                UI.WinnerDisplayer.GetComponent<CanvasGroup>().alpha = 0f;

                m_tweenWinnerDisplayer = new ObvoVan.Tween(UI.WinnerDisplayer);
                m_tweenWinnerDisplayer.TweenFloat(0, 1f, "easeOut", 0.3f, 0f);
            }
            else
            {
                m_tweenWinnerDisplayer.Update();
                UI.WinnerDisplayer.GetComponent<CanvasGroup>().alpha = m_tweenWinnerDisplayer.CurrValF;

                // Alpha follows the tween while the scale goes from 3 to 2; at 0.5 the alpha is
                // 0.5 and the scale 2.5.
                float scale = Mathf.Lerp(m_winnerDisplayerScaleOut, m_winnerDisplayerScaleBig, m_tweenWinnerDisplayer.CurrValF);
                m_winnerDisplayerTransf.localScale = new Vector3(scale, scale, 1f);

                if (m_tweenWinnerDisplayer.CurrValF == 1f)
                {
                    m_tweenWinnerDisplayer = null;
                    m_nextState = m_state + 1;
                }
            }
        }
        else if (m_state == State.SCALE_DOWN_PLAYER_CONTAINER)
        {
            if (m_stateChanged == true)
            {
                SoundManager.PlaySound(Main.instance.MainSounds.SOUND_DEFEAT, 1f);
                UI.WinnerDisplayer.SetPlayer(m_winner, false);

                m_tweenWinnerDisplayer = new ObvoVan.Tween(UI.WinnerDisplayer);
                m_tweenWinnerDisplayer.TweenFloat(0, 1f, "easeOut", 0.5f, 1.2f);
            }
            else
            {
                m_tweenWinnerDisplayer.Update();
                // Moves from the centre back to the saved position while scaling from 2 to 1; at
                // 0.5 it is halfway, at scale 1.5.
                m_winnerDisplayerTransf.anchoredPosition = Vector2.Lerp(m_winnerDisplayerAnchPosCenter, m_winnerDisplayerAnchPosNormal, m_tweenWinnerDisplayer.CurrValF);

                float scale = Mathf.Lerp(m_winnerDisplayerScaleBig, m_winnerDisplayerScaleNormal, m_tweenWinnerDisplayer.CurrValF);
                m_winnerDisplayerTransf.localScale = new Vector3(scale, scale, 1f);

                if (m_tweenWinnerDisplayer.CurrValF == 1f)
                {
                    m_tweenWinnerDisplayer = null;
                    m_nextState = m_state + 1;
                }
            }
        }
        else if (m_state == State.SHOW_FINALIST_GAINS)
        {
            if (m_stateChanged == true)
            {
                // Gains go only to the finalist displayer keyed by the local player; if there is
                // none, the step still completes.
                PlayerTournamentDisplayer playerTournamentDisplayer = UI.getPlayerFinalistDisplayer(Main.instance.Player.Key);
                if (playerTournamentDisplayer != null)
                {
                    playerTournamentDisplayer.ShowGains(m_goldWon, m_xpWon);
                }
            }
            else
            {
                // The state is left on the next Update, one frame after the gains appear.
                m_nextState = m_state + 1;
            }
        }
        else if (m_state == State.FINISHED)
        {
            // Handlers run once, then the machine returns to IDLE until the next StartAnim.
            if (OnAnimFinished != null)
            {
                OnAnimFinished();
            }

            m_nextState = State.IDLE;
        }

        //Update states
        m_prevState = m_state;
        m_state = m_nextState;
        m_stateChanged = false;
    }
}
