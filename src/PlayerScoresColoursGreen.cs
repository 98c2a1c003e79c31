/*
 * Replaces the background colours from PlayerScoresColoursBase with greens, reusing the default
 * shade for the dark and final-win backgrounds.
 */
using UnityEngine;

public class PlayerScoresColoursGreen : PlayerScoresColoursBase
{
    public PlayerScoresColoursGreen()
    {
        COLOR_BACKGROUND_DEFAULT = new Color(15f/255f, 135f/255f, 78f/255f);
        COLOR_BACKGROUND_LIGHT = new Color(58f/255f, 182f/255f, 110f/255f);
        COLOR_BACKGROUND_DARK = COLOR_BACKGROUND_DEFAULT;
        
        COLOR_BACKGROUND_SCORE_FINAL_WIN = COLOR_BACKGROUND_DEFAULT;
    }
}
