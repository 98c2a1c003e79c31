/*
 * Fills a league promotion popup from a pack product and raises events when the player buys or
 * closes it. Init takes the pack's first IAP for price, titles and rewards, the first ball of the
 * list for the ball stats, and the pack's group key for the league icon. The ProductID set in
 * _setIAP and the key of the chosen ball travel together in SignalOnSelectPackProductDisplayer.
 * OnDestroy drops button listeners, event subscribers and every serialized reference.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using ObvoVan.Gem;

public class PackPromoLeagueDisplayer : BaseProductDisplayer
{
    /// <summary>
    /// Raised with the ProductID and the chosen ball's ProductKey, or null for the key when no ball
    /// was chosen.
    /// </summary>
    public delegate void SignalOnSelectPackProductDisplayerHandler(string productID, string ballKey = null);
    public event SignalOnSelectPackProductDisplayerHandler SignalOnSelectPackProductDisplayer;

    public delegate void SignalOnCloseHandler();
    public event SignalOnCloseHandler SignalOnClose;

    [Header("Global")]
    public TextMeshProUGUI TxtTitle1;
    public TextMeshProUGUI TxtTitle2;
    public Button BtnClose;
    public Image Background;
    public Image ImgLeague;
    public Sprite SpriteParis;
    public Sprite SpriteLondon;
    public Sprite SpriteNewYork;
    public Sprite SpriteSanFrancisco;

    [Header("Prize")]
    public Button BtnPrize;
    public TextMeshProUGUI TxtPrice;

    [Header("Reduction")]
    public ReductionContainer ReductionContainer;

    [Header("Ball")]
    public TextMeshProUGUI TxtBallDesc;
    public TextMeshProUGUI TxtBallForce;
    public TextMeshProUGUI TxtBallPrecision;
    public TextMeshProUGUI TxtBallLife;
    public TextMeshProUGUI TxtBallRepairTime;
    public Image BallDisplayer;

    [Header("Rewards")]
    public MoneyAmountDisplayer MoneyAmountDisplayer;
    public PackPromoCardsContainer CardsDisplayer;

    [Header("Unlocked Rewards")]
    public PromoUnlockContainer PromoUnlockContainer;

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }

        // Assigning null drops every subscriber at once, so a destroyed popup no longer holds its
        // listeners.
        SignalOnClose = null;
        SignalOnSelectPackProductDisplayer = null;

        TxtTitle1 = null;
        TxtTitle2 = null;
        BtnClose = null;
        Background = null;
        BtnPrize = null;
        TxtPrice = null;
        ReductionContainer = null;
        TxtBallDesc = null;
        TxtBallForce = null;
        TxtBallPrecision = null;
        TxtBallLife = null;
        TxtBallRepairTime = null;
        BallDisplayer = null;
        ImgLeague = null;
        SpriteParis = null;
        SpriteLondon = null;
        SpriteNewYork = null;
        SpriteSanFrancisco = null;
        MoneyAmountDisplayer = null;
        CardsDisplayer = null;
        PromoUnlockContainer = null;

        m_ballIGPSelected = null;
    }

    /// <summary>
    /// The ball picked by Init; _setBall reads it for the stats and _onBuyPackProduct sends its
    /// key.
    /// </summary>
    protected InGameProduct m_ballIGPSelected;

    public void Init(PackProduct packProduct, List<InGameProduct> allBalls)
    {
        // Clearing first keeps one _onClose handler on the button however many times Init runs.
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(_onClose);

        // Always the first entry; a null or empty list leaves no ball, and _setBall then returns
        // without touching the ball fields.
        m_ballIGPSelected = (allBalls != null && allBalls.Count >= 1) ? allBalls[0] : null;

        // Only the first IAP is shown. _setIAP and _setRewards read it without a null check, so
        // the pack needs at least one IAP.
        PackProductIAP iap = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        Background.color = packProduct.TopColour;

        // _setIAP runs first because it sets ProductID and wires the buy button that
        // _onBuyPackProduct depends on.
        _setIAP(iap);
        _setRewards(iap);
        _setBall(m_ballIGPSelected);
        _setLeague(packProduct);
    }

    public void Clean()
    {
        gameObject.SetActive(false);
    }

    protected virtual void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        if (SignalOnClose != null)
        {
            SignalOnClose();
        }
    }

    private void _setBall(InGameProduct ballIGP)
    {
        if (ballIGP == null)
        {
            return;
        }

        // The ball's stats come from the local database by key, not from the InGameProduct itself.
        CBall ball = LocalDB.Get<CBall>(ballIGP.ProductKey);

        if (TxtBallForce != null)
        {
            TxtBallForce.text = "+" + ball.BonusForcePCI.toPCI();
        }

        if (TxtBallPrecision != null)
        {
            TxtBallPrecision.text = "+" + ball.BonusPrecisionPCI.toPCI();
        }

        if (TxtBallLife != null)
        {
            // Concatenating with string.Empty turns the use count into text.
            TxtBallLife.text = ball.NumUses + string.Empty;
        }

        if (TxtBallRepairTime != null)
        {
            // Repair time is shown in whole hours with an "h" suffix, for example 6 becomes "6h".
            TxtBallRepairTime.text = ball.Category.GetRepairHours() + "h";
        }

        BallDisplayer.sprite = ball.Sprite;
    }

    private void _setLeague(PackProduct packProduct)
    {
        // With no group key the league image is left as it was, neither changed nor hidden.
        if (packProduct.GroupKey == null)
        {
            return;
        }

        Sprite leagueIconSprite = null;

        // Tags are tested as substrings in this order and the first match wins, so a key holding
        // two tags gets the earlier one's sprite.
        if (packProduct.GroupKey.Contains(PromoLeagueTags.LEAGUE_4_GROUP_KEY))
        {
            leagueIconSprite = SpriteParis;
        }
        else if (packProduct.GroupKey.Contains(PromoLeagueTags.LEAGUE_10_GROUP_KEY))
        {
            leagueIconSprite = SpriteLondon;
        }
        else if (packProduct.GroupKey.Contains(PromoLeagueTags.LEAGUE_14_GROUP_KEY))
        {
            leagueIconSprite = SpriteNewYork;
        }
        else if (packProduct.GroupKey.Contains(PromoLeagueTags.LEAGUE_7_GROUP_KEY))
        {
            leagueIconSprite = SpriteSanFrancisco;
        }

        if (leagueIconSprite != null)
        {
            ImgLeague.sprite = leagueIconSprite;
        }

        // Hides the league image when no tag matched, so a stale sprite never shows.
        ImgLeague.gameObject.SetActive(leagueIconSprite != null);
    }

    private void _setIAP(PackProductIAP iap)
    {
        string localisedPriceStr = iap.LocalisedPriceStr;

        // Without a price string the method stops before setting ProductID, the price, the buy
        // listener and the titles, so the buy button gets no handler from this call.
        if (localisedPriceStr == null)
        {
            return;
        }

        ProductID = iap.ProductID;

        string priceText = Localise.Get(LocaliseConstants.POPUP_PROMO_ONLY_PRICE);
        // The localised template holds a tag that is swapped for the store price.
        priceText = priceText.Replace(LocaliseConstants.POPUP_PROMO_ONLY_PRICE_TAG, localisedPriceStr);
        TxtPrice.text = priceText;

        ReductionContainer.Init(iap.BonusStr);

        BtnPrize.onClick.RemoveAllListeners();
        BtnPrize.onClick.AddListener(_onBuyPackProduct);

        TxtTitle1.text = Localise.Get(LocaliseConstants.POPUP_PROMO_WELCOME_IN_LEAGUE);
        // The IAP's own title is shown in capitals under the fixed welcome line.
        TxtTitle2.text = iap.GetLocalisedTitle().ToUpper();
        TxtBallDesc.text = Localise.Get(LocaliseConstants.POPUP_PROMO_A_BALL_GIFTED);
    }

    private void _setRewards(PackProductIAP iap)
    {
        if (iap.IncludesMoney)
        {
            long primaryMoney = iap.PrimaryMoney;
            long secondaryMoney = iap.SecondaryMoney;

            // Only the larger amount is shown and ties go to the secondary money: 1000 primary and
            // 20 secondary show 1000 primary, while 500 and 500 show 500 secondary.
            if (primaryMoney > secondaryMoney)
            {
                MoneyAmountDisplayer.Init(MoneyType.PRIMARY, primaryMoney);
            }
            else
            {
                MoneyAmountDisplayer.Init(MoneyType.SECONDARY, secondaryMoney);
            }

            MoneyAmountDisplayer.gameObject.SetActive(true);
        }
        else
        {
            MoneyAmountDisplayer.gameObject.SetActive(false);
        }

        if (iap.IncludesCards)
        {
            // The card count and the upgrade-only flag go to the cards container, which is shown
            // only when the IAP includes cards.
            CardsDisplayer.Init(iap.NumCardsGiven, iap.OnlyUpgradeCards);

            CardsDisplayer.gameObject.SetActive(true);
        }
        else
        {
            CardsDisplayer.gameObject.SetActive(false);
        }
    }

    private void _onBuyPackProduct()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        if (SignalOnSelectPackProductDisplayer != null)
        {
            // The ball key lets the listener grant the same ball the popup displayed.
            SignalOnSelectPackProductDisplayer(ProductID, m_ballIGPSelected != null ? m_ballIGPSelected.ProductKey : null);
        }
    }
}
