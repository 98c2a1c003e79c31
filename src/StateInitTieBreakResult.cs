/*
 * Sends the game from the tie-break result start to the tie-break zoom or to waiting for the
 * server. On entry it looks up the current player, their game and that game's level through
 * Main.instance. If any of the three is missing it goes to the "Error" state, and the message says
 * which one was null. Otherwise it goes to "ZoomTieBreak" when the tie-break UI and its score
 * animation exist, and to "WaitForServerMsg" when they don't.
 */
using UnityEngine;

/// <summary>
/// State used when init the tie break result
/// </summary>
public class StateInitTieBreakResult : StateUIBase<GameUIController>
{
    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    public StateInitTieBreakResult()
        : base("InitTieBreakResult", "Game")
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
        // The game and level lookups each depend on the one before, so a null at any step makes
        // the later ones null too, and the guard below catches them all.
        m_game = player != null ? player.CurrGame : null;
        Level level = m_game != null ? m_game.CurrLevel : null;
        if (player == null || m_game == null || level == null)
        {
            FSM.ChangeState("Error", "[StateInitTieBreakResult] the player is null (" + (player == null) + "), the game is null (" + (m_game == null) + "), or the level is null (" + (level == null) + ")");
            return;
        }
     
        // Both the UI and its animation must be present, because the zoom state relies on the
        // score animation.
        if (UI.TieBreakUI != null && UI.TieBreakUI.TieBreakScoreAnim != null)
        {
            FSM.ChangeState("ZoomTieBreak", null);
        }
        else
        {
            FSM.ChangeState("WaitForServerMsg", null);
        }
    }

    /// --------------------------------------------------------------------------------------------
    /// <summary>
    /// Leave the state
    /// </summary>
    /// --------------------------------------------------------------------------------------------
    public override void End()
    {
        // Clearing the cached game means a later Begin always looks it up again.
        m_game = null;

        base.End();
    }

    private Game m_game;
}
