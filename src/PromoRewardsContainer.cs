/*
 * Holds the reward widgets of a promo pack and shows only those that have something to give. Each
 * Set method checks that its widget exists, initialises and shows it when the amount is positive,
 * and hides it otherwise. It returns whether the widget is now shown, so a caller can tell which
 * rewards appear.
 */
using ObvoVan.Gem;
using UnityEngine;

public class PromoRewardsContainer : MonoBehaviour
{
    public MoneyAmountDisplayer GoldAmountDisplayer;

    public MoneyAmountDisplayer DiamondsAmountDisplayer;

    public PackPromoCardsContainer PackPromoCardsContainer;

    public RepairSlotProduct RepairSlotProduct;

    public PackPromoUniqueCardContainer PackPromoUniqueCardContainer;

    public void Start()
    {
    }

    public void OnDestroy()
    {
        this.GoldAmountDisplayer = null;
        this.DiamondsAmountDisplayer = null;
        this.PackPromoCardsContainer = null;
        this.RepairSlotProduct = null;
        this.PackPromoUniqueCardContainer = null;
    }

    /// <summary>
    /// Returns false both when the widget is missing and when the amount is zero or negative. For
    /// example, 500 shows 500 of the primary money type and returns true, while 0 hides the widget.
    /// </summary>
    public bool SetGold(long amount)
    {
        if (this.GoldAmountDisplayer == null)
        {
            return false;
        }

        if (amount > 0L)
        {
            this.GoldAmountDisplayer.Init(MoneyType.PRIMARY, amount);
            this.GoldAmountDisplayer.gameObject.SetActive(true);
            return true;
        }

        this.GoldAmountDisplayer.gameObject.SetActive(false);
        return false;
    }

    /// <summary>
    /// Follows the same rule as SetGold but uses the secondary money type.
    /// </summary>
    public bool SetDiamonds(long amount)
    {
        if (this.DiamondsAmountDisplayer == null)
        {
            return false;
        }

        if (amount > 0L)
        {
            this.DiamondsAmountDisplayer.Init(MoneyType.SECONDARY, amount);
            this.DiamondsAmountDisplayer.gameObject.SetActive(true);
            return true;
        }

        this.DiamondsAmountDisplayer.gameObject.SetActive(false);
        return false;
    }

    /// <summary>
    /// isOnlyUpgradeCards is passed straight to the cards widget, and numCards only needs to be
    /// positive to show it.
    /// </summary>
    public bool SetCards(int numCards, bool isOnlyUpgradeCards)
    {
        if (this.PackPromoCardsContainer == null)
        {
            return false;
        }

        if (numCards > 0)
        {
            this.PackPromoCardsContainer.Init(numCards, isOnlyUpgradeCards);
            this.PackPromoCardsContainer.gameObject.SetActive(true);
            return true;
        }

        this.PackPromoCardsContainer.gameObject.SetActive(false);
        return false;
    }

    /// <summary>
    /// Only numRepairSlots decides visibility; Init receives just the hours, not the slot count.
    /// </summary>
    public bool SetRepairSlots(int numRepairSlots, int repairSlotHours)
    {
        if (this.RepairSlotProduct == null)
        {
            return false;
        }

        if (numRepairSlots > 0)
        {
            this.RepairSlotProduct.Init(repairSlotHours);
            this.RepairSlotProduct.gameObject.SetActive(true);
            return true;
        }

        this.RepairSlotProduct.gameObject.SetActive(false);
        return false;
    }

    /// <summary>
    /// Shows only one kind, checked in the order world cups, spin tickets, then solo games. For
    /// example, an iap with 2 spin tickets and 3 solo games shows 2 spin tickets only. iap must be
    /// non-null whenever the widget exists.
    /// </summary>
    public bool SetUniqueCard(PackProductIAP iap)
    {
        if (this.PackPromoUniqueCardContainer == null)
        {
            return false;
        }

        if (iap.NumFreeWorldCups > 0)
        {
            this.PackPromoUniqueCardContainer.Init(InGameProductType.FREE_WORLD_CUP, iap.NumFreeWorldCups);
            this.PackPromoUniqueCardContainer.gameObject.SetActive(true);
            return true;
        }

        if (iap.NumFreeSpinTickets > 0)
        {
            this.PackPromoUniqueCardContainer.Init(InGameProductType.FREE_SPIN_TICKET, iap.NumFreeSpinTickets);
            this.PackPromoUniqueCardContainer.gameObject.SetActive(true);
            return true;
        }

        if (iap.NumFreeSoloGames > 0)
        {
            this.PackPromoUniqueCardContainer.Init(InGameProductType.FREE_SOLO, iap.NumFreeSoloGames);
            this.PackPromoUniqueCardContainer.gameObject.SetActive(true);
            return true;
        }

        this.PackPromoUniqueCardContainer.gameObject.SetActive(false);
        return false;
    }
}
