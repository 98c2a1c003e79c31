/*
 * During a tie break, decides whether the main camera should zoom toward PositionToZoom, waits for
 * the camera's zoom-finished signal, and then hands control to the next state. Begin chooses one
 * of three paths. Arriving from "ShowTieBreakGhost" reverses the earlier zoom. Otherwise group
 * games pick one candidate per group and other games use every player, and _checkForZoomPlayers
 * then decides whether to zoom. _nextState consumes a queue of state names passed as the Begin
 * argument, falling back to "ShowTieBreakMarkers", and End unsubscribes the camera handler and
 * clears the shared fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateZoomTieBreak : StateUIBase<GameUIController> {
    //------------------------------------------------------------------------------------------------------------------
    #region Constants
    //------------------------------------------------------------------------------------------------------------------
    private const float M_MIN_ZOOM_DIST_PC = 0.5f;
    #endregion // Constants

    //------------------------------------------------------------------------------------------------------------------
    #region Public members
    //------------------------------------------------------------------------------------------------------------------
    public Vector2 PositionToZoom;
    #endregion // Public memebers

    //------------------------------------------------------------------------------------------------------------------
    #region Private members
    //------------------------------------------------------------------------------------------------------------------
    private Game m_game;
    private bool m_shouldShowTieBreakResults;
    /// <summary>
    /// Queue of state names taken from the Begin argument; _nextState removes the head each time
    /// and passes the rest on as the next state's argument.
    /// </summary>
    private List<string> m_nextStatesNames;
    #endregion // Private members

    //------------------------------------------------------------------------------------------------------------------
    #region FSM State Overrides
    //------------------------------------------------------------------------------------------------------------------
    public StateZoomTieBreak() : base("ZoomTieBreak", "Game") { }
    public override void Begin(object arg) {
        // Only a null or an exact List<string> replaces the queue; an argument of any other type
        // leaves the current value, which is null initially and after End.
        if (arg == null || arg.GetType() == typeof(List<string>)) {
            m_nextStatesNames = (List<string>)arg;
        }

        CameraController camera = BMUI.PlayGameObjs != null ? BMUI.PlayGameObjs.MainCamera : null;
        if (camera != null) {
            camera.ManageZoom(true);
        }

        Player player = Main.instance.Player;
        m_game = player != null ? player.CurrGame : null;
        Level currLevel = m_game != null ? m_game.CurrLevel : null;
        if (player == null || m_game == null || currLevel == null) {
            // The message records which of the three references was missing, since any of them
            // would break the zoom checks below.
            FSM.ChangeState("Error", "[StateZoomTieBreak] the player is null (" + (player == null) + "), the game is null (" + (m_game == null) + "), or the level is null (" + (currLevel == null) + ")");
            return;
        }

        // Returning from the ghost state only reverses the earlier zoom, with no new eligibility
        // check.
        if (FSM.PrevState != null && FSM.PrevState.Name == "ShowTieBreakGhost") {
            _checkForZoomOut();
        } else {
            if (m_game.TypeAsGameType.IsGroupGame()) {
                _checkForZoomInGroup(m_game);
            } else {
                _checkForZoomInNormal(m_game);
            }
        }
    }
    public override void End() {
        if (BMUI.PlayGameObjs != null && BMUI.PlayGameObjs.MainCamera != null) {
            // Detaching here stops a zoom that finishes after this state has ended from still
            // calling _nextState.
            BMUI.PlayGameObjs.MainCamera.SignalOnZoomFinished -= _nextState;
        }
        m_game = null;
        m_nextStatesNames = null;
        base.End();
    }
    #endregion // FSM State Overrides

    //------------------------------------------------------------------------------------------------------------------
    private void _checkForZoomInGroup(Game game) {
        int len = game.Players != null ? game.Players.Count : 0;
        // Groups are rounded up, so 7 players with 2 per group gives ceil(3.5) = 4 groups, the
        // last one partial.
        int numGroups = Mathf.CeilToInt((float)len / game.TypeAsGameType.NumPlayersPerGroup());
        List<GamePlayer> playersToZoom = new List<GamePlayer>(numGroups);
        List<float> lowestDist = new List<float>(numGroups);
        for (int i = 0; i < numGroups; ++i) {
            playersToZoom.Add(null);
            // 10000 marks a group with no candidate yet; a group with no putted ball keeps a null
            // entry, which _checkForZoomPlayers skips.
            lowestDist.Add(10000f);
        }

        for (int i = 0; i < len; ++i) {
            GamePlayer gp = game.Players[i];
            if (gp == null || gp.Ball == null || gp.Ball.Status != BallStatus.PUTTED) { continue; }

            int groupIndex = gp.GroupIndex;
            // Negative distances are excluded, and the strict comparison keeps the earlier player
            // when two distances are equal. GroupIndex must fall within 0..numGroups-1.
            if (gp.TieBreakDistPC >= 0 && gp.TieBreakDistPC < lowestDist[groupIndex]) {
                playersToZoom[groupIndex] = gp;
                lowestDist[groupIndex] = gp.TieBreakDistPC;
            }
        }

        _checkForZoomPlayers(playersToZoom);
    }

    //------------------------------------------------------------------------------------------------------------------
    private void _checkForZoomOut() {
        // Removing before adding keeps exactly one subscription even if this path runs more than
        // once.
        BMUI.PlayGameObjs.MainCamera.SignalOnZoomFinished -= _nextState;
        BMUI.PlayGameObjs.MainCamera.SignalOnZoomFinished += _nextState;
        BMUI.PlayGameObjs.MainCamera.ZoomOnPositionBack();
    }

    //------------------------------------------------------------------------------------------------------------------
    private void _checkForZoomInNormal(Game game) {
        _checkForZoomPlayers(game.Players);
    }

    //------------------------------------------------------------------------------------------------------------------
    private void _checkForZoomPlayers(List<GamePlayer> players) {
        int numPlayersWhoHavePutted = 0;
        float minDist = float.MaxValue;

        // Solo challenges skip the count entirely, because they always zoom further down.
        if (!m_game.TypeAsGameType.IsSoloChallenge()) {
            int len = players != null ? players.Count : 0;
            for (int i = 0; i < len; ++i) {
                GamePlayer player = players[i];
                if (player != null && player.Ball != null && player.Ball.Status == BallStatus.PUTTED) {
                    // Only putted balls with a distance of at most 1 count toward a zoom. For
                    // example, distances 0.3, 0.8 and 1.4 count two players, so the camera zooms.
                    if (player.TieBreakDistPC <= 1f) {
                        ++numPlayersWhoHavePutted;
                    }

                    for (int j = 0; j < i; ++j) {
                        GamePlayer otherPlayer = players[j];
                        if (otherPlayer != null && otherPlayer.Ball != null && otherPlayer.Ball.Status == BallStatus.PUTTED) {
                            float distPC = Mathf.Abs(player.TieBreakDistPC - otherPlayer.TieBreakDistPC);
                            if (distPC < minDist) {
                                minDist = distPC;
                            }
                        }
                    }
                }
            }
        }

        bool didZoom = numPlayersWhoHavePutted > 1;           // Only need to zoom if two or more players are eligible for tie break.
        if (m_game != null && m_game.TypeAsGameType.IsSoloChallenge()) {
            didZoom = true;
        }

        // When zooming, the state advances only once the camera raises SignalOnZoomFinished;
        // otherwise it advances immediately.
        if (didZoom) {
            BMUI.PlayGameObjs.MainCamera.SignalOnZoomFinished -= _nextState;
            BMUI.PlayGameObjs.MainCamera.SignalOnZoomFinished += _nextState;
            BMUI.PlayGameObjs.MainCamera.ZoomOnPosition(PositionToZoom.x - 5f, PositionToZoom.y, 52f);
        } else {
            _nextState();
        }
    }

    //------------------------------------------------------------------------------------------------------------------
    private void _nextState() {
        string stateName = "ShowTieBreakMarkers";

        if (m_nextStatesNames != null && m_nextStatesNames.Count > 0) {
            stateName = m_nextStatesNames[0];
            m_nextStatesNames.RemoveAt(0);
        }
        // The shortened queue travels on so the next state can continue the chain. For example,
        // ["A","B"] moves to A carrying ["B"], and an empty or null queue moves to
        // "ShowTieBreakMarkers".
        FSM.ChangeState(stateName, m_nextStatesNames);
    }
}
