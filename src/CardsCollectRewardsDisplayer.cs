/*
 * Fills the reward screen shown when a card family is completed. Init hands the prize to
 * _initPrize. It first hides every reward block, then shows gold or diamonds, and then either an
 * in-game product or a number of won cards. When the product is a ball, _manageBall swaps the
 * whole prize block for a ball panel. Won cards are kept in m_allCardsWon until ShowCards passes
 * them once to CardGiftManager.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ObvoVan.Gem;

	public class CardsCollectRewardsDisplayer : MonoBehaviour 
	{
		//EDIT
		[Header("Default")]
		public List<Image> FamilyImgItems;
		public List<Sprite> FamilySpriteItems;
		public TextMeshProUGUI TxtYourRewards;
        public TextMeshProUGUI TxtCongrats;
		[Header("Prize")]
		public GameObject PrizeContainer;
		public GameObject GoldContainer;
		public TextMeshProUGUI TxtNumGold;
		public GameObject DiamondsContainer;
		public TextMeshProUGUI TxtNumDiamonds;
		public GameObject IGPContainer;
        public CardDisplayer IGPCardDisplayer;
        public TextMeshProUGUI TxtNumIGP;
		public GameObject CardsContainer;
		public TextMeshProUGUI TxtNumCards;
		public CardGiftManager CardGiftManager;
		[Header("Ball")]
		public GameObject BallContainer;
        public TextMeshProUGUI TxtBallDesc;
		public TextMeshProUGUI TxtBallStrength;
		public TextMeshProUGUI TxtBallAccuracy;
		public TextMeshProUGUI TxtBallRepairTime;
		public TextMeshProUGUI TxtBallLife;
		public Image ImgBall;

		//PRIVATE
		private List<Card> m_allCardsWon;

		/// <summary>
		/// Stays true from a card prize in Init until ShowCards hands the list over and clears it.
		/// </summary>
		public bool HasCards
		{
			get { return m_allCardsWon != null; }
		}

		public void OnDestroy()
		{
			FamilyImgItems = null;
			FamilySpriteItems = null;
			TxtYourRewards = null;
            TxtCongrats = null;

			PrizeContainer = null;
			GoldContainer = null;
			TxtNumGold = null;
			DiamondsContainer = null;
			TxtNumDiamonds = null;
			IGPContainer = null;
			IGPCardDisplayer = null;
			TxtNumIGP = null;
			CardsContainer = null;
			TxtNumCards = null;
			CardGiftManager = null;

			BallContainer = null;
			TxtBallDesc = null;
			TxtBallStrength = null;
			TxtBallAccuracy = null;
			TxtBallRepairTime =  null;
			TxtBallLife = null;
			ImgBall = null;

			m_allCardsWon = null;
		}

		public void Init(PrizeWon prizeWon, CardsCollectFamilyEnum familyType)
		{
			_initPrize(prizeWon, familyType);
		}

		public void ShowCards()
		{
			if (m_allCardsWon != null)
			{
				// Clearing the list right after showing it makes a second call do nothing.
				CardGiftManager.Show(m_allCardsWon, true, true, false);
				m_allCardsWon = null;
			}
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
		
		private void _initPrize(PrizeWon prizeWon, CardsCollectFamilyEnum familyType)
		{
			// Every block is reset first, so only blocks chosen for this prize end up visible.
			GoldContainer.SetActive(false);
			DiamondsContainer.SetActive(false);
			CardsContainer.SetActive(false);
			IGPContainer.SetActive(false);
			PrizeContainer.SetActive(true);
			BallContainer.SetActive(false);

			TxtYourRewards.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_YOUR_REWARDS); 

			Prize prize = prizeWon.Prize;
			// Gold takes priority: diamonds are shown only when there is no gold amount.
			if (prize.MoneyPrimary > 0)
			{
				GoldContainer.SetActive(true);
				TxtNumGold.text = StringFormatUtil.FormatInteger(prize.MoneyPrimary, 0);
			}
			else if (prize.MoneySecondary > 0)
			{
				DiamondsContainer.SetActive(true);
				TxtNumDiamonds.text = StringFormatUtil.FormatInteger(prize.MoneySecondary, 0);
			}

			// An in-game product and a card count are exclusive here: cards are only read when the
			// product amount is zero or less.
			if (prize.InGameProductAmount > 0)
			{
				InGameProduct igp = LocalDB.Get<InGameProduct>(prize.InGameProductKey);
				if (igp != null)
				{
					if (igp.Type == ProductType.BALL)
					{
						_manageBall(igp);
						// Returning here skips the family sprites and the "one completed" text.
						// The ball path sets its own congratulation text instead.
						return;
					}
					else
					{
                        Card card = null;
                        // Only three product types have a card to show. Any other type leaves card
                        // null and IGPContainer hidden.
                        if (igp.Type == (int)InGameProductType.FreeSoloGame)
                        {
                            card = LocalDB.Get<Card>("Card.FreeSoloGame");
                        }
                        else if (igp.Type == (int)InGameProductType.FreeWCTournament)
                        {
                            card = LocalDB.Get<Card>("Card.FreeWCTournament");
                        }
                        else if (igp.Type == (int)InGameProductType.FreePremiumSpin)
                        {
                            card = LocalDB.Get<Card>("Card.FreePremiumSpin");
                        }

                        if(card != null)
                        {
                            IGPCardDisplayer.Card = card;
                            TxtNumIGP.text = StringFormatUtil.FormatInteger(prize.InGameProductAmount, 0);
                            IGPContainer.SetActive(true);
                        }
					}
				}
			}
			else if (prize.NumCards > 0)
			{
				TxtNumCards.text = StringFormatUtil.FormatInteger(prize.NumCards, 0);
				CardsContainer.SetActive(true);
				m_allCardsWon = new List<Card>();
				Card card = null;
				int j = 0;
				int num = 0;

				// Each card key is repeated by its count, so a map of {"A": 2, "B": 1} gives the
				// list [A, A, B].
				foreach(KeyValuePair<string, int> kvp in prizeWon.CardKeysMap)
				{
					card = LocalDB.Get<Card>(kvp.Key);
					num = kvp.Value;
					for(j = 0; j < num; j++)
					{
						m_allCardsWon.Add(card);
					}
				}
			}

            int i = 0;
			int lengthColors = FamilyImgItems == null ? 0 : FamilyImgItems.Count;
			// The family enum's integer value indexes the sprite list. A negative or too-large
			// index gives null, and then the family images keep their current sprites.
			Sprite spriteFamily = FamilySpriteItems != null && FamilySpriteItems.Count > (int)familyType && (int)familyType >= 0 ? FamilySpriteItems[(int)familyType] : null;
			if (spriteFamily != null)
			{
				for(i = 0; i < lengthColors; i++)
				{
					FamilyImgItems[i].sprite = spriteFamily;
				}
			}


            TxtCongrats.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_REWARDS_ONE_COMPLETED);
		}
		

		private void _manageBall(InGameProduct igp)
		{
            TxtCongrats.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_REWARDS_ALL_COMPLETED);

            TxtBallDesc.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_BALL_DESC);
			// If no ball is found for the key, PrizeContainer stays visible and BallContainer
			// stays hidden. Only the description and congratulation texts change.
			CBall ball = LocalDB.Get<CBall>(igp.ProductKey);
			if (ball != null)
			{
				ImgBall.sprite = ball.Sprite;
				TxtBallStrength.text = "+" + ball.BonusForcePCI.toPCI();
				TxtBallAccuracy.text = "+" + ball.BonusPrecisionPCI.toPCI();
                TxtBallRepairTime.text = ((BallCategory)ball.Category).GetRepairHours() + "h";
				TxtBallLife.text = ball.NumUses + string.Empty;

				BallContainer.SetActive(true);
				PrizeContainer.SetActive(false);
			}
		}
	}
