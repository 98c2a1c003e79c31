/*
 * A home slider button whose CanClick always returns false, so Start deactivates its GameObject
 * and the base start never runs.
 */
using UnityEngine;
using ObvoVan.Gem;
using TMPro;


public class BtnHomeSliderBallActionAvailable : BtnHomeDisplayer
{

    // default event Methods
    // ============================================================================================

    public override bool CanClick
    {
        get
        {
            return false;
        }
    }


    public override void Start()
    {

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
