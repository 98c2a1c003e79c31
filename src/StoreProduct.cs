using System;

/// <summary>
/// A product sold for real money in the platform's store, from the data files; Type 2 is a pack
/// promotion. Products sort by their key.
/// </summary>
[Serializable]
public class StoreProduct : CEntity, IComparable<StoreProduct>
{
	public string ProductID;
	public string Price;
	public string CurrencyCode;
	public int Type;
	public int Amount;

	public int CompareTo(StoreProduct other)
	{
		return string.CompareOrdinal(Key, other.Key);
	}

	public override string ToString()
	{
		return "[StoreProduct " + ProductID + ", " + Price + " " + CurrencyCode + "]";
	}
}
