/*
 * Shows one collectible card's progress gauge and, when the player can buy it, a buy button. Init
 * stores the card, decides whether the button is shown, and fills the gauge and the "current/max"
 * text. Clicking the button plays a sound and raises SignalOnBuyCards with the stored card.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using ObvoVan.Gem;

public class CardsCollectCardDisplayer : MonoBehaviour 
{
    // DELEGATES
    public delegate void SignalOnBuyCardsHandler(GOCCard gocCard);

    //EVENTS
    public event SignalOnBuyCardsHandler SignalOnBuyCards;

	//EDIT
	public CardRarity Rarity;
	public Image CardJauge;
	public Button CardButton;
    public TextMeshProUGUI CardTxtBuy;
    public TextMeshProUGUI CardTxtPc;

    //PRIVATE
    private GOCCard m_gocCard;

    public void OnDestroy()
    {
        if(CardButton != null)
        {
            CardButton.onClick.RemoveAllListeners();
        }
        SignalOnBuyCards = null;

        CardJauge = null;
        CardButton = null;
        CardTxtBuy = null;
        CardTxtPc = null;
    }

    public void Init(GOCCard gocCard, int currNumCards, int maxNumCards, int prizePoints, int playerPoints)
    {
        m_gocCard = gocCard;

        // The button is hidden when the card is already complete or when the player has fewer
        // points than the price. For example, 5 of 5 cards, or 40 points against a price of 50,
        // hides it.
        if (currNumCards >= maxNumCards || playerPoints < prizePoints)
        {
            CardButton.gameObject.SetActive(false);
        }
        else
        {
            // Old listeners are removed first so that calling Init again does not stack handlers,
            // which would raise the event several times per click.
            CardButton.onClick.RemoveAllListeners();
            CardButton.onClick.AddListener(_onClickToPurchase);
            CardButton.gameObject.SetActive(true);
            string str = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_GET_STICKER);
            str = str.Replace(LocaliseConstants.CARDS_COLLECT_EVENT_POINTS_TAG, prizePoints + string.Empty);
            CardTxtBuy.text = str;
            CardButton.gameObject.SetActive(true);
        }
        // Scaling both values by 100 cancels out, so the fill is currNumCards/maxNumCards; for 3
        // of 10 it is 300/1000 = 0.3. The division is in float, so a max of 0 gives NaN or
        // infinity instead of throwing.
        float currValue = currNumCards * 100f;
        float maxValue = maxNumCards * 100f;

        float pc = currValue / maxValue;
        CardJauge.fillAmount = pc;
        CardTxtPc.text = currNumCards + "/" + maxNumCards;
    }

    private void _onClickToPurchase()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);
        // The check is needed because no listener may be subscribed.
        if (SignalOnBuyCards != null)
        {
            SignalOnBuyCards(m_gocCard);
        }
    }
}
