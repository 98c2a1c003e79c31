/*
 * Maps GOCFamilyType values to their CardsCollectFamilyEnum counterpart and to a prize key.
 * IsValid accepts only values strictly between NONE and TOTAL. GetPrizeKey relies on IsValid to
 * index the server prize-key table by family number and returns null for anything else.
 */
using UnityEngine;

public static class GOCFamilyTypeExtension
{
	// Get card families type
	public static CardsCollectFamilyEnum GetCorrespondantType(this GOCFamilyType type)
	{
		if (type == GOCFamilyType.TARGARYEN)
		{
			return CardsCollectFamilyEnum.FAMILY_1;
		}
		else if (type == GOCFamilyType.LANNISTER)
		{
			return CardsCollectFamilyEnum.FAMILY_2;
		}
		else if (type == GOCFamilyType.STARK)
		{
			return CardsCollectFamilyEnum.FAMILY_3;
		}
		else if (type == GOCFamilyType.TYRELL)
		{
			return CardsCollectFamilyEnum.FAMILY_4;
		}
		else if (type == GOCFamilyType.BARATHEON)
		{
			return CardsCollectFamilyEnum.FAMILY_5;
		}
		else if (type == GOCFamilyType.GREYJOY)
		{
			return CardsCollectFamilyEnum.FAMILY_6;
		}
		else if (type == GOCFamilyType.ARRYN)
		{
			return CardsCollectFamilyEnum.FAMILY_7;
		}
		
		// Any value outside the seven listed families, including NONE and TOTAL, falls through to
		// NONE.
		return CardsCollectFamilyEnum.NONE;
	}

	// Get if a family is valid
	public static bool IsValid( this GOCFamilyType type )	
	{
		return type > GOCFamilyType.NONE && type < GOCFamilyType.TOTAL;
	}

	// Get prize key for the specific family type.
	public static string GetPrizeKey( this GOCFamilyType type )
	{
		if ( IsValid(type) )
		{
			return ServerConstants.GAME_OF_CROWNS_FAMILY_PRIZE_KEYS[(int)type];
		}

		return null;
	}

} // class
