using System;

/// <summary>
/// A ball of the data files: its category, its bonuses (thousandths, see toPCI) and its uses.
/// </summary>
[Serializable]
public class CBall : CImageEntity
{
	public int Category;
	public int BonusForcePCI;
	public int BonusPrecisionPCI;
	public int NumUses;
}
