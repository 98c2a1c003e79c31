/*
 * Shows a play-now button while the player has a daily challenge that is not finished; otherwise
 * it deactivates its own GameObject at start.
 */
using UnityEngine;
using ObvoVan.Gem;
using TMPro;

public class BtnHomePlayerChallenge : BtnHomeDisplayer
{

    public TextMeshProUGUI TxtPlayNow;


    public override bool CanClick
    {

        get
        {

            // get instance
            Player p = Main.HasInstance ? Main.instance.Player : null;

            // OR NO more challenge
            return p != null && p.DailyChallenge != null && !p.DailyChallenge.IsFinished;
        }

    }


    public override void OnDestroy()
    {

        base.OnDestroy();

        TxtPlayNow = null;

    }


    public override void Start()
    {

        // Reading CanClick here repeats the null-guarded challenge check, so the base start and
        // the label text run only when a challenge is open.
        if (CanClick)
        {

            CanClick = true;
            
            base.Start();

            TxtPlayNow.text = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_PLAY_NOW);
        }
        else
        {

            CanClick = false;

            // deactive
            gameObject.SetActive(false);
        }

    }



}
