/*
 * Carries a room state, a game and the XP, money and card keys won; Destroy clears only the state
 * and the game.
 */
using System.Collections.Generic;

public class PlayersRoomParams 
{
    public PlayersRoomState PlayersRoomState;

    public Game Game;

    public int XPWon;
    public int MoneyPrimaryWon;
    public List<string> CardsWonKeys;

    public void Destroy()
    {
        PlayersRoomState = PlayersRoomState.NONE;
        Game = null;
    }
}
