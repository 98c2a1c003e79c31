using System.Collections.Generic;

/// <summary>
/// The tags the server set on the player, such as "cards_collect_event", and when the timed ones
/// end (UTC milliseconds).
/// </summary>
public class PlayerTags
{
	public List<string> Names = new List<string>();
	public Dictionary<string, long> TimedTags = new Dictionary<string, long>();

	public bool HasTag(string tag)
	{
		return Names.Contains(tag);
	}
}
