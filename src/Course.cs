using System;

/// <summary>
/// A course of the data files: the holes of a game and how many play it.
/// </summary>
[Serializable]
public class Course : CEntity
{
	public int NumPlayers;
}
