using System;
using System.Collections.Generic;

/// <summary>
/// A special event of the data files: when it ends and the keys of its prizes.
/// </summary>
[Serializable]
public class Special : CEntity
{
	public DateTime End;
	public List<string> Prizes = new List<string>();
}
