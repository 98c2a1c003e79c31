/*
 * Fills one card-family panel: the family sprite and colours, the prize for finishing the family,
 * one displayer per card rarity, and a completion gauge. Init runs these steps in order. The gauge
 * step stores the ratio that the parent popup reads through CompletePC straight after Init. Buy
 * requests from the card displayers are passed upward through this panel's own SignalOnBuyCards
 * event.
 */
using System.Collections.Generic;

using TMPro;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

using Random=UnityEngine.Random;

public class FamilyCollectDisplayer : MonoBehaviour
{
    [Header("Default")]
    public CardsCollectFamilyEnum FamilyType;
    public Image Backrgound;
    
    public List<Image> FamilyImgItems;
    public List<Sprite> FamilySpriteItems;
    
    
    [Header("Prize")]
    public TextMeshProUGUI TxtPrize;
    
    public GameObject GoldContainer;
    public TextMeshProUGUI TxtNumGold;
    
    public GameObject DiamondsContainer;
    public TextMeshProUGUI TxtNumDiamonds;
    
    public GameObject IGPContainer;
    public CardDisplayer IGPCardDisplayer;
    public TextMeshProUGUI TxtNumIGP;
    
    public GameObject CardsContainer;
    public TextMeshProUGUI TxtNumCards;
    
    public TextMeshProUGUI TxtCurrentJauge;
    public Image ImgJauge;
    
    [Header("Cards")]
    public List<CardsCollectCardDisplayer> AllCards;
    
    [Header("Locked")]
    public GameObject LockedContainer;
    public TextMeshProUGUI TxtComplete;
    
    private float m_completePC;
    
    public float CompletePC
    {
        get { return m_completePC; }
    }
    
    public void OnDestroy()
    {
        SignalOnBuyCards = null;
        
        Backrgound = null;
        TxtPrize = null;
        
        FamilyImgItems = null;
        FamilySpriteItems = null;
        
        GoldContainer = null;
        TxtNumGold = null;
        
        DiamondsContainer = null;
        TxtNumDiamonds = null;
        
        IGPContainer = null;
        IGPCardDisplayer = null;
        TxtNumIGP = null;
        
        CardsContainer = null;
        TxtNumCards = null;
        
        TxtCurrentJauge = null;
        ImgJauge = null;
        AllCards = null;
        
        LockedContainer = null;
        TxtComplete = null;
    }
    
    public void Init(PlayerGOCCards cards, List<GOCCard> gocCurrentFamilyCards)
    {
        PlayerGOCFamily family = cards.GetPlayerGOCFamily(FamilyType.GetCorrespondantType());
        
        _initFamily();
        _initPrize(family);
        _initButtons(cards, family, gocCurrentFamilyCards);
        
        bool isLocked = family.IsFinished;
        
        // A finished family also gets the locked overlay and its completed text on top of the
        // filled panel.
        if(family.IsFinished)
        {
            _initLocked();
        }
    }
    
    private void _initFamily()
    {
        TxtPrize.color = FamilyType.GetColor();
        
        int i = 0;
        int num = FamilyImgItems != null ? FamilyImgItems.Count : 0;
        
        // The sprite is picked by using the family's enum value as an index. With a null or too
        // short list, the images keep their current sprite.
        Sprite spr = (FamilySpriteItems != null && FamilySpriteItems.Count > (int) FamilyType) ? FamilySpriteItems[(int) FamilyType] : null;
        
        if(spr != null)
        {
            for(i = 0; i < num; i++)
            {
                FamilyImgItems[i].sprite = spr;
            }
        }
        
        Backrgound.color = FamilyType.GetColor();
    }
    
    private void _initPrize(PlayerGOCFamily family)
    {
        Prize currentPrize = LocalDB.Get<Prize>(FamilyType.GetCorrespondantType().GetPrizeKey());
        
        TxtPrize.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_PRIZE).ToUpper();

        GoldContainer.SetActive(false);
        DiamondsContainer.SetActive(false);
        CardsContainer.SetActive(false);
        IGPContainer.SetActive(false);
        
        // Gold and diamonds exclude each other: when both amounts are above zero, only gold is
        // shown.
        if(currentPrize.MoneyPrimary > 0)
        {
            GoldContainer.SetActive(true);
            TxtNumGold.text = StringFormatUtil.FormatInteger(currentPrize.MoneyPrimary);
        }
        else if(currentPrize.MoneySecondary > 0)
        {
            DiamondsContainer.SetActive(true);
            TxtNumDiamonds.text = StringFormatUtil.FormatInteger(currentPrize.MoneySecondary);
        }
        
        // An in-game product likewise takes precedence over a card count. If the product has an
        // amount but no matching card is found, neither of these two containers is shown.
        if(currentPrize.InGameProductAmount > 0)
        {
            InGameProduct igp = LocalDB.Get<InGameProduct>(currentPrize.InGameProductKey);
            if(igp != null)
            {
                Card card = null;
                // Each of the three supported product types is shown with its own card from the
                // local database. Any other type leaves card null.
                if(igp.Type == (byte) InGameProductType.FreeSoloGame)
                {
                    card = LocalDB.Get<Card>("Card.FreeSoloGame");
                }
                else if(igp.Type == (byte) InGameProductType.FreeWCTournament)
                {
                    card = LocalDB.Get<Card>("Card.FreeWCTournament");
                }
                else if(igp.Type == (byte) InGameProductType.FreePremiumSpin)
                {
                    card = LocalDB.Get<Card>("Card.FreePremiumSpin");
                }
                
                if(card != null)
                {
                    IGPCardDisplayer.Card = card;
                    TxtNumIGP.text = "X" + StringFormatUtil.FormatInteger(currentPrize.InGameProductAmount);
                    IGPContainer.SetActive(true);
                }
            }
        }
        else if(currentPrize.NumCards > 0)
        {
            TxtNumCards.text = StringFormatUtil.FormatInteger(currentPrize.NumCards);
            CardsContainer.SetActive(true);
        }
    }
    
    private void _initLocked()
    {
        if(LockedContainer != null)
        {
            LockedContainer.SetActive(true);
        }
       
        TxtComplete.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_COMPLETED).ToUpper();
    }
    
    private void _initButtons(PlayerGOCCards cards, PlayerGOCFamily family, List<GOCCard> gocCurrentFamilyCards)
    {
        int i =0;
        
        int totalCollectedCards = family.NumCommon + family.NumRare + family.NumLegendary;
        int totalMaxCards = 0;
        
        // The list passed in is sorted in place, so the displayers are filled in rarity order and
        // the caller also sees the new order.
        gocCurrentFamilyCards.Sort(_sortCardsByCategory);
        
        int num = gocCurrentFamilyCards.Count;
        GOCCard currentGOCCard = null;
        for(i = 0; i < num; i++)
        {
            currentGOCCard = gocCurrentFamilyCards[i];
            
            // Cards are matched to displayers by rarity. A card whose rarity has no displayer is
            // skipped, and its maximum does not count toward the gauge. If two cards share a
            // rarity, the one displayer is initialised twice and keeps the last card.
            CardsCollectCardDisplayer card = _getCard(currentGOCCard.RarityAsCardRarity);
            if(card == null)
            {
                continue;
            }
            
            // Removing before adding keeps a single subscription when Init runs again during a
            // reload.
            card.SignalOnBuyCards -= _onTryToBuyCards;
            card.SignalOnBuyCards += _onTryToBuyCards;
            
            card.Init(currentGOCCard, family.GetCurrNum(currentGOCCard), cards.GetMaxNumCards(currentGOCCard), currentGOCCard.Cost, cards.Points);
            totalMaxCards += cards.GetMaxNumCards(currentGOCCard);
        }
        
        // For example, 3 collected out of 12 possible gives 0.25, a gauge a quarter full, and the
        // text "25%".
        m_completePC = (float) totalCollectedCards / (float) totalMaxCards;
        
        ImgJauge.fillAmount = m_completePC;
        TxtCurrentJauge.text = Mathf.RoundToInt(m_completePC * 100) + "%";
    }
    
    private int _sortCardsByCategory(GOCCard a, GOCCard b)
    {
        // Sorts by ascending rarity: a negative result puts a first, so rarity 0 comes before
        // rarity 2.
        return a.Rarity - b.Rarity;
    }
    
    /// <summary>
    /// Returns the first displayer with the given rarity, or null when there is none or AllCards is
    /// null.
    /// </summary>
    private CardsCollectCardDisplayer _getCard(CardRarity rarity)
    {
        int i = 0;
        int num = AllCards != null ? AllCards.Count : 0;
        for(i = 0; i < num; i++)
        {
            if(AllCards[i].Rarity == rarity)
            {
                return AllCards[i];
            }
        }
        
        return null;
    }
    
    public delegate void SignalOnBuyCardsHandler(GOCCard gocCard);
    
    public event SignalOnBuyCardsHandler SignalOnBuyCards;
    
    private void _onTryToBuyCards(GOCCard gocCard)
    {
        // With no listener subscribed, the buy request is dropped.
        if(SignalOnBuyCards != null)
        {
            SignalOnBuyCards(gocCard);
        }
    }
}
