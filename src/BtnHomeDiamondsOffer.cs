/*
 * Shows a home-screen diamonds offer while the player carries the tag "show_diamonds_offer_1".
 * CanClick and _init apply the same null-guarded tag check. Start wires the click to _onClicked
 * and fills both labels with localised text. UpdateDisplay reruns that step, so a removed tag
 * hides the button.
 */
using UnityEngine;
using ObvoVan.Gem;
using TMPro;



public class BtnHomeDiamondsOffer : BtnHomeDisplayer
{

    public TextMeshProUGUI TxtDiamondsOffers;
    public TextMeshProUGUI TxtGetIt;


    public override bool CanClick
    {

        get
        {
            // Each link from Main to the tag set is checked in turn, so a missing Main, player or
            // tag set gives false rather than an exception.
            return Main.HasInstance && Main.instance.Player != null &&
                Main.instance.Player.Tags != null && Main.instance.Player.Tags.HasTag("show_diamonds_offer_1");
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
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(_onClicked);
        }


        // Runs only when the button exists; without it the labels are never filled.
        _init();
    }

    public override void OnDestroy()
    {

        base.OnDestroy();


        TxtDiamondsOffers = null;
        TxtGetIt = null;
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

        if (Main.HasInstance && Main.instance.Player != null && Main.instance.Player.Tags != null && Main.instance.Player.Tags.HasTag("show_diamonds_offer_1"))
        {

            TxtDiamondsOffers.text = Localise.Get(LocaliseConstants.DIAMONDS_PERCENTAGE_OFFERS);
            TxtGetIt.text = Localise.Get(LocaliseConstants.GET_IT);
        }

        // hide is no more available offers
        else
        {

            _hide();

        }
    }
}
