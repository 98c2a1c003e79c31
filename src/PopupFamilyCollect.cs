/*
 * Runs the card-collection popup: a paged scroll view with a help page, one panel per card family,
 * a ball page with the overall completion gauge, and a rewards overlay. Init sets up the pages and
 * texts, builds each family panel from the cards in the local database, and then starts at most
 * one prize claim. The claim result comes back through the GameOfCrowns signal and opens the
 * rewards overlay. Closing that overlay calls Reload, which claims the next prize, so several
 * pending prizes are shown one after another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using ObvoVan.Gem;

public class PopupFamilyCollect : GamePopup
{
    [Header("Default")]
    public TextMeshProUGUI TxtPopupTitle;
    public TextMeshProUGUI TxtSubTitle;

    public UnityEngine.UI.Button BtnClose;
    public UnityEngine.UI.Button BtnOk;
    public TextMeshProUGUI TxtOk;
    
    public List<FamilyCollectDisplayer> AllFamilies;
    
    [Header("Pagination")]
    public ScrollRectSnap ScrollRectSnap;
    public List<GameObject> AllPaginiation;
    public List<Transform> AllPages;
    
    public UnityEngine.UI.Button BtnGoLeft;
    public UnityEngine.UI.Button BtnGoRight;
    
    [Header("Help Page")]
    public TextMeshProUGUI TxtHelpTitle;
    public TextMeshProUGUI TxtHelpDesc;
    public TextMeshProUGUI TxtHelpSpin;
    public TextMeshProUGUI TxtHelpPurchase;
    public TextMeshProUGUI TxtHelpVictories;
    public TextMeshProUGUI TxtHelp1v3;
    public TextMeshProUGUI TxtHelpTournaments;
    public GameObject HelpDuplicate;
    public TextMeshProUGUI TxtHelpDuplicate;
    public TextMeshProUGUI TxtHelpCurrentPoints;
    
    [Header("Ball Page")]
    public TextMeshProUGUI TxtBallCompleteAll;
    public TextMeshProUGUI TxtBallCompleteAllPC;
    public UnityEngine.UI.Image ImgJauge;
    public TextMeshProUGUI TxtBallDesc;
    public TextMeshProUGUI TxtBallStrength;
    public TextMeshProUGUI TxtBallAccuracy;
    public TextMeshProUGUI TxtBallRepairTime;
    public TextMeshProUGUI TxtBallLife;
    public UnityEngine.UI.Image ImgBall;

    [Header("Rewards")]
    public CardsCollectRewardsDisplayer CardsCollectRewardsDisplayer;
    
    private bool m_isInited = false;
    private int m_currentIndex;
    
    public delegate void SignalOnBuyCardsHandler(GOCCard gocCard);
    
    public event SignalOnBuyCardsHandler SignalOnBuyCards;
    
    public override void Awake()
    {
        m_canBeSkipped = false;
        
        base.Awake();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        // The singleton and its services may already be gone during teardown, hence the checks
        // before unsubscribing.
        if (Main.HasInstance)
        {
            if (Main.instance.Catapult != null && Main.instance.Catapult.GameOfCrowns != null)
            {
                Main.instance.Catapult.GameOfCrowns.SignalOnClaimGOCPrize -= _onClaimFamily;
            }
        }
        
        if (BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }
        
        if (BtnOk != null)
        {
            BtnOk.onClick.RemoveAllListeners();
        }
        
        SignalOnBuyCards = null;
        
        TxtPopupTitle = null;
        TxtSubTitle = null;
        BtnClose = null;
        BtnOk = null;
        TxtOk = null;
        
        AllFamilies = null;

        ScrollRectSnap = null;
        AllPaginiation = null;
        AllPages = null;
        BtnGoLeft = null;
        BtnGoRight = null;

        TxtHelpTitle = null;
        TxtHelpDesc = null;
        TxtHelpSpin = null;
        TxtHelpPurchase = null;
        TxtHelpVictories = null;
        TxtHelp1v3 = null;
        TxtHelpTournaments = null;
        HelpDuplicate = null;
        TxtHelpDuplicate = null;
        TxtHelpCurrentPoints = null;

        TxtBallCompleteAll = null;
        TxtBallCompleteAllPC = null;
        ImgJauge = null;
        TxtBallDesc = null;
        TxtBallStrength = null;
        TxtBallAccuracy = null;
        TxtBallRepairTime = null;
        TxtBallLife = null;
        ImgBall = null;

        CardsCollectRewardsDisplayer = null;
    }
    
    public void Init(PlayerGOCCards cards)
    {
        if(!PlayerSave.Get().HasSeenCardsCollectOnce)
        {
            // The first time the popup is ever opened, the scroll view starts at page index 5
            // instead of the default 0. The flag is saved immediately, so this happens only once.
            m_currentIndex = 5;
            
            PlayerSave.Get().HasSeenCardsCollectOnce = true;
            PlayerSave.Get().Save();
        }
        
        // Pagination is set up first so it uses the start index chosen above. _manageClaim runs
        // last, after every page shows current values.
        _initPagination();
        _initDefault();
        _initHelpPage();
        _initFamilyPage(cards);
        _initDuplicatePoints(cards);
        _initBallPage();
        
        _manageClaim(cards);
    }
    
    public void Reload(PlayerGOCCards cards, GOCCard gocCard)
    {
        // A null card skips the panel refresh and only looks for a prize to claim; _onClose relies
        // on this after the rewards overlay is dismissed.
        if(gocCard != null)
        {
            int i = 0;
            int num = AllFamilies != null ? AllFamilies.Count : 0;
            
            int familyEnum = 0;

            // Gathers every card of the bought card's family, the same grouping that
            // _initFamilyPage builds for all families.
            List<GOCCard> allCards = LocalDB.GetByLocation<GOCCard>("GOCCard.");
            int numCards = allCards != null ? allCards.Count : 0;

            List<GOCCard> currentFamilyCards = new List<GOCCard>();
            for (i = 0; i < numCards; i++)
            {
                if (allCards[i].Family == gocCard.Family)
                {
                    currentFamilyCards.Add(allCards[i]);
                }
            }
                

            float completePC = 0;
            
            for (i = 0; i < num; i++)
            {
                familyEnum = (int) AllFamilies[i].FamilyType.GetCorrespondantType();
                if (gocCard.Family == familyEnum)
                {
                    AllFamilies[i].SignalOnBuyCards -= _onTryBuyCards;
                    AllFamilies[i].SignalOnBuyCards += _onTryBuyCards;
                    // Only the panel of the changed family is rebuilt. The other panels keep the
                    // CompletePC from their last Init, and that value still enters the sum.
                    AllFamilies[i].Init(cards, currentFamilyCards);
                }

                completePC += AllFamilies[i].CompletePC;
            }

            _initTotalJauge(completePC, num);

            _initDuplicatePoints(cards);
        }
        
        _manageClaim(cards);
    }
    
    public override void OnPointerClickOnScreenBg()
    {
    }

    private bool _manageClaim(PlayerGOCCards cards)
    {
        int i = 0;
        int num = (int)GOCFamilyType.TOTAL;
        for(i = 0; i < num; i++)
        {
            // Families are checked in enum order, and only the first claimable one is claimed per
            // call. Returning straight away keeps a single claim in flight.
            if(cards.CanClaimFamilyComplete((GOCFamilyType) i))
            {
                // The screen stays blocked until _onClaimFamily receives the answer.
                BMUI.IsScreenBlocked = true;

                // Removing before adding keeps a single subscription across repeated claims.
                Main.instance.Catapult.GameOfCrowns.SignalOnClaimGOCPrize -= _onClaimFamily;
                Main.instance.Catapult.GameOfCrowns.SignalOnClaimGOCPrize += _onClaimFamily;
                Main.instance.Catapult.GameOfCrowns.ClaimGOCFamilyPrize((GOCFamilyType) i);
                return true;
            }
        }
        
        // The prize for completing all families is claimed only once no single-family prize is
        // pending.
        if(cards.CanClaimAllFamiliesComplete())
        {
            BMUI.IsScreenBlocked = true;

            Main.instance.Catapult.GameOfCrowns.SignalOnClaimGOCPrize -= _onClaimFamily;
            Main.instance.Catapult.GameOfCrowns.SignalOnClaimGOCPrize += _onClaimFamily;
            Main.instance.Catapult.GameOfCrowns.ClaimGOCAllFamiliesPrize();
            return true;
        }
        
        return false;
    }
    
    private void _onClaimFamily(GOCFamilyType family, PrizeWon prizeWon)
    {
        BMUI.IsScreenBlocked = false;

        if (Main.HasInstance && Main.instance.Catapult != null && Main.instance.Catapult.GameOfCrowns != null)
        {
            // The handler unsubscribes itself so each claim is answered once; _manageClaim
            // subscribes again for the next claim.
            Main.instance.Catapult.GameOfCrowns.SignalOnClaimGOCPrize -= _onClaimFamily;
        }

        // A refused claim gives no prize to show.
        if (prizeWon == null)
        {
            return;
        }

        // The overlay is filled with the prize won and opened; the close and OK buttons then go
        // through _onClose to step through it.
        CardsCollectRewardsDisplayer.Init(prizeWon, family.GetCorrespondantType());
        CardsCollectRewardsDisplayer.gameObject.SetActive(true);
    }
    
    private void _initFamilyPage(PlayerGOCCards cards)
    {
        int i = 0;
        int num = AllFamilies != null ? AllFamilies.Count : 0;
        
        List<GOCCard> allCards = LocalDB.GetByLocation<GOCCard>("GOCCard.");
        int numCards = allCards != null ? allCards.Count : 0;
        
        // Groups all cards from the database by their family value. A family with no cards gets no
        // entry.
        Dictionary<int, List<GOCCard>> allCardsDic = new Dictionary<int, List<GOCCard>>();
        for(i = 0; i < numCards; i++)
        {
            if(allCardsDic.ContainsKey(allCards[i].Family))
            {
                allCardsDic[allCards[i].Family].Add(allCards[i]);
            }
            else
            {
                allCardsDic.Add(allCards[i].Family, new List<GOCCard>());
                allCardsDic[allCards[i].Family].Add(allCards[i]);
            }
        }
        
        int familyEnum = 0;
        float completePC = 0;
        for(i = 0; i < num; i++)
        {
            familyEnum = (int) AllFamilies[i].FamilyType.GetCorrespondantType();
            // A panel whose family has no cards is not initialised and adds nothing to the sum,
            // but it still counts in the number of panels passed below.
            if(allCardsDic.ContainsKey(familyEnum))
            {
                AllFamilies[i].SignalOnBuyCards -= _onTryBuyCards;
                AllFamilies[i].SignalOnBuyCards += _onTryBuyCards;
                AllFamilies[i].Init(cards, allCardsDic[familyEnum]);
                completePC += AllFamilies[i].CompletePC;
            }
        }
        
        _initTotalJauge(completePC, num);
    }

    private void _initTotalJauge(float currentPC, float maxSize)
    {
        // Divides the summed ratios by the number of panels. For example, a sum of 2.4 over 4
        // panels gives 0.6 and the text "60%".
        float finalPc = currentPC / maxSize;
        
        ImgJauge.fillAmount = finalPc;
        TxtBallCompleteAllPC.text = Mathf.RoundToInt(finalPc * 100) + "%";
    }
    
    private void _initDefault()
    {
        TxtPopupTitle.text = Localise.Get(LocaliseConstants.MICROGOLF_MASTERS);
        TxtSubTitle.text = Localise.Get(LocaliseConstants.GAME_OF_CROWN).ToUpper();
        
        TxtOk.text = Localise.Get(LocaliseConstants.OK).ToUpper();
        
        if(BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
            BtnClose.onClick.AddListener(_onClose);
        }
        
        if(BtnOk != null)
        {
            BtnOk.onClick.RemoveAllListeners();
            BtnOk.onClick.AddListener(_onClose);
        }
    }
    
    private void _initHelpPage()
    {        
        TxtHelpTitle.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_TITLE).ToUpper();
        TxtHelpDesc.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_DESC);
        TxtHelpSpin.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_SPIN);
        TxtHelpPurchase.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_PURCHASE);
        TxtHelpVictories.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_VICTORIES);
        TxtHelp1v3.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_1V3);
        TxtHelpTournaments.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_TOURNAMENTS);
        TxtHelpDuplicate.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_DUPLICATE);
    }
    
    private void _initBallPage()
    {
        TxtBallCompleteAll.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_BALL_COMPLETE_ALL).ToUpper();
        TxtBallDesc.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_BALL_DESC);
        
        // The ball shown on this page comes from a fixed database key. If there is no such entry,
        // the ball fields keep the values already set on them.
        CBall ball = LocalDB.Get<CBall>("Ball.Ball_GoT_2019_08");
        if(ball != null)
        {
            ImgBall.sprite = ball.Sprite;
            TxtBallStrength.text = "+" + ball.BonusForcePCI.toPCI();
            TxtBallAccuracy.text = "+" + ball.BonusPrecisionPCI.toPCI();
            TxtBallRepairTime.text = ((BallCategory) ball.Category).GetRepairHours() + "h";
            TxtBallLife.text = ball.NumUses + string.Empty;
        }
    }

    private void _initDuplicatePoints(PlayerGOCCards cards)
    {
        string txtPoints = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_HELP_DUPLICATE_POINTS);
        // The points tag in the localised text is replaced with the formatted point count. The
        // duplicate help block is shown only when the player has more than zero points.
        txtPoints = txtPoints.Replace(LocaliseConstants.CARDS_COLLECT_EVENT_POINTS_TAG, StringFormatUtil.FormatInteger(cards.Points));
        
        TxtHelpCurrentPoints.text = txtPoints;
        
        bool hasDuplicate = cards.Points > 0;
        HelpDuplicate.SetActive(hasDuplicate);
    }
    
    private void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);
        
        // While the rewards overlay is open, the buttons step through it instead of closing the
        // popup. Its cards are shown first if it has any; then it is hidden and Reload with a null
        // card claims the next pending prize. Only when the overlay is not showing does the popup
        // itself hide.
        if (CardsCollectRewardsDisplayer.gameObject.activeSelf)
        {
            if (CardsCollectRewardsDisplayer.HasCards)
            {
                CardsCollectRewardsDisplayer.ShowCards();
            }
            else
            {
                CardsCollectRewardsDisplayer.Hide();
                if (Main.HasInstance && Main.instance.Player != null &&  Main.instance.Player.GOCCards != null)
                {
                    Reload(Main.instance.Player.GOCCards, null);
                }
            }
        }
        else
        {
            Hide();
        }
    }
    
    private void _initPagination()
    {
        if(BtnGoLeft != null)
        {
            BtnGoLeft.onClick.RemoveAllListeners();
            BtnGoLeft.onClick.AddListener(_onGoLeft);
        }
        
        if(BtnGoRight != null)
        {
            BtnGoRight.onClick.RemoveAllListeners();
            BtnGoRight.onClick.AddListener(_onGoRight);
        }
        
        ScrollRectSnap.SignalOnScrollAnimationFinished -= _onScrollSnapFinished;
        ScrollRectSnap.SignalOnScrollAnimationFinished += _onScrollSnapFinished;
        ScrollRectSnap.Init(AllPages, m_currentIndex, null, true);
        
        _manageScrollsPoints(m_currentIndex);
    }
    
    private void _onGoLeft()
    {
        // Taps are ignored while a scroll animates, because m_currentIndex is only updated once
        // the animation ends.
        if(ScrollRectSnap.IsScrolling)
        {
            return;
        }
        
        ScrollRectSnap.AnimateScrollTo(m_currentIndex - 1);
    }
    
    private void _onGoRight()
    {
        if(ScrollRectSnap.IsScrolling)
        {
            return;
        }
        
        ScrollRectSnap.AnimateScrollTo(m_currentIndex + 1);
    }
    
    private void _onScrollSnapFinished()
    {
        if(ScrollRectSnap == null)
        {
            return;
        }
        
        // The page the scroll snapped to becomes the current index.
        _manageScrollsPoints(ScrollRectSnap.GetClosestIndex);
    }
    
    private void _manageScrollsPoints(int indexSelected)
    {
        // The index is stored before the null check, so the arrows still step from the right page
        // when there are no pagination dots.
        m_currentIndex = indexSelected;
        
        if(AllPaginiation == null)
        {
            return;
        }
        
        int i = 0;
        int num = AllPaginiation != null ? AllPaginiation.Count : 0;
        for(i = 0; i < num; i++)
        {
            // Every dot except the one at the current index is active, so the selected page is
            // marked by its dot being hidden.
            AllPaginiation[i].SetActive(i != m_currentIndex);
        }
        
        // The left arrow hides on the first page and the right arrow on the last, counted from the
        // number of dots. With 4 dots, for example, the right arrow hides at index 3.
        BtnGoLeft.gameObject.SetActive(m_currentIndex != 0);
        BtnGoRight.gameObject.SetActive(m_currentIndex != num - 1);
    }
    
    private void _onTryBuyCards(GOCCard gocCard)
    {
        // With no subscriber, the forwarded buy request is dropped.
        if(SignalOnBuyCards != null)
        {
            SignalOnBuyCards(gocCard);
        }
    }
}
