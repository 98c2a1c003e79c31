using System;
using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;

/// <summary>
/// A pack of the data files, sold for real money through its store products (IAPs), offered
/// where Placement says while the player has one of ShowOnTags.
/// </summary>
[Serializable]
public class PackProduct : CEntity
{
	public PackProductType Type;
	public PackProductPlacementFlags Placement;
	public string TitleKey;
	public string GroupKey;
	public BallCategory FirstIAPBallCategory;
	public Color BodyColour;
	public Color TopColour;
	public List<string> ShowOnTags = new List<string>();
	public List<PackProductIAP> IAPs = new List<PackProductIAP>();

	public string GetLocalisedTitle()
	{
		return Localise.Get(TitleKey);
	}
}
