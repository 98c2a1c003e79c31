using System;

/// <summary>
/// A rank of the ranking, from the data files: its number as shown, and whether a lost game costs
/// a notch from it on.
/// </summary>
[Serializable]
public class Rank : CEntity
{
	public int DisplayNum;
	public bool CanLoseNotches;
}
