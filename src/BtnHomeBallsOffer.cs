/*
 * Shows a home-screen offer for balls the player doesn't own yet, taken from the first ball pack
 * placed in the shop. Reading CanClick looks up that pack and caches it, along with its matching
 * balls, in two fields. _init, run from Start and UpdateDisplay, reads those fields to fill the
 * title, label and ball container, or hides the button when the list is empty. CanClick must
 * therefore be read before _init for the offer to show.
 */
using System.Collections.Generic;
using UnityEngine;
using ObvoVan.Gem;
using TMPro;


public class BtnHomeBallsOffer : BtnHomeDisplayer
{

    public TextMeshProUGUI TxtTitle;
    public TextMeshProUGUI TxtSee;
    public PackBallsContainer BallsContainer;

    /// <summary>
    /// Set only by the CanClick getter; _init reads it without refreshing it.
    /// </summary>
    PackProduct m_packProduct;
    List<InGameProduct> m_availableBalls;

    // default event Methods
    // ============================================================================================

    public override bool CanClick
    {

        get
        {

            m_packProduct = Main.instance.PackProductsManager.GetFirstPack(PackProductType.BALL_AVAIALBLE, PackProductPlacementFlags.SHOP);

            if (m_packProduct != null)
            {
                // _getAvailableBall also writes m_availableBalls itself, so this assignment stores
                // that same list.
                m_availableBalls = _getAvailableBall(m_packProduct.FirstIAPBallCategory);
            }
            else
            {
                // With no pack there is no ball to offer, whatever an earlier call cached.
                m_availableBalls = null;
            }

            // False when there is no pack or when the player already owns every ball of the pack's
            // category.
            return m_availableBalls != null && m_availableBalls.Count > 0;
        }

    }


    public override void Start()
    {

        base.Start();


        if (Button == null)
            return;


        // set btn action
        if (Button != null)
        {
            // Clearing first leaves _onClicked as the only click handler.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(_onClicked);
        }


        _init();


    }

    public override void OnDestroy()
    {

        base.OnDestroy();

        TxtTitle = null;
        TxtSee = null;
        BallsContainer = null;

        m_availableBalls = null;

    }


    public override void Update()
    {
        base.Update();
    }


    // public utils
    // ============================================================================================

    public void UpdateDisplay()
    {
        _init();
    }


    // private utils
    // ============================================================================================

    void _hide()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }


    void _init()
    {

        // get current available offer
        if (m_packProduct != null && m_availableBalls != null && m_availableBalls.Count > 0)
        {

            TxtTitle.text = m_packProduct.GetLocalisedTitle();
            TxtSee.text = Localise.Get(LocaliseConstants.GET_IT);

            BallsContainer.Clear();
            // The first matching ball is passed as the second argument, alongside the full list.
            BallsContainer.Init(m_availableBalls, m_availableBalls[0], LocaliseConstants.PROMO_ONE_CHOOSE_BALL);

        }

        // hide is no more available offers
        else
        {

            _hide();

        }
    }


    List<InGameProduct> _getAvailableBall(BallCategory ballCateg)
    {

        // A fresh list on each call, so balls bought since the last call drop out.
        m_availableBalls = new List<InGameProduct>();


        // collect all in game products
        List<InGameProduct> list = LocalDB.GetByLocation<InGameProduct>("InGameProduct.", null);

        // filter infos:
        // -> type of product: ball
        // -> player has not the ball
        // -> categoty of ball

        CBall ball = null;
        int count = 0;
        int it = 0;

        int length = list.Count;
        InGameProduct iwgp = null;

        PlayerAllBalls pB = Main.instance.Player.AllBalls;

        if (list != null)
        {

            for (it = 0, count = length; it < count; it++)
            {

                iwgp = list[it];

                // is ball
                if (iwgp.Type != (int)Player.PlayerIWGPType.BALL) continue;

                // is locekd: player has not
                if (pB.HasBall(iwgp.ProductKey)) continue;

                // get db
                ball = LocalDB.Get<CBall>(iwgp.ProductKey);
                // Products whose key has no ball record are skipped rather than offered.
                if (ball == null) continue;

                // validate
                if (ball.Category != (int)ballCateg) continue;

                // Example: for products [owned ball, unowned ball of this category, unowned ball
                // of another category, non-ball], only the second one is added.
                m_availableBalls.Add(iwgp);

            }
        }

        return m_availableBalls;
    }

}
