using UnityEngine;
using ObvoVan.Gem;
using TMPro;


/// <summary>
/// Slider for the card collection event; it needs a player that has GOCCards and the
/// "cards_collect_event" tag.
/// </summary>
public class BtnHomeSliderCardsCollection : BtnHomeDisplayer
{

    // default event Methods
    // ============================================================================================


    public override bool CanClick
    {

        get
        {

            // get instance
            Player p = Main.HasInstance ? Main.instance.Player : null;
            // Without the tag the slider hides even when the player has cards.
            bool showEvent = p != null && p.Tags != null && p.Tags.HasTag("cards_collect_event");


            // no player or
            // no cards or event not shown
            return p != null && p.GOCCards != null && showEvent;
        }

    }


    public override void Start()
    {

        // if event is shown
        if (CanClick)
        {
            base.Start();

        }
        else
        {
            // deactive
            gameObject.SetActive(false);
        }
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
    }


}
