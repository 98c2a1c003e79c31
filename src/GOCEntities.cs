using System;
using System.Collections.Generic;
using UnityEngine;
using ObvoVan;

/* ------------------------------------------------------------

  GOCCard
  Component for a GOC Card

------------------------------------------------------------ */
[Serializable]
public class GOCCard : CImageEntity
{
	public int	Rarity;
	public int 	Cost;
	public int 	Worth;
	public int	Family		= -1; // GOCFamily.

	public GOCCard()
	{
		ServerClassName		= "com.obvovan.masters.server.model.gameofcrowns.GOCCard";
		SpritesheetPath 	= "Spritesheets/";
		KeyLocation 		= "GOCCard.";
	}

	// Grabber : family as type specific
	public GOCFamilyType FamilyAsGOCFamilyType
	{
		get
		{
			// No range check here; pair with IsValid before indexing families by this value.
			return (GOCFamilyType)this.Family;
		}
	}

	// Grabber : rarity as type specific
	public CardRarity RarityAsCardRarity
	{
		get
		{
			return (CardRarity)this.Rarity;
		}
	}

	public override string ToString()
	{
		return "[GOCCard key: " + this.Key + ", family: " + this.FamilyAsGOCFamilyType + ", rarity: " + this.RarityAsCardRarity + ", cost: " + this.Cost + ", worth: " + this.Worth + "]";
	}

} // class


/* ------------------------------------------------------------

  PlayerGOCCards
  Component for a player's total cards.

------------------------------------------------------------ */
public class PlayerGOCCards : CEntity
{
	public int 					Points;
	public List<PlayerGOCFamily>	Families;
	public bool					Claimed; // whether the player has claimed the all-families complete bonus.

	public PlayerGOCCards()
	{
		ServerClassName = "com.obvovan.masters.server.model.gameofcrowns.PlayerGOCCards";
	}

	// Grabber : IsAllFinished
	public bool IsAllFinished
	{
		get {
			// Throws if Families is null; call EnsureFamilies first. An empty list counts as all
			// finished.
			int toR	= this.Families.Count;
			for ( int n = 0; n < toR; n++ )
			{
				if ( !this.Families[n].IsFinished ) return false;
			}
			return true;
		}
	}


	// Destroy
	public override void Destroy()
	{
		base.Destroy();

		// Families may still be null if EnsureFamilies never ran, so guard before destroying each
		// one.
		if ( this.Families != null )
		{
			int toR	= this.Families.Count;
			for ( int n = 0; n < toR; n++ )
			{
				this.Families[n].Destroy();
			}
			this.Families = null;
		}
	}	

	// Get family. May be null.
	public PlayerGOCFamily GetPlayerGOCFamily( GOCFamilyType family )
	{
		PlayerGOCFamily toReturn = null;

		if ( this.Families != null && (int)family >= 0 && (int)family < this.Families.Count )
		{
			toReturn = this.Families[(int)family];
		}

		return toReturn;
	}


	// Get the current number of cards player has for specific card.
	public int GetCurrNumCards( GOCCard card )
	{
		// Indexes by the card's family directly, so a card with Family -1 throws here.
		PlayerGOCFamily family = this.Families[card.Family];
		return family.GetCurrNum(card);
	}

	// Get the max number of cards player can collect for specific card.
	public int GetMaxNumCards( GOCCard card )
	{
		// The max depends only on rarity, so every card of one rarity shares the same cap.
		return CardRarityExtensions.GetGOCRarityMax(card.RarityAsCardRarity);
	}

	// Set the number of cards for specific card.
	public void SetCardsNum( GOCCard card, int num )
	{
		int max = this.GetMaxNumCards(card);

		// Clamps to 0..max, so server totals outside that range are stored at the edge, never
		// beyond.
		num = ( num < 0 )? 0 : ( num > max )? max :  num;
		PlayerGOCFamily family = this.Families[card.Family];

		family.SetNumCards(card, num);
	}

	// Add cards. Returns number added.
	public int AddCards( GOCCard card, int num )
	{
		PlayerGOCFamily family = this.Families[card.Family];

		return family.AddCards(card, num);
	}

	// Add cards. Returns number added.
	public int AddCards( List<string> cardKeys )
	{
		// A null list is treated as empty and returns 0.
		int len 		= ( cardKeys != null )? cardKeys.Count : 0;
		int numAdded 	= 0;

		for ( int n = 0; n < len; n++ )
		{
			GOCCard card			= Gem.LocalDB.Get<GOCCard>(cardKeys[n]);
			if ( card != null)
			{
				// Each key adds at most one card, and unknown keys are skipped, so the return can
				// be less than the list count.
				numAdded += this.AddCards(card, 1);
			}
		}

		return numAdded;
	}

	// Add cards
	public void AddCards( Dictionary<string, int> cards )
	{
		// Enumerating a struct enumerator directly and disposing it avoids foreach boxing; cards
		// must not be null.
		Dictionary<string, int>.Enumerator entries	= cards.GetEnumerator();

		while ( entries.MoveNext() )
		{
			string key		    = entries.Current.Key;
			int val				= entries.Current.Value;
			GOCCard card		= Gem.LocalDB.Get<GOCCard>(key);
			if ( card != null)
			{
				this.AddCards(card, val);
			}
		} // while (entries)
		entries.Dispose();
	}

	// Can player claim prize for finishing a specific family?
	public bool CanClaimFamilyComplete( GOCFamilyType family )
	{
		PlayerGOCFamily fam = this.Families[(int)family];
		return fam.CanClaimComplete;
	}

	// Claim (set as claimed) the family complete.
	public void ClaimFamilyComplete( GOCFamilyType family )
	{
		PlayerGOCFamily fam	= this.Families[(int)family];
		fam.Claimed			= true;
	}

	// Can player claim prize for finishing all families?
	public bool CanClaimAllFamiliesComplete()
	{
		// The all-families prize can only be claimed once, tracked apart from each family's own
		// flag.
		return this.IsAllFinished && !this.Claimed;
	}

	// Claim (set as claimed) the all families complete.
	public void ClaimAllFamiliesComplete()
	{
		this.Claimed			= true;
	}

	// Get the cost for cards.
	public int GetCostForCards( GOCCard card, int numToBuy )
	{
		// Caps the count at the rarity max, for example cost 20 with 5 wanted but max 3 gives 60.
		int max	= this.GetMaxNumCards(card);
		if ( max < numToBuy )
		{
			numToBuy = max;
		}

		return card.Cost * numToBuy;
	}

	// Can player buy numToBuy amount of cards?
	public bool CanAfford( GOCCard card, int numToBuy )
	{
		int total	= this.GetCostForCards(card, numToBuy);
		return ( total <= this.Points );
	}

	// Ensures families are available.
	public void EnsureFamilies()
	{
		// Seven families, matching the range accepted by GOCFamilyTypeExtension.IsValid.
		int goc_families	= (int)GOCFamilyType.TOTAL;

		if ( this.Families == null )
		{
			this.Families = new List<PlayerGOCFamily>(goc_families);
		}

		// Pads missing families with empty ones so index lookups by family value stay in range;
		// extra entries are kept.
		if ( this.Families.Count < goc_families )
		{
			for ( int n = this.Families.Count; n < goc_families; n++ )
			{
				this.Families.Add( new PlayerGOCFamily() );
			}
		}
	}


} // class


/* ------------------------------------------------------------

  PlayerGOCFamily
  Component for a player's family cards

------------------------------------------------------------ */
public class PlayerGOCFamily : CDTOBase
{
	public int 	NumCommon;
	public int 	NumRare;
	public int 	NumLegendary;

	public bool	Claimed; // Whether the player has claimed completing this family.

	public PlayerGOCFamily()
	{
		ServerClassName = "com.obvovan.masters.server.model.gameofcrowns.PlayerGOCFamily";
	}

	// Grabber : IsFinished (Total amt cards collected for family = 45).
	public bool IsFinished
	{
		get {
			// Counts are summed across rarities, so completion is reached at 45 cards total
			// regardless of the mix.
			int numFound	= this.NumCommon + this.NumRare + this.NumLegendary;
			int numTotal	= 45;
			return numFound >= numTotal;
		}
	}

	// Grabber : CanClaimComplete
	public bool CanClaimComplete
	{
		get {
			return !this.Claimed && this.IsFinished;
		}
	}

	// Get the current number of cards for a specific card.
	public int GetCurrNum( GOCCard card )
	{
		if ( card.RarityAsCardRarity == CardRarity.COMMON ) 
		{
			return this.NumCommon;
		}
		else if ( card.RarityAsCardRarity == CardRarity.RARE )
		{
			return this.NumRare;
		}
		else if ( card.RarityAsCardRarity == CardRarity.LEGENDARY )
		{
			return this.NumLegendary;
		}

		// Unknown rarities have no counter and report zero.
		return 0;
	}

	// Get the number of cards needed for a specific card.
	public int GetNumNeeded( GOCCard card )
	{
		// Returns a negative number if a count is already above the max.
		int max = CardRarityExtensions.GetGOCRarityMax(card.RarityAsCardRarity);

		if ( card.RarityAsCardRarity == CardRarity.COMMON ) 
		{
			return max - this.NumCommon;
		}
		else if ( card.RarityAsCardRarity == CardRarity.RARE )
		{
			return max - this.NumRare;
		}
		else if ( card.RarityAsCardRarity == CardRarity.LEGENDARY )
		{
			return max - this.NumLegendary;
		}

		return 0;
	}

	// Add cards. Returns number added.
	public int AddCards( GOCCard card, int num )
	{
		int numNeeded = this.GetNumNeeded(card);
		// Caps the add at what is still needed; a negative num is not rejected and lowers the
		// count.
		if ( numNeeded < num )
		{
			num = numNeeded;
		}

		if ( card.RarityAsCardRarity == CardRarity.COMMON ) 
		{
			this.NumCommon 		+= num;
		}
		else if ( card.RarityAsCardRarity == CardRarity.RARE )
		{
			this.NumRare		+= num;
		}
		else if ( card.RarityAsCardRarity == CardRarity.LEGENDARY )
		{
			this.NumLegendary 	+= num;
		}

		return num;
	}

	// Set the number of cards for a specific card.
	public void SetNumCards( GOCCard card, int num )
	{
		if ( card.RarityAsCardRarity == CardRarity.COMMON ) 
		{
			this.NumCommon 		= num;
		}
		else if ( card.RarityAsCardRarity == CardRarity.RARE )
		{
			this.NumRare		= num;
		}
		else if ( card.RarityAsCardRarity == CardRarity.LEGENDARY )
		{
			this.NumLegendary 	= num;
		}
	}

} // class
