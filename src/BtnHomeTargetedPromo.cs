/*
 * Shows a home-screen button for the first targeted promo pack placed on the home screen, and
 * hides the button when no usable pack exists. The pack is loaded on demand by CanClick or
 * explicitly by UpdateDisplay. _init then fills the title and bonus text, tints the background and
 * percentage text, toggles deal illustrations by product ID, and starts the timer from the first
 * tag with time left. A pack tied to a ball category is accepted only if the player still lacks
 * some ball of that category.
 */
using System.Collections.Generic;
using ObvoVan.Gem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BtnHomeTargetedPromo : BtnHomeDisplayer
{
	public TextMeshProUGUI TxtTitle;
	public TextMeshProUGUI TxtPercentage;
	public GameObject SuperDealIllu;
	public GameObject MegaDealIllu;
	public GameObject MassiveDealIllu;
	public TimerDisplayer TimerDisplayer;
	
	/// <summary>
	/// Null until _loadPackProduct accepts a pack; while null, CanClick returns false and _init
	/// hides the button.
	/// </summary>
	private PackProduct m_packProduct;
	
	/***********/
	/* GET/SET */
	/***********/
	public PackProduct TargetedPromo { get { return this.m_packProduct; } }
	
	public override bool CanClick
	{
		get
		{
			// Each read retries the load while nothing is cached, so a pack that becomes available
			// later can still enable the click.
			if (this.m_packProduct == null)
			{
				this._loadPackProduct();
			}
			return this.m_packProduct != null;
		}
	}
	
	/**********/
	/* EVENTS */
	/**********/
	public override void Start()
	{
		base.Start();
		
		if (this.Button == null)
		{
			return;
		}
		
		// delegates and ini
		if (this.Button != null)
		{
			// Clearing existing listeners first leaves _onClicked as the button's only click
			// handler.
			this.Button.onClick.RemoveAllListeners();
			this.Button.onClick.AddListener(this._onClicked);
		}
		
		this._init();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.TxtTitle = null;
		this.TxtPercentage = null;
		this.SuperDealIllu = null;
		this.MegaDealIllu = null;
		this.MassiveDealIllu = null;
		this.TimerDisplayer = null;
	}

	public override void Update()
	{
		base.Update();
	}

	public void UpdateDisplay()
	{
		this._loadPackProduct();
		this._init();
	}
	
	/****************/
	/* PRIVATE UTXL */
	/****************/
	
	private void _loadPackProduct()
	{
		// Reset first so that every early return leaves no pack from an earlier load.
		this.m_packProduct = null;

		List<PackProduct> l_packProductsList = Main.instance.PackProductsManager.GetAllPromoPerType(PackProductType.TARGETED_PROMO, PackProductPlacementFlags.HOME);
		PackProduct l_packProduct = (l_packProductsList != null && l_packProductsList.Count > 0) ? l_packProductsList[0] : null;
		PackProductIAP l_packProductIAP = (l_packProduct != null && l_packProduct.IAPs != null && l_packProduct.IAPs.Count > 0) ? l_packProduct.IAPs[0] : null;

		if (l_packProductIAP == null)
		{
			return;
		}


		// A category of -1 skips the ball check; any other category rejects the pack when no
		// unowned ball of that category is found.
		if (l_packProductIAP.BallCategoryType != -1 && !this._hasAvailableBalls(l_packProductIAP.BallCategoryType))
		{
			return;
		}

		// load from manager
		this.m_packProduct = l_packProduct;
	}

	private void _hide()
	{
		if (this.gameObject != null)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	private void _init()
	{
		if (this.m_packProduct != null)
		{
			this._setText(this.m_packProduct);
			this._setColors(this.m_packProduct);
			this._manageTargetedTimed(this.m_packProduct.ShowOnTags);
		}
		else
		{
			this._hide();
		}
	}

	private void _manageTargetedTimed(List<string> tags)
	{
		int l_iter = 0;
		int l_tagsListCount = (tags!=null?tags.Count:0);
		double l_totalRemainTimeS = 0d;
		// The first tag with positive remaining time wins, e.g. tags [a, b] with 0 and 3600.7
		// seconds left start the timer at 3600, since the cast truncates.
		for (l_iter = 0; l_iter < l_tagsListCount; ++l_iter)
		{
			l_totalRemainTimeS = PlayerTagsSave.Get().GetTagTimedRemainS(tags[l_iter]);
			if (l_totalRemainTimeS > 0d)
			{
				this.TimerDisplayer.Init((long)l_totalRemainTimeS);
				return; // a timed tag was found so we are done
			}
		}
		// Reached when there are no tags or none has time left, so the timer gets zero.
		this.TimerDisplayer.Init(0L);
	}

	private void _setColors(PackProduct packProduct)
	{
		if (this.BG != null)
		{
			this.BG.color = packProduct.BodyColour;
		}
		if (this.TxtPercentage != null)
		{
			// The percentage text uses the body colour blended with black at 0.5, keeping it in
			// the same hue as the background.
			this.TxtPercentage.color = ColourUtil.Blend(packProduct.BodyColour, Color.black, 0.5f);
		}

		PackProductIAP l_packProductIAP = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

		if (l_packProductIAP != null && l_packProductIAP.ProductID != null)
		{
			// The three checks are independent, so an ID matching none of them hides every
			// illustration; with no IAP or ID, the illustrations keep their previous state.
			bool hasSuper = l_packProductIAP.ProductID.Contains("promo_super_deal");
			bool hasMega = l_packProductIAP.ProductID.Contains("promo_mega_deal");
			bool hasMassive = l_packProductIAP.ProductID.Contains("promo_massive_deal");

			this.SuperDealIllu.SetActive(hasSuper);
			this.MegaDealIllu.SetActive(hasMega);
			this.MassiveDealIllu.SetActive(hasMassive);
		}
	}

	private void _setText(PackProduct packProduct)
	{
		this.TxtTitle.text = packProduct.GetLocalisedTitle();

		PackProductIAP l_packProductIAP = (packProduct.IAPs != null && packProduct.IAPs.Count > 0) ? packProduct.IAPs[0] : null;

		if (l_packProductIAP != null)
		{
			string l_str = Localise.Get(LocaliseConstants.PROMO_BONUS_PERCENTAGE_SMALL);
			// The pack's bonus string is put in place of the placeholder tag in the localised
			// template.
			l_str = l_str.Replace(LocaliseConstants.PROMO_BONUS_PERCENTAGE_TAG, l_packProductIAP.BonusStr);
			this.TxtPercentage.text = l_str;
			this.TxtPercentage.gameObject.SetActive(true);
		}
		else
		{
			this.TxtPercentage.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Walks the in-game products and skips non-ball products, balls the player already owns, and
	/// keys with no ball data; it returns true at the first remaining ball whose category matches.
	/// </summary>
	private bool _hasAvailableBalls(int ballCategoryType)
	{
		List<InGameProduct> l_ballInGameProducts = LocalDB.GetByLocation<InGameProduct>("InGameProduct.", null);
		CBall l_cBall = null;
		int l_iter = 0;
		int l_count = (l_ballInGameProducts != null) ? l_ballInGameProducts.Count : 0;
		InGameProduct l_inGameProduct;
		PlayerAllBalls l_playerAllBalls = Main.instance.Player.AllBalls;
		if (l_ballInGameProducts != null)
		{
			for (l_iter = 0, l_count = l_ballInGameProducts.Count; l_iter < l_count; ++l_iter)
			{
				l_inGameProduct = l_ballInGameProducts[l_iter];
				if (l_inGameProduct.Type != ProductType.BALL)
				{
					continue;
				}

				if (l_playerAllBalls.HasBall(l_inGameProduct.ProductKey))
				{
					continue; // the player has this ball, skip etc.
				}

				l_cBall = LocalDB.Get<CBall>(l_inGameProduct.ProductKey);
				if (l_cBall == null)
				{
					continue;
				}

				// is there at least 1 ball matching the category
				if (l_cBall.Category == ballCategoryType)
				{
					return true;
				}
			}
		}

		return false;
	}
}
