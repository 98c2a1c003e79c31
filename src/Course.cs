using System;
using System.Collections.Generic;

/// <summary>
/// A course of the data files: the levels played one after another, and how many play it.
/// </summary>
[Serializable]
public class Course : CEntity
{
	public int NumPlayers;
	public List<string> Levels = new List<string>();
}
