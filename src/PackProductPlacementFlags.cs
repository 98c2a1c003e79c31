using System;

/// <summary>
/// Where a pack is offered; a pack may be offered in several places.
/// </summary>
[Flags]
public enum PackProductPlacementFlags
{
	NONE = 0,
	SHOP = 1 << 0,
	HOME = 1 << 1
}
