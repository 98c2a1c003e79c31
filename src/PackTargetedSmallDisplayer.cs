/*
 * Shows a compact targeted pack offer with no close button and no purchase event of its own. Init
 * goes through _init, which does nothing when the pack has no IAP; otherwise it hands the first
 * IAP to the base class, picks a random ball, fills the bonus percentage, colours and deal
 * illustration, writes every reward into one comma-separated line and starts a timer from the
 * pack's tags. Clean clears the chosen ball and hides the object, so the next Init with no balls
 * shows none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using ObvoVan.Gem;

public class PackTargetedSmallDisplayer : BaseProductDisplayer
{
    public TextMeshProUGUI TxtPercentage;
    public TextMeshProUGUI TxtRewards;
    public Image ImgBody;
    public PackBallsContainer PackBallsContainer;
    public Image IlluBg;
    public GameObject SuperDealIllu;
    public GameObject MegaDealIllu;
    public GameObject MassiveDealIllu;
    public TimerDisplayer TimerDisplayer;

    protected InGameProduct m_ballIGPSelected;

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

        TxtPercentage = null;
        ImgBody = null;
        PackBallsContainer = null;
        TxtRewards = null;
        IlluBg = null;
        SuperDealIllu = null;
        MegaDealIllu = null;
        MassiveDealIllu = null;
        TimerDisplayer = null;

        m_ballIGPSelected = null;
    }

    public void Init(PackProduct packProduct, List<InGameProduct> allBalls)
    {
        _init(packProduct, allBalls);
    }

    public void Clean()
    {
        // Clearing the ball here is the only reset; _init keeps the previous ball when given no
        // list.
        m_ballIGPSelected = null;
        gameObject.SetActive(false);
    }

    public override void Clear()
    {
        base.Clear();
    }

    private void _init(PackProduct packProduct, List<InGameProduct> allBalls)
    {
        PackProductIAP iap = (packProduct != null && packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        if (iap == null)
        {
            return;
        }

        base.Init(packProduct, iap, iap.LocalisedPriceStr);

        // The upper bound is excluded, so any ball of the list may be chosen. With no list, the
        // ball from the previous Init stays.
        if (allBalls != null && allBalls.Count > 0)
        {
            m_ballIGPSelected = allBalls[UnityEngine.Random.Range(0, allBalls.Count)];
        }

        // The ball tested here may come from an earlier Init, in which case the container receives
        // that ball with a null or empty list.
        if (m_ballIGPSelected != null)
        {
            CBall ball = LocalDB.Get<CBall>(m_ballIGPSelected.ProductKey);

            PackBallsContainer.Init(allBalls, ball, LocaliseConstants.POPUP_PROMO_A_BALL_GIFTED);

            PackBallsContainer.gameObject.SetActive(true);
        }
        else
        {
            PackBallsContainer.gameObject.SetActive(false);
        }


        _setText(packProduct);
        _setColors(packProduct);
        // Rewards are written after the ball is chosen because the last reward entry depends on
        // m_ballIGPSelected.
        _setRewards(iap);

        _manageTargetedTimed(packProduct.ShowOnTags);
    }

    private void _manageTargetedTimed(List<string> tags)
    {
        int i = 0;
        // A null tag list gives zero passes and a zero timer.
        int l = (tags != null) ? tags.Count : 0;
        double remainingS = 0;

        for (i = 0; i < l; i++)
        {
            // The first tag with time left wins, and the cast to long drops any fraction of a
            // second.
            remainingS = PlayerTagsSave.Get().GetTagTimedRemainS(tags[i]);

            if (remainingS > 0)
            {
                TimerDisplayer.Init((long)remainingS);

                return;
            }
        }

        TimerDisplayer.Init(0);
    }

    protected virtual void _setRewards(PackProductIAP iap)
    {
        // addComa records whether an entry is already written, so ", " goes only between entries:
        // gold, cards and a ball give three entries and two separators.
        bool addComa = false;
        string rewardText = null;

        // Emptied first so an IAP with no rewards and no ball leaves a blank line instead of stale
        // text.
        TxtRewards.text = string.Empty;

        if (iap.PrimaryMoney > 0)
        {
            addComa = true;
            rewardText = Localise.Get(LocaliseConstants.PROMO_REWARDS_GOLD);
            // Amounts are formatted before replacing the shared reward tag in each localised
            // template.
            rewardText = rewardText.Replace(LocaliseConstants.PROMO_REWARDS_TAG, StringFormatUtil.FormatLong(iap.PrimaryMoney));

            TxtRewards.text = rewardText;
        }

        if (iap.SecondaryMoney > 0)
        {
            if (addComa)
            {
                TxtRewards.text += ", ";
            }

            addComa = true;
            rewardText = Localise.Get(LocaliseConstants.PROMO_REWARDS_DIAMONDS);
            rewardText = rewardText.Replace(LocaliseConstants.PROMO_REWARDS_TAG, StringFormatUtil.FormatLong(iap.SecondaryMoney));

            TxtRewards.text += rewardText;
        }

        if (iap.NumCardsGiven > 0)
        {
            if (addComa)
            {
                TxtRewards.text += ", ";
            }

            addComa = true;

            rewardText = Localise.Get(LocaliseConstants.PROMO_REWARDS_CARDS);
            rewardText = rewardText.Replace(LocaliseConstants.PROMO_REWARDS_TAG, StringFormatUtil.FormatInteger(iap.NumCardsGiven));

            TxtRewards.text += rewardText;
        }

        if (m_ballIGPSelected != null)
        {
            if (addComa)
            {
                TxtRewards.text += ", ";
            }

            addComa = true;

            rewardText = Localise.Get(LocaliseConstants.PROMO_REWARDS_BALL);
            // A pack grants a single ball, so the count is the fixed text "1".
            rewardText = rewardText.Replace(LocaliseConstants.PROMO_REWARDS_TAG, "1");

            TxtRewards.text += rewardText;
        }
    }

    protected virtual void _setColors(PackProduct packProduct)
    {
        if (ImgBody != null)
        {
            ImgBody.color = packProduct.BodyColour;
        }

        // Computed once and shared by the percentage text and the illustration background so both
        // match.
        Color percentageColour = ColourUtil.Blend(packProduct.BodyColour, Color.black, 0.35f);

        if (TxtPercentage != null)
        {
            TxtPercentage.color = percentageColour;
        }

        if (IlluBg != null)
        {
            IlluBg.color = percentageColour;
        }

        PackProductIAP iap = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        if (iap != null && iap.ProductID != null)
        {
            // Substring tests on the product ID choose the illustration; with no match all three
            // are hidden, and a null ID leaves them unchanged.
            bool isSuperDeal = iap.ProductID.Contains("promo_super_deal");
            bool isMegaDeal = iap.ProductID.Contains("promo_mega_deal");
            bool isMassiveDeal = iap.ProductID.Contains("promo_massive_deal");

            SuperDealIllu.SetActive(isSuperDeal);
            MegaDealIllu.SetActive(isMegaDeal);
            MassiveDealIllu.SetActive(isMassiveDeal);
        }
    }

    protected virtual void _setText(PackProduct packProduct)
    {
        PackProductIAP iap = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

        if (iap != null)
        {
            string bonusPercentage = Localise.Get(LocaliseConstants.PROMO_BONUS_PERCENTAGE);

            // The IAP's bonus string replaces the tag in the localised percentage template.
            bonusPercentage = bonusPercentage.Replace(LocaliseConstants.PROMO_BONUS_PERCENTAGE_TAG, iap.BonusStr);

            TxtPercentage.text = bonusPercentage;
            TxtPercentage.gameObject.SetActive(true);
        }
        else
        {
            TxtPercentage.gameObject.SetActive(false);
        }
    }
}
