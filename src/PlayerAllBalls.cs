using System.Collections.Generic;

/// <summary>
/// The balls the player owns, by key.
/// </summary>
public class PlayerAllBalls
{
	public List<string> Keys = new List<string>();

	public bool HasBall(string ballKey)
	{
		return Keys.Contains(ballKey);
	}
}
