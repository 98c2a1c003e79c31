/*
 * Shows a promotion panel with a title, an optional discount badge and a countdown to the
 * campaign's end, and handles taps on its Buy button. Assigning CommercialPromotion fills in every
 * text, works out the time left, and checks whether the Android store inventory knows the product.
 * Show does nothing until both the promotion and the product have been found. Update then takes
 * one second off the countdown at a time and hides the panel once it reaches zero. A click plays a
 * sound and is passed to _onDispatchClickSignal.
 */
using System;
using ObvoVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObvoVan.Gem;

public class ContainerPromoPack : NotificationDisplayer 
{
    private NotifyNewPromotionDTO m_commercialPromotion;

    public Text TxtTitle;
    public Text TxtTimeRemaining;
    public Text TxtReduction;
    public Button BtnBuy;
    public GameObject ContainerReduction;

    /// <summary>
    /// Localised countdown template with its hour, minute and second tags still in place; the
    /// setter and each tick fill a fresh copy, so the tags are never consumed.
    /// </summary>
    private string m_txtTimeWithTags;
    
    /// <summary>
    /// Set once by the setter, then reduced by one second on each tick in Update.
    /// </summary>
    private TimeSpan m_timeSpanRemaining = TimeSpan.FromSeconds(0);
    /// <summary>
    /// Frame time gathered since the last tick; anything above one second carries over to the next
    /// tick.
    /// </summary>
    private float m_currentTime;
    /// <summary>
    /// True only when the inventory returned details for the store product ID; Show requires it.
    /// </summary>
    private bool m_hasFindTheProduct = false;

    public NotifyNewPromotionDTO CommercialPromotion
    {
        set
        {
            m_commercialPromotion = value;

            TxtTitle.text               = Localise.Get(LocaliseConstants.POPUP_PROMO_TITLE);
            

            // A discount of zero or below hides the badge; a discount of 30 replaces the tag in
            // the localised text with 30.
            if (m_commercialPromotion.Discount > 0)
            {
                string txtReduction = Localise.Get(LocaliseConstants.POPUP_PROMO_DISCOUNT);
                txtReduction = txtReduction.Replace(LocaliseConstants.POPUP_PROMO_DISCOUNT_TAG, m_commercialPromotion.Discount + string.Empty);

                TxtReduction.text       = txtReduction;

                ContainerReduction.SetActive(true);
            }
            else
            {
                ContainerReduction.SetActive(false);
            }
            
            DateTime startTime          = m_commercialPromotion.StartCampaignTimeMS.FromUTCMSTimestamp();

            // Example: a 48 hour campaign that began 10 hours ago ends 38 hours from now, so the
            // countdown starts near 38 hours and 0 minutes.
            DateTime endTime            = startTime.AddHours(m_commercialPromotion.DurationInHours);

            // FromUTCMSTimestamp gives local time, as DateTime.Now is.
            m_timeSpanRemaining         = endTime.Subtract(System.DateTime.Now);

            m_txtTimeWithTags           = Localise.Get(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI);
            // Whole days count in the hours: 26 hours remaining shows as 26 hours.
            TxtTimeRemaining.text       = m_txtTimeWithTags.Replace(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI_TAG_HOURS, ((int)m_timeSpanRemaining.TotalHours).GetTimeNumberFormat());
            TxtTimeRemaining.text       = TxtTimeRemaining.text.Replace(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI_TAG_MIN, m_timeSpanRemaining.Minutes.GetTimeNumberFormat());
            TxtTimeRemaining.text       = TxtTimeRemaining.text.Replace(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI_TAG_SEC, m_timeSpanRemaining.Seconds.GetTimeNumberFormat());
            
            // An active text is what lets Update tick; see its early return.
            TxtTimeRemaining.gameObject.SetActive(true);
            
            GoogleProductTemplate productTemplate = null;

            productTemplate             = AndroidInAppPurchaseManager.instance.Inventory.GetProductDetails(m_commercialPromotion.StoreProductID);
            m_hasFindTheProduct         = productTemplate != null;

        }
    }

    public override void Awake()
    {
        base.Awake();
    }

	public override void Start ()
    {
        base.Start();

        BtnBuy.onClick.AddListener(_clicPromo);
	}

    public override void Show()
    {
        // Both values come from the CommercialPromotion setter, so it must be assigned before Show
        // for anything to appear.
        if(m_commercialPromotion == null || !m_hasFindTheProduct)
        {
            return;
        }

        base.Show();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Removes the handler added in Start before the references are released.
        BtnBuy.onClick.RemoveAllListeners();

        TxtTitle = null;
        TxtReduction = null;
        TxtTimeRemaining = null;
        BtnBuy = null;
        ContainerReduction = null;

        m_commercialPromotion       = null;
        m_txtTimeWithTags           = null;
    }

	// Update is called once per frame
	public override void Update ()
    {
        base.Update();

        // Once the countdown ends the text is made inactive, so no ticks run after Hide.
        if(!TxtTimeRemaining.IsActive())
        {
            return;
        }

        m_currentTime += Time.deltaTime;

        // At most one second is taken off per frame. Frames of 0.6 and 0.5 seconds give one tick
        // at 1.1, with 0.1 carried over.
        if (m_currentTime >= 1f)
        {
            m_timeSpanRemaining = m_timeSpanRemaining.Subtract(TimeSpan.FromSeconds(1));
            TxtTimeRemaining.text = m_txtTimeWithTags.Replace(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI_TAG_HOURS, ((int)m_timeSpanRemaining.TotalHours).GetTimeNumberFormat());
            TxtTimeRemaining.text = TxtTimeRemaining.text.Replace(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI_TAG_MIN, m_timeSpanRemaining.Minutes.GetTimeNumberFormat());
            TxtTimeRemaining.text = TxtTimeRemaining.text.Replace(LocaliseConstants.POPUP_PROMO_TIME_REMAINING_MINI_TAG_SEC, m_timeSpanRemaining.Seconds.GetTimeNumberFormat());

            // Reaching zero first deactivates the timer text, which stops any further ticks, and
            // then hides the whole panel.
            if (m_timeSpanRemaining <= TimeSpan.Zero)
            {
                TxtTimeRemaining.gameObject.SetActive(false);
                Hide();
                return;
            }

            // Subtracting rather than resetting keeps the fractional remainder, so ticks stay in
            // step with real time.
            m_currentTime = m_currentTime - 1f;
        }
	}
    
    protected override void _initPositions()
    {   
        // The placed position becomes the end point, and the start point is one full width to its
        // left. Example: at x = 0 with a width of 400, the start is at x = -400.
        m_posEnd = m_rectTransform.localPosition;
        m_rectTransform.localPosition = new Vector3(m_rectTransform.localPosition.x - m_rectTransform.rect.width, m_rectTransform.localPosition.y);
        m_posStart = m_rectTransform.localPosition;

        m_hasGottenPositions = true;
    }

    private void _clicPromo()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);
        _onDispatchClickSignal();
    }
}
