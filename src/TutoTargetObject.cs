using UnityEngine;

/// <summary>
/// What the AI aims at within an area of a tutorial level: a point, its facing (Scale, +1 or -1)
/// and its kind (State 0, 1 or 2).
/// </summary>
public class TutoTargetObject
{
	public Vector2 Position;
	public float Scale;
	public int State;
}
