/*
 * Shows a targeted pack offer, either inside the shop, where InitForShop hides the close button,
 * or as a popup, where Init then refits the layout. Both go through _init, which does nothing when
 * the pack has no IAP; otherwise it hands the first IAP to the base class, picks a random ball,
 * fills the bonus text, colours, deal illustration and rewards, and starts a timer from the pack's
 * tags. Buying through BtnProduct raises SignalOnSelectPackProductDisplayer with ProductID and the
 * random ball's key. OnDestroy drops listeners, subscribers and serialized references.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using ObvoVan.Gem;

public class PackTargetedDisplayer : BaseProductDisplayer
{
    public delegate void SignalOnSelectPackProductDisplayerHandler(string productID, string ballKey = null);
    public event SignalOnSelectPackProductDisplayerHandler SignalOnSelectPackProductDisplayer;

    public delegate void SignalOnCloseHandler();
    public event SignalOnCloseHandler SignalOnClose;

    public TextMeshProUGUI TxtTitle;
    public TextMeshProUGUI TxtPercentage;
    public Button BtnClose;
    public Image ImgBody;
    public PackBallsContainer PackBallsContainer;
    public PromoRewardsContainer PromoRewardsContainer;
    public GameObject SuperDealIllu;
    public GameObject MegaDealIllu;
    public GameObject MassiveDealIllu;
    public GameObject Effect1;
    public GameObject Effect2;
    public GameObject Effect3;
    public RectTransform RectTrans;
    public ContentSizeFitter ContentSizeFitter;
    public TimerDisplayer TimerDisplayer;

    protected InGameProduct m_ballIGPSelected;

    /// <summary>
    /// Lets callers read the ball picked by the last _init, for example to match the ball key sent
    /// with a purchase.
    /// </summary>
    public InGameProduct BallIGPSelected
    {
        get { return m_ballIGPSelected; }
    }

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

        SignalOnClose = null;
        SignalOnSelectPackProductDisplayer = null;

        TxtTitle = null;
        TxtPercentage = null;
        BtnClose = null;
        ImgBody = null;
        PackBallsContainer = null;
        PromoRewardsContainer = null;
        SuperDealIllu = null;
        MegaDealIllu = null;
        MassiveDealIllu = null;
        Effect1 = null;
        Effect2 = null;
        Effect3 = null;
        RectTrans = null;
        ContentSizeFitter = null;
        TimerDisplayer = null;

        m_ballIGPSelected = null;
    }

    public void InitForShop(PackProduct packProduct, List<InGameProduct> allBalls)
    {
        _init(packProduct, allBalls);

        // In the shop the close button is hidden; _init has still wired _onClose to it.
        if (BtnClose != null)
        {
            BtnClose.gameObject.SetActive(false);
        }
    }

    public void Init(PackProduct packProduct, List<InGameProduct> allBalls)
    {
        _init(packProduct, allBalls);

        // Disabling the fitter, forcing the vertical layout and an immediate rebuild of RectTrans,
        // then re-enabling it, sizes the popup to its new text within this call instead of on a
        // later layout pass.
        ContentSizeFitter.enabled = false;
        ContentSizeFitter.SetLayoutVertical();
        LayoutRebuilder.ForceRebuildLayoutImmediate(RectTrans);
        ContentSizeFitter.enabled = true;
    }

    public void Clean()
    {
        gameObject.SetActive(false);
    }

    public override void Clear()
    {
        base.Clear();
    }

    private void _init(PackProduct packProduct, List<InGameProduct> allBalls)
    {
        // A null pack or one without IAPs returns here, leaving whatever the displayer showed
        // before.
        PackProductIAP iap = (packProduct != null && packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        if (iap == null)
        {
            return;
        }

        base.Init(packProduct, iap, iap.LocalisedPriceStr);

        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(_onClose);

        // Reset first so an empty or null list shows no ball instead of one from a previous call.
        m_ballIGPSelected = null;

        if (allBalls != null && allBalls.Count > 0)
        {
            // Random.Range with ints excludes its upper bound, so any ball of the list may be
            // picked.
            m_ballIGPSelected = allBalls[UnityEngine.Random.Range(0, allBalls.Count)];
        }

        if (m_ballIGPSelected != null)
        {
            CBall ball = LocalDB.Get<CBall>(m_ballIGPSelected.ProductKey);

            // The container receives the whole list plus the chosen ball and the gifted-ball text
            // key.
            PackBallsContainer.Init(allBalls, ball, LocaliseConstants.POPUP_PROMO_A_BALL_GIFTED);

            PackBallsContainer.gameObject.SetActive(true);
        }
        else
        {
            PackBallsContainer.gameObject.SetActive(false);
        }

        _setText(packProduct);
        _setColors(packProduct);
        _setRewards(iap);

        // BtnProduct belongs to the base class and may be absent; when present its handlers are
        // replaced so only _onBuyPackProduct runs.
        if (BtnProduct != null)
        {
            BtnProduct.onClick.RemoveAllListeners();
            BtnProduct.onClick.AddListener(_onBuyPackProduct);
        }

        _manageTargetedTimed(packProduct.ShowOnTags);
    }

    private void _manageTargetedTimed(List<string> tags)
    {
        int i = 0;
        // A null tag list gives zero passes and falls through to a zero timer.
        int l = (tags != null) ? tags.Count : 0;
        double remainingS = 0;

        for (i = 0; i < l; i++)
        {
            // The first tag with time left wins. With tags a and b, where a has 0 s left and b has
            // 3600.7 s, the timer gets 3600, since the cast to long drops the fraction.
            remainingS = PlayerTagsSave.Get().GetTagTimedRemainS(tags[i]);

            if (remainingS > 0)
            {
                TimerDisplayer.Init((long)remainingS);
                
                return;
            }
        }

        // No tag has time left, so the timer is started with zero.
        TimerDisplayer.Init(0);
    }

    protected virtual void _setRewards(PackProductIAP iap)
    {
        // Without a rewards container nothing is set; otherwise every setter is called, even with
        // zero amounts.
        if (PromoRewardsContainer == null)
        {
            return;
        }

        PromoRewardsContainer.SetGold(iap.PrimaryMoney);
        PromoRewardsContainer.SetDiamonds(iap.SecondaryMoney);
        PromoRewardsContainer.SetCards(iap.NumCardsGiven, iap.OnlyUpgradeCards);
        PromoRewardsContainer.SetRepairSlots(iap.NumRepairSlots, iap.RepairSlotHours);
        PromoRewardsContainer.SetUniqueCard(iap);
    }

    protected virtual void _setColors(PackProduct packProduct)
    {
        if (ImgBody != null)
        {
            ImgBody.color = packProduct.BodyColour;
        }

        if (TxtPercentage != null)
        {
            // The percentage text takes a colour blended from the body colour and black with
            // factor 0.35.
            TxtPercentage.color = ColourUtil.Blend(packProduct.BodyColour, Color.black, 0.35f);
        }

        PackProductIAP iap = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        if (iap != null && iap.ProductID != null)
        {
            // Flags are substring tests on the product ID, so the deal kind comes from the ID's
            // name. When no name matches, all three illustrations and effects are hidden; a null
            // ID leaves them as they were.
            bool isSuperDeal = iap.ProductID.Contains("promo_super_deal");
            bool isMegaDeal = iap.ProductID.Contains("promo_mega_deal");
            bool isMassiveDeal = iap.ProductID.Contains("promo_massive_deal");

            SuperDealIllu.SetActive(isSuperDeal);
            MegaDealIllu.SetActive(isMegaDeal);
            MassiveDealIllu.SetActive(isMassiveDeal);

            // Effects stack by deal: super turns on Effect1, mega Effect1 and Effect2, massive
            // Effect2 and Effect3.
            Effect1.SetActive(isSuperDeal || isMegaDeal);
            Effect2.SetActive(isMegaDeal || isMassiveDeal);
            Effect3.SetActive(isMassiveDeal);
        }
    }

    protected virtual void _setText(PackProduct packProduct)
    {
        TxtTitle.text = packProduct.GetLocalisedTitle();

        PackProductIAP iap = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        if (iap != null)
        {
            string bonusPercentage = Localise.Get(LocaliseConstants.PROMO_BONUS_PERCENTAGE);

            // The bonus string of the IAP replaces the tag in the localised percentage template.
            bonusPercentage = bonusPercentage.Replace(LocaliseConstants.PROMO_BONUS_PERCENTAGE_TAG, iap.BonusStr);

            TxtPercentage.text = bonusPercentage;
            TxtPercentage.gameObject.SetActive(true);
        }
        else
        {
            TxtPercentage.gameObject.SetActive(false);
        }
    }

    protected virtual void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK); 

        if (SignalOnClose != null)
        {
            SignalOnClose();
        }
    }

    protected void _onBuyPackProduct()
    {
        // Unlike _onClose, no click sound plays here.
        if (SignalOnSelectPackProductDisplayer != null)
        {
            SignalOnSelectPackProductDisplayer(ProductID, m_ballIGPSelected != null ? m_ballIGPSelected.ProductKey : null);
        }
    }

    /// <summary>
    /// Overridden with an empty body, so the base class's click hook does nothing for this
    /// displayer.
    /// </summary>
    protected override void _onClick()
    {
    }
}
