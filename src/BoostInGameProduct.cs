/*
 * Displays a boost that is sold as an in-game product. Init stores the product and sets the price
 * bar's affordability from the player's balance. It then initialises the bar with the price and
 * passes the Booster that LocalDB returns for the product key to the base displayer. A click
 * reports the product's Key to SignalOnSelectBoost, not the booster's.
 */
using UnityEngine;
using UnityEngine.UI;
using ObvoVan;
using ObvoVan.Gem;

// Extended class to show a boost/molitva and it price in a locked/unlocked state
public class BoostInGameProduct : BoostDisplayer
{
    /* MEMBERS */

    public MoneyTypeDisplayer MoneyBarDisplayer;

    private InGameProduct m_inGameProduct;

    /* CONSTRUCTOR */

	public BoostInGameProduct() : base()
	{
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        MoneyBarDisplayer = null;

        m_inGameProduct = null;
    }

    /* PUBLIC METHODS */

    public virtual void Init(InGameProduct inGameProduct)
    {
        m_inGameProduct = inGameProduct;

        MoneyBarDisplayer.CanAfford = Main.instance.Player.CanAfford(inGameProduct.PriceMoneyType, inGameProduct.PriceAmount);
        MoneyBarDisplayer.Init(inGameProduct.PriceMoneyType, inGameProduct.PriceAmount);

        base.Init(LocalDB.Get<Booster>(inGameProduct.ProductKey));
    }

    /* PROTECTED AND PRIVATE METHODS */

    protected override void _onClick()
    {
        // The key comes from the product stored by Init. With no listener attached, the click does
        // nothing.
        if (SignalOnSelectBoost != null)
            SignalOnSelectBoost.Invoke(m_inGameProduct.Key);
    }
}
