using System.Collections.Generic;

/// <summary>
/// The tags the server set on the player, such as "cards_collect_event".
/// </summary>
public class PlayerTags
{
	public List<string> Names = new List<string>();

	public bool HasTag(string tag)
	{
		return Names.Contains(tag);
	}
}
