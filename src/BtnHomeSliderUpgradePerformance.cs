/*
 * A home slider button whose CanClick getter returns false in every case, so Start only
 * deactivates the GameObject and the base start never runs; OnDestroy just passes through to the
 * base.
 */
using UnityEngine;
using ObvoVan.Gem;
using TMPro;


public class BtnHomeSliderUpgradePerformance : BtnHomeDisplayer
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


    // default event Methods
    // ============================================================================================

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
