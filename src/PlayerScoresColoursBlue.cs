/*
 * Blue score colours: the constructor overwrites the base class colour fields.
 */
using UnityEngine;
using ObvoVan.Gem;

public class PlayerScoresColoursBlue : PlayerScoresColoursBase
{
    /* CONSTRUCTOR */

	public PlayerScoresColoursBlue() : base()
	{
        // Each channel is a 0–255 value divided by 255 to fit Color's 0–1 range, so 63 becomes
        // about 0.247.
        COLOR_BACKGROUND_DEFAULT = new Color(63.0f / 255.0f, 144.0f / 255.0f, 244.0f / 255.0f);
        COLOR_BACKGROUND_LIGHT = new Color(138.0f / 255.0f, 192.0f / 255.0f, 254.0f / 255.0f);
        // The dark and final-win backgrounds reuse the default blue.
        COLOR_BACKGROUND_DARK = COLOR_BACKGROUND_DEFAULT;

        COLOR_BACKGROUND_SCORE_FINAL_WIN = COLOR_BACKGROUND_DEFAULT;
    }
}
