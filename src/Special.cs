using System;
using System.Collections.Generic;

/// <summary>
/// A special event of the data files: its kind, the kind of game it is played in, when it runs
/// (UTC) and the keys of its prizes.
/// </summary>
[Serializable]
public class Special : CEntity
{
	public SpecialType Type;
	public GameType GameType;
	public DateTime Start;
	public DateTime End;
	public List<string> Prizes = new List<string>();
}
