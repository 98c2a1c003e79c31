/*
 * Sends Game of Crowns requests through Gem.Catapult and applies each server reply to the local
 * Player's PlayerGOCCards before raising a C# event. Replies to buy and claim requests come
 * through callbacks that the constructor registers by event name. The get request passes its
 * handler straight to Publish. Each handler changes local state only when the reply validates, but
 * it always raises its event, so a failed reply reaches listeners as the starting values (null
 * key, -1 counts, NONE family, null prize). Call Destroy to unregister the callbacks and drop all
 * subscribers.
 */
using System;
using ObvoVan;

public class GOCCatapultConnection
{
	public delegate void SignalOnGetPlayerGOCCardsHandler	();
	/// <summary>
	/// newAmount and newPoints are the totals the server reports, not values worked out on the
	/// client.
	/// </summary>
	public delegate void SignalOnBuyGOCCardsHandler			( string cardKey, int amount, int newAmount, int newPoints );
	public delegate void SignalOnClaimGOCPrizeHandler		( GOCFamilyType family, PrizeWon prizeWon );


	public event SignalOnGetPlayerGOCCardsHandler	SignalOnGetPlayerGOCCards;
	public event SignalOnBuyGOCCardsHandler			SignalOnBuyGOCCards;
	public event SignalOnClaimGOCPrizeHandler		SignalOnClaimGOCPrize;


	/* -----------------------------------------------------------------------------
		Constructor
	----------------------------------------------------------------------------- */
	public GOCCatapultConnection()
	{
		// The buy and claim Publish calls pass no response handler, so their replies can only
		// arrive through these name-keyed callbacks.
		Gem.Catapult.AddCallback( "com.obvovan.masters.server.event.gameofcrowns.BuyGOCCards", this._onBuyGOCCards, false );
		Gem.Catapult.AddCallback( "com.obvovan.masters.server.event.gameofcrowns.ClaimGOCPrize", this._onClaimGOCPrize, false );
	}


	/* -----------------------------------------------------------------------------
		Destructor
	----------------------------------------------------------------------------- */
	public void Destroy()
	{
		// The guard lets Destroy run during shutdown after Gem or its Catapult is gone, and the
		// subscribers are still cleared either way.
		if ( Gem.HasInstance && Gem.Catapult != null )
		{
			Gem.Catapult.RemoveCallback( "com.obvovan.masters.server.event.gameofcrowns.GetPlayerGOCCards" );
			Gem.Catapult.RemoveCallback( "com.obvovan.masters.server.event.gameofcrowns.BuyGOCCards" );
			Gem.Catapult.RemoveCallback( "com.obvovan.masters.server.event.gameofcrowns.ClaimGOCPrize" );
		}

		this.SignalOnGetPlayerGOCCards	= null;
		this.SignalOnBuyGOCCards		= null;
		this.SignalOnClaimGOCPrize		= null;
	}


	/* -----------------------------------------------------------------------------
		Core functions
	----------------------------------------------------------------------------- */

	// Get player's GOC Cards
	public void GetPlayerGOCCards()
	{
		Gem.Catapult.Publish( "com.obvovan.masters.server.event.gameofcrowns.GetPlayerGOCCards", null, this._onGetPlayerGOCCards);
	}

	// Buy cards
	public void BuyGOCCards( string cardKey, int amount )
	{
		BuyGOCCardsDTO dto	= new BuyGOCCardsDTO();
		dto.CardKey			= cardKey;
		dto.Amount			= amount;

		// Local points and card counts stay unchanged until _onBuyGOCCards receives the server's
		// reply.
		Gem.Catapult.Publish( "com.obvovan.masters.server.event.gameofcrowns.BuyGOCCards", dto, null );
	}

	// Claim prize for finishing a specific GOC Family
	public void ClaimGOCFamilyPrize( GOCFamilyType family )
	{
		ClaimGOCPrizeDTO dto	= new ClaimGOCPrizeDTO();
		dto.Family				= (int)family;

		Gem.Catapult.Publish( "com.obvovan.masters.server.event.gameofcrowns.ClaimGOCPrize", dto, null );
	}

	// Claim prize for finishing all GOC Families
	public void ClaimGOCAllFamiliesPrize()
	{
		ClaimGOCPrizeDTO dto	= new ClaimGOCPrizeDTO();
		// NONE here stands for all families, and _onClaimGOCPrize uses the same value to choose
		// ClaimAllFamiliesComplete.
		dto.Family				= (int)GOCFamilyType.NONE;

		Gem.Catapult.Publish( "com.obvovan.masters.server.event.gameofcrowns.ClaimGOCPrize", dto, null );
	}

	// On get game of crowns cards
	private void _onGetPlayerGOCCards(CEventDTO dto)
	{
		// ------------

		if ( dto.Validate<PlayerGOCCards>(true, true) )
		{
			Player player = ( Main.HasInstance )? Main.instance.Player : null;
			if ( player != null )
			{
				if ( player.GOCCards != null )
				{
					// The old instance's Destroy destroys each family and nulls its Families list
					// before the server's copy replaces it.
					player.GOCCards.Destroy();
				}

				player.GOCCards			= (PlayerGOCCards)dto.Attachment;
				// EnsureFamilies pads Families to GOCFamilyType.TOTAL entries, so later lookups
				// like Families[card.Family] stay in range even if the server sent fewer.
				player.GOCCards.EnsureFamilies();

				// This detaches the DTO from the object the player now holds.
				dto.Attachment			= null;
			}
		}
		
		// ------------

		if ( this.SignalOnGetPlayerGOCCards != null )
		{
			// The event is raised even when validation failed or no player exists, so listeners
			// should read Player.GOCCards again instead of assuming it changed.
			this.SignalOnGetPlayerGOCCards();
		}
	}


	// On buy GOC Card
	private void _onBuyGOCCards(CEventDTO dto)
	{
		// These starting values are what listeners receive when the reply fails to validate.
		string cardKey				= null;
		int numBought				= -1;
		int numNow					= -1;
		int points					= -1;

		// ------------
		if ( dto.Validate<BuyGOCCardsRetDTO>(true, true) )
		{
			BuyGOCCardsRetDTO retDTO				= (BuyGOCCardsRetDTO)dto.Attachment;

			cardKey							= retDTO.CardKey;
			numBought 						= retDTO.Amount;
			numNow 							= retDTO.NewTotal;
			points 							= retDTO.Points;

			PlayerGOCCards goccards			= ( Main.instance.Player != null )? Main.instance.Player.GOCCards : null;
			if ( goccards != null  )
			{
				// Points are overwritten with the server's total, not reduced by a locally
				// computed cost.
				goccards.Points				= points;
				
				GOCCard card				= Gem.LocalDB.Get<GOCCard>(cardKey);
				if ( card != null )
				{
					// SetCardsNum clamps the value into 0..max for the card's rarity; for example,
					// with a max of 5, a NewTotal of 7 is stored as 5. If the key is not in
					// LocalDB, the counts stay as they are but the points are still updated.
					goccards.SetCardsNum( card, numNow );
				}
			}
		}
		
		// ------------

		if ( this.SignalOnBuyGOCCards != null )
		{
			this.SignalOnBuyGOCCards( cardKey, numBought, numNow, points );
		}
	}

	// On claim prize for GOC Card family.
	private void _onClaimGOCPrize(CEventDTO dto)
	{
		GOCFamilyType family		= GOCFamilyType.NONE;
		PrizeWon prizeWon			= null;

		if ( dto.Validate<ClaimGOCPrizeRetDTO>(true, true) )
		{
			ClaimGOCPrizeRetDTO retDTO		= (ClaimGOCPrizeRetDTO)dto.Attachment;
			family							= (GOCFamilyType)retDTO.Family;
			prizeWon						= retDTO.Prize;

			if ( prizeWon != null )
			{
				// The prize is granted before the family is marked as claimed.
				prizeWon.GiveToPlayer(Main.instance.Player);

				PlayerGOCCards goccards		= Main.instance.Player.GOCCards;
				if ( goccards != null )
				{
					if ( family == GOCFamilyType.NONE )
					{
						goccards.ClaimAllFamiliesComplete();
					}
					else
					{
						goccards.ClaimFamilyComplete(family);
					}
				}				
			}
		}
		else
		{
			// Handle Catapult specifics
			CError error = dto.Error;

			// Already claimed!
			if ( error != null && error.Type == 108 )
			{
				// In this error case the server's full PlayerGOCCards is taken from error.Data and
				// replaces the local copy, in the same way as the get reply.
				PlayerGOCCards playerGOCCards 	= error.Data as PlayerGOCCards;

				if(playerGOCCards != null)
				{
					Player player = Main.instance.Player;
					if ( player != null )
					{
						if ( player.GOCCards != null )
						{
							player.GOCCards.Destroy();
						}
						
						player.GOCCards				= playerGOCCards;
						player.GOCCards.EnsureFamilies();
		                error.Data 					= null;
					}
				}
			}
		}

		if ( this.SignalOnClaimGOCPrize != null )
		{
			// On failure listeners get NONE with a null prize, while an all-families success gets
			// NONE with a prize, so prizeWon tells the two apart.
			this.SignalOnClaimGOCPrize(family, prizeWon);
		}
	}

} // class
