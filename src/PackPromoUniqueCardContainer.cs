/*
 * Shows the count and card image for a free-item reward. Init writes the count and, for three
 * product types, looks up a fixed card in LocalDB and shows it in CardDisplayer.
 */
using TMPro;
using ObvoVan.Gem;
using UnityEngine;

public class PackPromoUniqueCardContainer : MonoBehaviour
{
    public TextMeshProUGUI TxtNumCards;

    public CardDisplayer CardDisplayer;

    public PackPromoUniqueCardContainer()
    {
    }

    public void OnDestroy()
    {
        this.TxtNumCards = null;
        this.CardDisplayer = null;
    }

    public void Init(InGameProductType igpType, int numCards)
    {
        if (this.TxtNumCards != null)
        {
            // Concatenating with an empty string turns the int into its text, so 3 becomes "3".
            this.TxtNumCards.text = numCards + string.Empty;
        }

        // Each branch leaves the displayer untouched when the lookup returns null, and any other
        // product type sets only the count.
        if (igpType == InGameProductType.FREE_WORLD_CUP)
        {
            Card card = LocalDB.Get<Card>("Card.FreeWCTournament");
            if (card != null)
            {
                this.CardDisplayer.Card = card;
                this.CardDisplayer.gameObject.SetActive(true);
            }
            return;
        }

        if (igpType == InGameProductType.FREE_SPIN_TICKET)
        {
            Card card = LocalDB.Get<Card>("Card.FreePremiumSpin");
            if (card != null)
            {
                this.CardDisplayer.Card = card;
                this.CardDisplayer.gameObject.SetActive(true);
            }
            return;
        }

        if (igpType == InGameProductType.FREE_SOLO)
        {
            Card card = LocalDB.Get<Card>("Card.FreeSoloGame");
            if (card != null)
            {
                this.CardDisplayer.Card = card;
                this.CardDisplayer.gameObject.SetActive(true);
            }
        }
    }
}
