using System;

/// <summary>
/// A card of the data files: its kind and what it is worth.
/// </summary>
[Serializable]
public class Card : CImageEntity
{
	public int Type;
	public int TypeValue;
}
