/*
 * Shows a purchase confirmation for an in-game product (a ball skin, cards or gold), which can
 * also be obtained with a card instead of money. Callers set CardKeyUsed, then InGameProduct, then
 * call Show. The product setter clears the view and fills it through _initForBallSkin, which reads
 * the card key. Show wires the buttons last because clearing removes their listeners. Buy raises
 * SignalOnBuyInGameProduct without hiding; closing or hiding runs _clear, which empties the view
 * and resets both the product and the card key.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using ObvoVan.Gem;

public class PopupBuyInGameProduct : GamePopup
{
	/// <summary>
	/// cardKeyUsed is null when the product is paid with money.
	/// </summary>
	public delegate void SignalOnBuyInGameProductHandler(InGameProduct inGameProduct, string cardKeyUsed);
	public event SignalOnBuyInGameProductHandler SignalOnBuyInGameProduct;



	public Button BtnClose;
	public Button BtnBuy;

	public Text TxtTitle;
	public Text TxtAccept;
	public Text TxtPrice;

	public GameObject BallSkinDisplayer;

	public Image ImageInGameProduct;
	public Image ImgItem;

	public Text TxtStrength;
	public Text TxtPrecision;

	public Text TxtGetIt;

    public GameObject PrimaryMoneyDisplayer;
    public GameObject SecondaryMoneyDisplayer;

    protected InGameProduct m_product;
    protected string m_cardKeyUsed;

    /// <summary>
    /// A non-null key switches to the "get it" layout and hides the price, the accept text and both
    /// money displayers. Null restores them and shows both displayers until _initForBallSkin keeps
    /// only the one matching the currency.
    /// </summary>
    public string CardKeyUsed
    {
        set
        {
            m_cardKeyUsed = value;
            bool isCardProduct = (m_cardKeyUsed != null);

            TxtGetIt.gameObject.SetActive(isCardProduct);
            TxtPrice.gameObject.SetActive(!isCardProduct);
            TxtAccept.gameObject.SetActive(!isCardProduct);

            PrimaryMoneyDisplayer.SetActive(!isCardProduct);
            SecondaryMoneyDisplayer.SetActive(!isCardProduct);
        }
    }

    public InGameProduct InGameProduct
    {
        get { return m_product; }
        set 
        {
            // Clearing also removes the button listeners and the hide subscription, so a product
            // set after Show leaves the buttons without handlers until the next Show.
            _clearDisplayer();

            if (value == null)
                return;

            m_product = value;
            _initForBallSkin();
        }
    }


    /// <summary>
    /// The gold highlight, (255, 231, 99) in 0..1 channels.
    /// </summary>
    protected static Color M_GOLD_COLOR = new Color(255.0f / 255.0f, 231f / 255.0f, 99f / 255.0f);
    public override void Awake()
	{
		base.Awake();
	    
        // This is set after base.Awake, so it replaces any value the base assigns.
        m_canBeSkipped = false;
        TxtAccept.text = Localise.Get(LocaliseConstants.OK);
        TxtGetIt.text = Localise.Get(LocaliseConstants.BALLS_CHOOSE_BALL);
	}


	public override void OnDestroy()
	{
	    // m_tween may never have been created, hence the null check before unsubscribing.
	    if (m_tween != null)
	        m_tween.SignalOnFinished -= _onFinalTweensFinished;

        BtnClose.onClick.RemoveAllListeners();
        BtnBuy.onClick.RemoveAllListeners();

        SignalOnHide -= _clear;
	    SignalOnBuyInGameProduct = null;

		base.OnDestroy();

		BtnClose = null;
	    BtnBuy = null;

	    TxtTitle = null;
        TxtAccept = null;
		TxtPrice = null;

	    BallSkinDisplayer = null;

	    ImageInGameProduct = null;
	    ImgItem = null;

        PrimaryMoneyDisplayer = null;
        SecondaryMoneyDisplayer = null;

		TxtStrength = null;
	    TxtPrecision = null;

	    m_product = null;
	    m_cardKeyUsed = null;
	}

	public override void InternalShow()
	{
	    // The product must be set before the popup can appear; otherwise a warning is logged and
	    // nothing is shown.
	    if (m_product == null)
	    {
	        Debug.LogWarning("[PopupBuyInGameProduct.Show] Impossible to show the popup until the current ingame product is not setted");
	        return;
	    }

	    base.InternalShow();
	}

	public override void Hide(bool shouldDeactivateGO = true, bool shouldDispatchSignal = true)
	{
	    base.Hide(shouldDeactivateGO, shouldDispatchSignal);
        // After the base hide, the view, the product and the card key are all reset, so the next
        // use must set them again.
        _clear();
	}

    public override void Show()
    {
        BtnBuy.gameObject.SetActive(true);
	    // Listeners are reset on every Show, so a second Show without a clear in between does not
	    // add them twice.
	    BtnClose.onClick.RemoveAllListeners();
	    BtnBuy.onClick.RemoveAllListeners();
	    BtnClose.onClick.AddListener(_onClose);
        BtnBuy.onClick.AddListener(_onBuy);

        // This subscription lets _clear run when the base signals a hide; _clearDisplayer
        // unsubscribes it again.
        SignalOnHide += _clear;

        base.Show();
	}





	protected void _initForBallSkin()
	{
		if (m_product == null)
		{
		    Debug.LogWarning("[PopupBuyInGameProduct._initForBallSkin] Error when we trying to display the ball skin cause the product is null");
		    return;
		}

        // Gems go to the primary displayer and any other currency to the secondary one.
        bool inGameProductPayedWithGems = (m_product.PriceMoneyType == (int)Configs.MoneyType.E_MoneyType__Gems);

	    // Concatenating with an empty string turns the numeric amount into text.
	    TxtPrice.text = m_product.PriceAmount + string.Empty;

        if (m_product.Type == (int)Configs.InGameProductType.E_InGameProductType__Ball_Skin)
        {
            
            // Without a card, the currency decides which displayer shows; with a card, both stay
            // hidden.
            if (m_cardKeyUsed == null)
            {
                PrimaryMoneyDisplayer.SetActive(inGameProductPayedWithGems);
                SecondaryMoneyDisplayer.SetActive(!inGameProductPayedWithGems);
            }
            else
            {
                PrimaryMoneyDisplayer.SetActive(false);
                SecondaryMoneyDisplayer.SetActive(false);
            }

            ImgItem.sprite = m_product.Sprite;
            TxtTitle.text = Localise.Get(LocaliseConstants.BALLS_BUY_BALL);

            // The ball is looked up by the product key. If none is found, the strength and
            // precision texts keep whatever values they held before.
            CBall ball = LocalDB.Get<CBall>(m_product.ProductKey);

            if (ball != null)
            {
                // The bonus is stored in thousandths, for example 150 is shown as "+15". Only a
                // positive bonus is gold and gets a "+"; zero and negative values are white with no
                // sign.
                if (ball.BonusForcePCI > 0)
                {
                    TxtStrength.color = M_GOLD_COLOR;
                    TxtStrength.text = "+" + ball.BonusForcePCI.toPCI();
                }
                else
                {
                    TxtStrength.color = Color.white;
                    TxtStrength.text = ball.BonusForcePCI.toPCI();
                }

                if (ball.BonusPrecisionPCI > 0)
                {
                    TxtPrecision.color = M_GOLD_COLOR;
                    TxtPrecision.text = "+" + ball.BonusPrecisionPCI.toPCI();
                }
                else
                {
                    TxtPrecision.color = Color.white;
                    TxtPrecision.text = ball.BonusPrecisionPCI.toPCI();
                }


            }

            BallSkinDisplayer.SetActive(true);
            ImageInGameProduct.gameObject.SetActive(false);
        }
        else
        {
            // This is the same currency choice as for ball skins, folded into one expression; both
            // displayers are off when a card is used.
            PrimaryMoneyDisplayer.SetActive(m_cardKeyUsed == null && inGameProductPayedWithGems);
            SecondaryMoneyDisplayer.SetActive(m_cardKeyUsed == null && !inGameProductPayedWithGems);

            string title = string.Empty;
            if (m_product.Type == (int)Configs.InGameProductType.E_InGameProductType__Card)
            {
                // For example, an amount of 3 replaces the tag with "3" in the plural string,
                // while an amount of 1 or less uses the singular string.
                if (m_product.ProductAmount > 1)
                {
                    title = Localise.Get(LocaliseConstants.INGAMEPRODUCT_BUY_CARDS);
                    title = title.Replace(LocaliseConstants.INGAMEPRODUCT_BUY_CARDS_TAG, m_product.ProductAmount + string.Empty);
                }
                else
                    title = Localise.Get(LocaliseConstants.INGAMEPRODUCT_BUY_CARD);
            }
            else if (m_product.Type == (int)Configs.InGameProductType.E_InGameProductType__Gold)
            {
                title = Localise.Get(LocaliseConstants.INGAMEPRODUCT_BUY_GOLD);
                title = title.Replace(LocaliseConstants.INGAMEPRODUCT_BUY_GOLD_TAG, m_product.ProductAmount + string.Empty);
            }

            TxtTitle.text = title;

            ImageInGameProduct.sprite = m_product.Sprite;
            // The image is hidden when the product has no sprite.
            ImageInGameProduct.gameObject.SetActive(ImageInGameProduct.sprite != null);

            BallSkinDisplayer.SetActive(false);
            // Paying with a card keeps the "get it" layout of the CardKeyUsed setter.
            TxtGetIt.gameObject.SetActive(m_cardKeyUsed != null);
            TxtAccept.gameObject.SetActive(m_cardKeyUsed == null);


        }

    }

    protected virtual void _clearDisplayer()
    {
        if (BtnClose != null) BtnClose.onClick.RemoveAllListeners();
        if (BtnBuy != null) BtnBuy.onClick.RemoveAllListeners();

	    SignalOnHide -= _clear;

	    // Only the title, the ball-skin sprite and the ball-skin displayer are reset here; the
	    // other texts keep their values until they are overwritten.
	    TxtTitle.text = string.Empty;

	    ImgItem.sprite = null;
	    BallSkinDisplayer.SetActive(false);
    }

    protected virtual void _clear()
    {
        _clearDisplayer();

        m_product = null;
        m_cardKeyUsed = null;
    }


	protected void _onClose()
	{
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        Hide();
	}

	protected void _onBuy()
	{
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        // The event fires only when it has subscribers and a product is set. The popup stays open
        // here.
        if (SignalOnBuyInGameProduct != null && m_product != null)
            SignalOnBuyInGameProduct(m_product, m_cardKeyUsed);
	}
}
