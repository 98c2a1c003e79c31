/*
 * Shows the player's previous best solo score, PreviousSolo, on the tie-break UI, then moves to
 * the next state. The score text counts up from PreviousSolo rounded down to a multiple of 1000 to
 * its exact value, then holds for a fixed wait. The flow runs from Begin to Update, which drives
 * the tween each frame, then to _onSoloAnimFinished, then _onWaitTween, then _nextState. A single
 * m_tween field is fetched with Tween.Get and handed back with Tween.Return at each stage. When
 * PreviousSolo is -1 nothing is shown and the state moves on at once. End hides the score widgets,
 * detaches both handlers and returns any tween that is still active.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using ObvoVan;
using ObvoVan.Gem;

public class StateShowTieBreakGhost : StateUIBase<GameUIController>
{
    public StateShowTieBreakGhost()
        : base("ShowTieBreakGhost", "Game")
    {
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Enter the state
    /// </summary>
    /// <param name="arg">The list of state names to pass to end of this state when we end this state.</param>
    /// --------------------------------------------------------------------------------------------
    public override void Begin(object arg)
    {
        // The exact type check accepts only null or a plain List<string>; any other argument
        // leaves m_nextStatesNames unchanged.
        if (arg == null || arg.GetType() == typeof(List<string>))
        {
            m_nextStatesNames = (List<string>)arg;
        }

        Player player = Main.instance.Player;
        m_game = player != null ? player.CurrGame : null;
        Level level = m_game != null ? m_game.CurrLevel : null;

        if (player == null || m_game == null || level == null)
        {
            FSM.ChangeState("Error", "[StateShowTieBreakGhost] the player is null (" + (player == null) + "), the game is null (" + (m_game == null) + "), or the level is null (" + (level == null) + ")");
            return;
        }

        if (PreviousSolo != -1)
        {
            int currentSolo = PreviousSolo;
            // Integer division truncates, so for example 12345 becomes 12000 and the count-up runs
            // from 12000 to 12345.
            currentSolo = (currentSolo / 1000) * 1000;
            UI.TieBreakUI.TxtSoloTieBreakScoreDesc.text = Localise.Get(LocaliseConstants.SOLOCHALLENGE_YOUR_BEST_SCORE);
            UI.TieBreakUI.TxtSoloTieBreakScoreDesc.color = m_game.GetMainGamePlayer().Color.COLOR_BACKGROUND_DEFAULT;
            UI.TieBreakUI.TxtSoloTieBreakScoreDesc.gameObject.SetActive(true);
            UI.TieBreakUI.gameObject.SetActive(true);
            UI.TieBreakUI.TxtSoloTieBreakScore.transform.parent.gameObject.SetActive(true);
            UI.TieBreakUI.TxtSoloTieBreakScore.color = m_game.GetMainGamePlayer().Color.COLOR_BACKGROUND_DEFAULT;
            UI.TieBreakUI.TxtSoloTieBreakScore.text = currentSolo.ToClientFloat().FormatFloat();
            UI.TieBreakUI.ShowPreviousTieBreak(m_game.CurrLevel, m_game.GetMainGamePlayer(), PreviousSolo);

            if (m_tween == null) m_tween = Tween.Get();
            // Removing the handler before adding it stops it being attached twice if this tween
            // already carries it.
            m_tween.SignalOnFinished -= _onSoloAnimFinished;
            m_tween.SignalOnFinished += _onSoloAnimFinished;
            m_tween.TweenFloat(currentSolo, PreviousSolo, "easeOut", TieBreakMarker.ANIMATION_TIME_S, TieBreakMarker.DELAY_PER_POSITION_S);
            // This flag lets Update rewrite the score text while the count-up is running.
            m_isTxtAnimation = true;
        }
        else
        {
            _nextState();
        }
    }
    
    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Leave the state
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    public override void End()
    {
        if (UI != null && UI.TieBreakUI != null)
        {
            if (UI.TieBreakUI.TxtSoloTieBreakScoreDesc != null)
            {
                UI.TieBreakUI.TxtSoloTieBreakScoreDesc.gameObject.SetActive(false);
            }
            if (UI.TieBreakUI.TxtSoloTieBreakScore != null)
            {
                UI.TieBreakUI.TxtSoloTieBreakScore.transform.parent.gameObject.SetActive(false);
            }
        }

        if (m_tween != null)
        {
            // Both handlers are removed because either the count-up or the wait may be in progress
            // when the state is left.
            m_tween.SignalOnFinished -= _onWaitTween;
            m_tween.SignalOnFinished -= _onSoloAnimFinished;
            Tween.Return(m_tween);
            m_tween = null;
        }

        m_game = null;
        m_isTxtAnimation = false;
        m_nextStatesNames = null;
        base.End();
    }

    public override void Update()
    {
        base.Update();

        if (m_tween != null && !m_tween.IsFinished)
        {
            m_tween.Update();

            // The text is not changed during the tween's start delay, so it keeps showing the
            // rounded start value until counting begins.
            if (m_isTxtAnimation &&
                UI != null && UI.TieBreakUI != null &&
                UI.TieBreakUI.TxtSoloTieBreakScore != null && !m_tween.IsDelayed)
            {
                UI.TieBreakUI.TxtSoloTieBreakScore.text = ((int)m_tween.CurrValF).ToClientFloat().FormatFloat();
            }
        }
    }

    /// <summary>
    /// Runs when the count-up ends. It returns that tween and writes the exact PreviousSolo to the
    /// text, whatever value was last shown, then starts a fresh tween that waits ANIMATION_TIME_S.
    /// </summary>
    private void _onSoloAnimFinished(Tween tween)
    {
        if (m_tween != null)
        {
            m_tween.SignalOnFinished -= _onSoloAnimFinished;
            Tween.Return(m_tween);
            m_tween = null;
        }

        m_isTxtAnimation = false;
        UI.TieBreakUI.TxtSoloTieBreakScore.text = PreviousSolo.ToClientFloat().FormatFloat();

        if (m_tween == null) m_tween = Tween.Get();
        m_tween.SignalOnFinished -= _onWaitTween;
        m_tween.SignalOnFinished += _onWaitTween;
        m_tween.TweenWait(TieBreakMarker.ANIMATION_TIME_S);
    }

    /// <summary>
    /// Runs when the wait ends; it releases the tween before the state changes.
    /// </summary>
    private void _onWaitTween(Tween tween)
    {
        if (m_tween != null)
        {
            m_tween.SignalOnFinished -= _onWaitTween;
            Tween.Return(m_tween);
            m_tween = null;
        }

        _nextState();
    }

    /// <summary>
    /// Takes the first name in the list as the next state and passes the rest of the list on as
    /// that state's argument; for example ["A","B"] goes to "A" with ["B"]. A null or empty list
    /// goes to "WaitForServerMsg".
    /// </summary>
    private void _nextState()
    {
        string stateName = "WaitForServerMsg";
        if (m_nextStatesNames != null && m_nextStatesNames.Count > 0)
        {
            stateName = m_nextStatesNames[0];
            m_nextStatesNames.RemoveAt(0);
        }
        FSM.ChangeState(stateName, m_nextStatesNames);
    }

    private Game                m_game;
    /// <summary>
    /// A value of -1 means there is no previous score; it must be set before Begin for the ghost to
    /// show.
    /// </summary>
    public int                PreviousSolo = -1;
    private Tween               m_tween;
    private bool                m_isTxtAnimation;
    private List<string>        m_nextStatesNames;
    private bool                m_isWaiting;
}
