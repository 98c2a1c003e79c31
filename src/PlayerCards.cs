using System.Collections.Generic;

/// <summary>
/// The cards the player owns, by key, in the order they were won.
/// </summary>
public class PlayerCards
{
	public List<string> Keys = new List<string>();

	public string GetFirstCardKey()
	{
		return Keys.Count > 0 ? Keys[0] : null;
	}
}
