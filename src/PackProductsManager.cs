using System.Collections.Generic;
using ObvoVan.Gem;

/// <summary>
/// The packs of the data files, held as Main.instance.PackProductsManager: those of a kind offered
/// in a place, to a player who has one of their tags (or to all, for a pack without tags).
/// </summary>
public class PackProductsManager
{
	public PackProduct GetFirstPack(PackProductType type, PackProductPlacementFlags placement)
	{
		List<PackProduct> packs = GetAllPromoPerType(type, placement);
		return packs.Count > 0 ? packs[0] : null;
	}

	public List<PackProduct> GetAllPromoPerType(PackProductType type, PackProductPlacementFlags placement)
	{
		Player player = Main.instance.Player;
		return LocalDB.GetByLocation<PackProduct>("PackProduct.", pack => pack.Type == type && pack.Placement.Contains(placement)
			&& (pack.ShowOnTags.Count == 0 || pack.ShowOnTags.Exists(tag => player != null && player.Tags.HasTag(tag))));
	}
}
