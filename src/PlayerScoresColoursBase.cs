using UnityEngine;

/// <summary>
/// A player's colour set on the score screens; each palette sets its colours in its constructor.
/// </summary>
public class PlayerScoresColoursBase
{
	public Color COLOR_BACKGROUND_DEFAULT;
	public Color COLOR_BACKGROUND_LIGHT;
	public Color COLOR_BACKGROUND_DARK;
	public Color COLOR_BACKGROUND_SCORE_FINAL_WIN;
}
