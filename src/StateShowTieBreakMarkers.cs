/*
 * Shows the tie-break result markers on the players' balls, then passes the sorted players to
 * "ResultsTieBreak". Begin makes the same player, game and level check as the other tie-break
 * states and then calls _showTieBreakMarkers. That method sorts the tie-break players by
 * TieBreakDistPC and asks each ball to show its marker at its rank. In a solo challenge the main
 * player's score text also counts up and then holds for a fixed wait. Otherwise a single wait
 * covers all the staggered marker animations. Both paths end in _onMarkerAnimationFinished, which
 * calls _nextState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using ObvoVan;

/// <summary>
/// State used when show the tie break marker
/// </summary>
public class StateShowTieBreakMarkers : StateUIBase<GameUIController>
{
    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    public StateShowTieBreakMarkers()
        : base("ShowTieBreakMarkers", "Game")
    {
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Enter the state
    /// </summary>
    /// <param name="arg">No param expected</param>
    /// --------------------------------------------------------------------------------------------
    public override void Begin(object arg)
    {
	    Player player = Main.instance.Player;
        m_game = player != null ? player.CurrGame : null;
        Level level = m_game != null ? m_game.CurrLevel : null;
        if (player == null || m_game == null || level == null)
        {
            FSM.ChangeState("Error", "[StateShowTieBreakMarkers] the player is null (" + (player == null) + "), the game is null (" + (m_game == null) + "), or the level is null (" + (level == null) + ")");
            return;
        }

        _showTieBreakMarkers();
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Leave the state
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    public override void End()
    {
        if (m_tween != null)
        {
            // Both handlers are removed because the tween may be in its count-up or its wait stage
            // when the state is left.
            m_tween.SignalOnFinished -= _onSoloAnimFinished;
            m_tween.SignalOnFinished -= _onMarkerAnimationFinished;
            Tween.Return(m_tween);
            m_tween = null;
        }

        m_game = null;
        m_players = null;
        m_isTxtAnimation = false;

        base.End();
    }

    public override void Update()
    {
        base.Update();

        if (m_tween != null && !m_tween.IsFinished)
        {
            // The tween is advanced by hand here, so its timing follows this state's Update calls.
            m_tween.Update();

            if (m_isTxtAnimation)
            {
                if (UI != null && UI.TieBreakUI != null &&
                        UI.TieBreakUI.TxtSoloTieBreakScore != null && !m_tween.IsDelayed)
                {
                    // The text is left untouched during the start delay, so the blank set in
                    // _showTieBreakMarkers stays until counting begins.
                    UI.TieBreakUI.TxtSoloTieBreakScore.text = ((int)m_tween.CurrValF).ToClientFloat().FormatFloat();
                }
            }
        }
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Goes to the next state
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    private void _nextState()
    {
        // m_players is null when the game returned no tie-break players.
        FSM.ChangeState("ResultsTieBreak", m_players);
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Shows the tie break markers
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    private void _showTieBreakMarkers()
    {
        // With no player list there is nothing to show, so the state moves on at once.
        List<GamePlayer> players = m_game != null ? m_game.GetPlayersInTieBreakTarget() : null;
        if (players == null)
        {
            _nextState();
            return;
        }

        // The sort changes the returned list itself, and that same list later goes to
        // "ResultsTieBreak".
        players.Sort(_sortByDistance);
        m_players = players;

        int markerId = 0;
        int markerCount = players != null ? players.Count : 0;
		Ball currentPlayerBall = null;
        int numMarkersWithBall = 0;
        int lastMarkerId = 0;
		for ( markerId = 0; markerId < markerCount; ++markerId)
		{
			// Players without a ball get no marker but still use up their rank. For example, with
			// three players where the second has no ball, markers are shown for ranks 0 and 2 out
			// of 3.
			currentPlayerBall = players[markerId].Ball;
            if (currentPlayerBall == null)
            {
                continue;
            }

            // markerCount counts every sorted player, including those without a ball.
            currentPlayerBall.ShowTieBreakResult(markerId, markerCount);
            ++numMarkersWithBall;
            // Because the loop runs in rank order, this ends up as the highest rank that has a
            // ball, and it sets the length of the wait below.
            lastMarkerId = markerId;
        }

        // The solo path does not check numMarkersWithBall, so it animates the score even when no
        // marker is shown.
        if (GameTypeExtension.IsSoloChallenge(m_game.TypeAsGameType))
        {
	        GamePlayer player = m_game.GetMainGamePlayer();
            if (m_tween == null) m_tween = Tween.Get();
            m_isTxtAnimation = true;
            m_tween.SignalOnFinished -= _onSoloAnimFinished;
            m_tween.SignalOnFinished += _onSoloAnimFinished;

            // The count-up starts at TotalScore multiplied by 1000 and ends at TotalScoreIForSolo,
            // using the same timing and delay constants as the markers.
            m_tween.TweenFloat(((float)player.TotalScore) * 1000, player.TotalScoreIForSolo, "easeOut", TieBreakMarker.ANIMATION_TIME_S, TieBreakMarker.DELAY_PER_POSITION_S);

            UI.TieBreakUI.gameObject.SetActive(true);
            UI.TieBreakUI.TxtSoloTieBreakScore.transform.parent.gameObject.SetActive(true);
            UI.TieBreakUI.TxtSoloTieBreakScore.color = player.Color.COLOR_BACKGROUND_DEFAULT;
            // The text is blanked so nothing appears before Update writes the first value after
            // the delay.
            UI.TieBreakUI.TxtSoloTieBreakScore.text = string.Empty;
        }
        else
        {
            // In the non-solo case, if no ball showed a marker there is nothing to wait for.
            if (numMarkersWithBall == 0)
            {
                _nextState();
                return;
            }
            if (m_tween == null) m_tween = Tween.Get();
            m_tween.SignalOnFinished -= _onMarkerAnimationFinished;
            m_tween.SignalOnFinished += _onMarkerAnimationFinished;
            // Waits until the last staggered marker has finished, e.g. a last marker at slot 2 waits
            // 2 × DELAY_PER_POSITION_S + ANIMATION_TIME_S.
            m_tween.TweenWait(lastMarkerId * TieBreakMarker.DELAY_PER_POSITION_S + TieBreakMarker.ANIMATION_TIME_S);
        }
    }

    /// <summary>
    /// Runs when the solo count-up ends. It writes the exact final score, then reuses
    /// _onMarkerAnimationFinished after a wait of ANIMATION_TIME_S, so both paths leave the state
    /// the same way.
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
        UI.TieBreakUI.TxtSoloTieBreakScore.text = m_game.GetMainGamePlayer().TotalScoreIForSolo.ToClientFloat().FormatFloat();

        if (m_tween == null) m_tween = Tween.Get();
        m_tween.SignalOnFinished -= _onMarkerAnimationFinished;
        m_tween.SignalOnFinished += _onMarkerAnimationFinished;
        m_tween.TweenWait(TieBreakMarker.ANIMATION_TIME_S);
    }

    /// <summary>
    /// The tween is returned before the state changes, so End finds nothing left to clean up.
    /// </summary>
    private void _onMarkerAnimationFinished(Tween tween)
    {
        if (m_tween != null)
        {
            m_tween.SignalOnFinished -= _onMarkerAnimationFinished;
            Tween.Return(m_tween);
            m_tween = null;
        }

        _nextState();
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Sorts the marker by distance
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    private int _sortByDistance(GamePlayer gp1, GamePlayer gp2)
    {
        // The order is ascending, so the player with the smallest TieBreakDistPC gets marker 0.
        return gp1.TieBreakDistPC.CompareTo(gp2.TieBreakDistPC);
    }

    private Game    m_game;
    private List<GamePlayer> m_players;
    private Tween   m_tween;
    private bool    m_isTxtAnimation;
}
