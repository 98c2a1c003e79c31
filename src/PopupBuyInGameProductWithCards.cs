/*
 * Reveals a list of won cards and tallies the gold and gems they give. ShowCardRetrievalAnimation
 * stores the keys and offers two paths: clicking the product image reveals the first pending card
 * through CardAnimation, and _onCardHidden then drops it into a type grid, while the show-all
 * button sends every pending key through _addCards and the _displayCards coroutine. Coin cards
 * shown in the grids add to the earned totals, which Update counts up on screen and Hide turns
 * into particles before the grids are emptied. _clear resets listeners, coroutines and totals for
 * the next use.
 */
using UnityEngine;
using UnityEngine.UI;
using ObvoVan.Gem;
using System.Collections.Generic;
using System;
using System.Collections;

public class PopupBuyInGameProductWithCards : PopupBuyInGameProduct
{
	public Button BtnShowAllCards;
	public Button BtnRetrieveAllCards;
	public Text TxtShowAllCards;
	public Text TxtRetrieveAllCards;
	public Transform GridUpgrade;
	public Transform GridBall;
	public Transform GridEnergy;
	public Transform GridMoney;
	public GameObject ContainerGoldDiams;
	public Text TxtDiamsEarned;
	public GameObject IcnDiamsEarned;
	public Text TxtGoldEarned;
	public GameObject IcnGoldEarned;
	public CardDisplayer SmallCardPrefab;

	public CardGiftDisplayer CardAnimation;

	public Button BtnInGameProduct;

	public ParticleSystem ParticleDiams;
	public ParticleSystem ParticleGold;

	public MoneyBarDisplayer MoneyBar;

	/// <summary>
	/// Only x and y are read, as the lower and upper vertical anchors set in Show; the two-argument
	/// constructor leaves z at zero.
	/// </summary>
	private static Vector3 ANCHORS_Y_DEFAULT = new Vector3( 0.275f, 0.725f );

	private Animator m_animator;

	/// <summary>
	/// Keys still waiting for a one-by-one reveal. _showCard consumes them from the front, and Hide
	/// treats a non-empty list as an unfinished reveal.
	/// </summary>
	private List<string> m_cardsWon;
	/// <summary>
	/// One grid displayer per distinct key; m_shownCardsCounts holds how many times each key was
	/// added.
	/// </summary>
	private Dictionary<string, CardDisplayer> m_shownCards;
	private Dictionary<string, int> m_shownCardsCounts;
	private Coroutine m_shakeCardCoroutine;
	private RotateShake m_rotateShake;

	private List<CardDisplayer> m_cardsWithAnimation;

	private RectTransform m_currentRectTransform;
	/// <summary>
	/// Fetched on first use and cached afterwards.
	/// </summary>
	public RectTransform CurrRectTransform
	{
		get{
			if (m_currentRectTransform == null) {
				m_currentRectTransform = gameObject.GetComponent<RectTransform>();
			}
			return m_currentRectTransform;
		}
	}

	/// <summary>
	/// Totals from coin cards shown in the grids. The two displayed values below trail them, and
	/// Update raises those values until they match.
	/// </summary>
	private int m_goldEarned;
	private int m_diamsEarned;

	private int m_currGoldDisplayed;
	private int m_currDiamsDisplayed;

	private Coroutine m_hideCoroutine;

	/// <summary>
	/// Recorded in Awake so Show can put the image back where it started. A recorded position of
	/// exactly zero is never restored.
	/// </summary>
	private Vector3 m_initialImgInGameProductPosition = Vector3.zero;
	
	public override void Awake()
	{
		base.Awake();

		m_animator = this.GetComponent<Animator>();
		m_rotateShake = ImageInGameProduct.GetComponent<RotateShake>();
		m_cardsWithAnimation = new List<CardDisplayer>();

		m_initialImgInGameProductPosition = ImageInGameProduct.rectTransform.localPosition;
	}

	/// <summary>
	/// _clear runs before the fields are nulled because it writes TxtGoldEarned and TxtDiamsEarned
	/// without a null check.
	/// </summary>
	public override void OnDestroy()
	{
		StopAllCoroutines();
		_clear();

		base.OnDestroy();
		
		BtnShowAllCards = null;
		BtnRetrieveAllCards = null;
		TxtShowAllCards = null;
		TxtRetrieveAllCards = null;
		GridUpgrade = null;
		GridBall = null;
		GridEnergy = null;
		GridMoney = null;
		ContainerGoldDiams = null;
		TxtDiamsEarned = null;
		TxtGoldEarned = null;
		IcnDiamsEarned = null;
		IcnGoldEarned = null;
		SmallCardPrefab = null;
		
		CardAnimation = null;
		
		m_animator = null;
		
		m_cardsWon = null;
		m_shownCards = null;
		m_shownCardsCounts = null;
		m_shakeCardCoroutine = null;
		m_cardsWithAnimation = null;
		m_currentRectTransform = null;
		
		ParticleDiams = null;
		ParticleGold = null;
		
		MoneyBar = null;
		m_hideCoroutine = null;
	}

	/// <summary>
	/// The sequence runs on Main.instance rather than on this component. That way it keeps running
	/// even if this GameObject is deactivated, which in Unity halts coroutines started on its own
	/// components.
	/// </summary>
	public override void Hide( bool shouldDeactivateGO = true, bool shouldDispatchSignal = true )
	{	
		if (m_diamsEarned > 0 || m_goldEarned > 0) 
		{
			m_hideCoroutine = Main.instance.StartCoroutine( _hideSequence(shouldDeactivateGO, shouldDispatchSignal) );
		}
		else
		{
			_hideSimply( shouldDeactivateGO, shouldDispatchSignal );
		}
	}

	public override void Show()
	{ 
		// Stretches the popup across the full width and between 27.5% and 72.5% of the parent's
		// height, with no offset.
		CurrRectTransform.anchorMin = new Vector2( 0, ANCHORS_Y_DEFAULT.x );
		CurrRectTransform.anchorMax = new Vector2( 1, ANCHORS_Y_DEFAULT.y );
		CurrRectTransform.anchoredPosition = Vector2.zero;

		if(m_initialImgInGameProductPosition != Vector3.zero)
		{
			ImageInGameProduct.rectTransform.localPosition = m_initialImgInGameProductPosition;
		}

		base.Show();
	}

	/// <summary>
	/// The keys are copied, so taking cards from m_cardsWon leaves the caller's list intact. The
	/// title tag is replaced by the total count: for example, 5 keys give "5".
	/// </summary>
	public void ShowCardRetrievalAnimation( List<string> cardKeys )
	{
		m_shownCards = new Dictionary<string, CardDisplayer>();
		m_shownCardsCounts = new Dictionary<string, int>();
		
		m_cardsWon = new List<string>(cardKeys);

		_initShowAllCards();

		// The lambda reads m_cardsWon when the button is clicked, so only cards not yet revealed
		// one by one reach the grids this way.
		BtnShowAllCards.onClick.AddListener(()=>{ 
			
			_showAllCards( m_cardsWon );

		});

		m_animator.enabled = true;
		m_animator.SetTrigger("extend");

		string completeTitle = Localise.Get( LocaliseConstants.INGAMEPRODUCT_YOUR_CARDS );
		completeTitle = completeTitle.Replace(LocaliseConstants.INGAMEPRODUCT_YOUR_CARDS_TAG, cardKeys.Count + string.Empty);

		TxtTitle.text = completeTitle;
		BtnInGameProduct.enabled = true;
		BtnInGameProduct.onClick.AddListener( _showCard );

		m_shakeCardCoroutine = StartCoroutine( _startCardShakingAfterDelay() );
	}

	public override void Update()
	{
		if(TxtGoldEarned != null && TxtDiamsEarned != null)
		{
			if(m_goldEarned > 0 || m_diamsEarned > 0)
			{
				// Both counters climb by 17 per frame. For example, 50 gold shows +17, then +34,
				// then +50 on the third frame.
				int step = 17;

				if(m_currGoldDisplayed < m_goldEarned)
				{
					m_currGoldDisplayed = Math.Min(m_goldEarned, m_currGoldDisplayed + step);

					TxtGoldEarned.text = "+" + m_currGoldDisplayed + string.Empty;
				}

				if(m_currDiamsDisplayed < m_diamsEarned)
				{
					m_currDiamsDisplayed = Math.Min(m_diamsEarned, m_currDiamsDisplayed + step);
					
					TxtDiamsEarned.text = "+" + m_currDiamsDisplayed + string.Empty;
				}
			}
		}

		base.Update();
	}
	
	/// <summary>
	/// Listeners are removed first so that a second click cannot add the same cards again.
	/// </summary>
	private void _showAllCards( List<string> cardKeys )
	{
		BtnShowAllCards.onClick.RemoveAllListeners();

		_addCards( cardKeys );

		_initRetrieveAllCards( true );
	}

	/// <summary>
	/// Does nothing once every card has been revealed. The SignalIsHidding handler is added for
	/// each reveal and removed inside _onCardHidden, so each reveal is handled once. Shaking stops
	/// while the card animates.
	/// </summary>
	private void _showCard()
	{
		if( m_cardsWon.Count > 0 )
		{
			CardAnimation.AnimationStartPosition = this.ImageInGameProduct.transform.position;
			CardAnimation.AnimationEndPosition = new Vector2( 0, 180 );
						
			Card card = LocalDB.Get<Card>( m_cardsWon[0] );
			CardAnimation.Init( card );

			m_cardsWon.RemoveAt(0);

			CardAnimation.SignalIsHidding += _onCardHidden;

			if(m_shakeCardCoroutine != null)
			{
				StopCoroutine(m_shakeCardCoroutine);
			}
			m_rotateShake.enabled = false;
			m_shakeCardCoroutine = null;
		}
	}

	private void _initShowAllCards()
	{
		TxtShowAllCards.text = Localise.Get( LocaliseConstants.CARDS_SHOW_ALL_CARDS );

		BtnShowAllCards.gameObject.SetActive(true);

		BtnBuy.gameObject.SetActive(false);
	}

	/// <summary>
	/// After show-all the button shows the retrieve-all label; after the last single reveal it
	/// shows OK. Both paths close through _onClose.
	/// </summary>
	private void _initRetrieveAllCards( bool fromShowAllCards )
	{
		BtnShowAllCards.gameObject.SetActive(false);
		ImageInGameProduct.gameObject.SetActive(false);

		if( fromShowAllCards )
		{
			TxtRetrieveAllCards.text = Localise.Get( LocaliseConstants.CARDS_RETRIEVE_ALL_CARDS );
		}
		else
		{
			TxtRetrieveAllCards.text = Localise.Get( LocaliseConstants.OK );
		}

		BtnRetrieveAllCards.gameObject.SetActive(true);
		
		BtnRetrieveAllCards.onClick.AddListener(_onClose);
	}

	/// <summary>
	/// Empties all four grids. Unity destroys the objects at the end of the frame, not immediately.
	/// </summary>
	private void _destroyCards()
	{
		foreach (Transform child in GridUpgrade) 
			Destroy(child.gameObject);

		foreach (Transform child in GridBall) 
			Destroy(child.gameObject);
		
		foreach (Transform child in GridEnergy) 
			Destroy(child.gameObject);

		foreach (Transform child in GridMoney) 
			Destroy(child.gameObject);
	}

	/// <summary>
	/// The earned totals are zeroed before the first wait, so Update stops counting and a later
	/// Hide takes the simple path. The money bar is updated only after the final 0.65 s wait.
	/// </summary>
	private IEnumerator _hideSequence( bool shouldDeactivateGO = true, bool shouldDispatchSignal = true )
	{
		if (m_goldEarned > 0) 
		{
			ParticleGold.gameObject.SetActive(true);
			ParticleGold.transform.position = TxtGoldEarned.transform.position;
			ParticleGold.transform.rotation = Quaternion.identity;
			ParticleGold.startLifetime = 2.4f;
			// 60 percent of the amount, capped at 80: 100 gold gives 60 particles, anything from
			// about 134 up gives 80.
			ParticleGold.maxParticles = Mathf.RoundToInt( (m_goldEarned * 0.6f > 80) ? 80 : m_goldEarned * 0.6f );
			// Emission per second is a fifth of the cap: for example, 80 particles emit at 16 per
			// second.
			ParticleGold.emissionRate = ParticleGold.maxParticles * 0.2f;
			ParticleGold.playbackSpeed = 1.7f;
			ParticleGold.Play();
		}
		
		if (m_diamsEarned > 0) 
		{
			ParticleDiams.gameObject.SetActive(true);
			ParticleDiams.transform.position = TxtDiamsEarned.transform.position;
			ParticleDiams.transform.rotation = Quaternion.identity;
			ParticleDiams.startLifetime = 2.3f;
			// Same rule as for gold: for example, 50 gems give 30 particles.
			ParticleDiams.maxParticles = Mathf.RoundToInt( (m_diamsEarned * 0.6f > 80) ? 80 : m_diamsEarned * 0.6f );
			ParticleDiams.emissionRate = ParticleDiams.maxParticles * 0.2f;
			ParticleDiams.playbackSpeed = 1.7f;
			ParticleDiams.Play();
		}

		m_diamsEarned = 0;
		m_goldEarned = 0;

		yield return new WaitForSeconds(0.5f);

		_destroyCards();

		// With no pending cards, the caller's flags are kept. With cards still unrevealed, the
		// popup is always deactivated and signalled, and its state is cleared.
		if(m_cardsWon == null || m_cardsWon.Count == 0)
		{
			base.Hide(shouldDeactivateGO, shouldDispatchSignal);
		}
		else
		{
			base.Hide( true, true );
			
			_clear();
		}

		yield return new WaitForSeconds(0.65f);

		if(MoneyBar != null)
		{
			MoneyBar.UpdateIncMoneyManually();
		}
		// Dropping the reference means later hides of this popup skip the money bar update.
		MoneyBar = null;

		if(m_hideCoroutine != null)
		{
			Main.instance.StopCoroutine( m_hideCoroutine );
		}
		m_hideCoroutine = null;
	}

	/// <summary>
	/// Same teardown as the hide sequence, without particles or delays: money bar first, then the
	/// grids, then the base hide.
	/// </summary>
	private void _hideSimply( bool shouldDeactivateGO = true, bool shouldDispatchSignal = true )
	{
		if(MoneyBar != null)
		{
			MoneyBar.UpdateIncMoneyManually();
		}
		MoneyBar = null;

		_destroyCards();

		if(m_cardsWon == null || m_cardsWon.Count == 0)
		{
			base.Hide(shouldDeactivateGO, shouldDispatchSignal);
		}
		else
		{
			base.Hide( true, true );
			
			_clear();
		}
	}

	/// <summary>
	/// Undoes every subscription and listener added during a reveal, stops the shaking, and resets
	/// the totals and icons. It is also called from OnDestroy, before the text references are
	/// nulled.
	/// </summary>
	protected override void _clear()
	{
		base._clear();

		if(CardAnimation != null)
		{
			CardAnimation.SignalIsHidding -= _onCardHidden;
		}

		if(BtnInGameProduct != null)
		{
			BtnInGameProduct.enabled = false;
			BtnInGameProduct.onClick.RemoveAllListeners();
		}
		
		if(BtnShowAllCards != null)
		{
			BtnShowAllCards.onClick.RemoveAllListeners();
		}

		if(BtnShowAllCards != null)
		{
			BtnShowAllCards.gameObject.SetActive(false);
		}
		
		if(BtnRetrieveAllCards != null)
		{
			BtnRetrieveAllCards.onClick.RemoveAllListeners();
			BtnRetrieveAllCards.gameObject.SetActive(false);
		}

		if(m_animator != null)
		{
			m_animator.enabled = false;
		}
		if(m_rotateShake != null)
		{
			m_rotateShake.enabled = false;
		}

		if(m_shakeCardCoroutine != null)
		{
			StopCoroutine(m_shakeCardCoroutine);
		}

		if(m_cardsWithAnimation != null)
		{
			foreach(CardDisplayer cardDisplayer in m_cardsWithAnimation)
			{
				cardDisplayer.SignalOnAnimationFinished -= _onCoinsAnimationFinished;
			}
			m_cardsWithAnimation.Clear();
		}
		
		m_shakeCardCoroutine = null;
		
		m_cardsWon = null;
		m_shownCards = null;
		m_shownCardsCounts = null;

		TxtGoldEarned.text = string.Empty;
		TxtDiamsEarned.text = string.Empty;

		m_goldEarned = 0;
		m_diamsEarned = 0;

		m_currDiamsDisplayed = 0;
		m_currGoldDisplayed = 0;

		IcnDiamsEarned.SetActive(false);
		IcnGoldEarned.SetActive(false);
		ContainerGoldDiams.SetActive(false);
	}

	/// <summary>
	/// Sorts the list in place, which, when called from _showAllCards, reorders m_cardsWon itself.
	/// It then adds each key with a bump and reveals the new displayers in one coroutine.
	/// </summary>
	private void _addCards( List<string> cardKeys )
	{
		cardKeys.Sort();
		foreach(string key in cardKeys)
		{
			_addCard( key, true );
		}

		StartCoroutine( _displayCards(m_shownCards ) );
	}

	/// <summary>
	/// Returns a displayer only when the key is new; a repeated key raises its counter and returns
	/// null. Gold and gem cards from single reveals (hasBeenDiscover) are dropped, so they never
	/// reach the grids or the totals. For example, with keys A, A, B: the first A and B get
	/// displayers with counter 1, and the second A returns null and sets A's counter to 2.
	/// </summary>
	private CardDisplayer _addCard( string key, bool shouldBump = false, bool hasBeenDiscover = false )
	{
		Card card = LocalDB.Get<Card>(key);

		if(card.Type == CardConstants.CARD_TYPE_GOLD || card.Type == CardConstants.CARD_TYPE_GEM)
		{
			if(hasBeenDiscover)
			{
				return null;
			}
		}

		if(m_shownCards.ContainsKey(key))
		{
			m_shownCardsCounts[key]++;
			m_shownCards[key].Counter = m_shownCardsCounts[key];
			if(shouldBump)
			{
				BumpComponent bumpComponent = m_shownCards[key].GetComponent<BumpComponent>();
				bumpComponent.enabled = true;
			}
		}
		else
		{
			CardDisplayer cardInstance = Instantiate( SmallCardPrefab );
			// Kept inactive so that _displayCards or _showCardInList can reveal it with the bump
			// and fade.
			cardInstance.gameObject.SetActive(false);

			if(card.Type == CardConstants.CARD_TYPE_ENERGY)
			{
				cardInstance.transform.SetParent( GridEnergy );
			}
			else if(card.Type == CardConstants.CARD_TYPE_BALL)
			{
				cardInstance.transform.SetParent( GridBall );
			}
			else if(card.Type == CardConstants.CARD_TYPE_UPGRADE_GOLD || card.Type == CardConstants.CARD_TYPE_UPGRADE_GEM)
			{
				cardInstance.transform.SetParent( GridUpgrade );
			}
			else
			{
				cardInstance.transform.SetParent( GridMoney );
			}

			cardInstance.transform.localScale = Vector3.one;
			// Subtracts the z part, keeping x and y and setting local z to zero.
			cardInstance.transform.localPosition = cardInstance.transform.localPosition - new Vector3( 0, 0, cardInstance.transform.localPosition.z );
			cardInstance.Card = card;
			cardInstance.Counter = 1;

			m_shownCardsCounts.Add(key, 1);
			m_shownCards.Add(key, cardInstance);

			return cardInstance;
		}

		return null;
	}

	/// <summary>
	/// The first loop shows hidden cards 0.1 s apart. The second loop, for each gold or gem card,
	/// waits 0.5 s, plays its coin animation and adds TypeValue times Counter: for example, 25 × 3
	/// = 75 gold.
	/// </summary>
	private IEnumerator _displayCards( Dictionary<string, CardDisplayer> shownCards )
	{
		// A copy, as a card revealed one by one meanwhile is added to the shown cards.
		shownCards = new Dictionary<string, CardDisplayer>( shownCards );

		IcnDiamsEarned.SetActive(false);
		IcnGoldEarned.SetActive(false);
		ContainerGoldDiams.SetActive(false);

		foreach( KeyValuePair<string, CardDisplayer> entry in shownCards )
		{
			if(!entry.Value.gameObject.activeSelf)
			{
				yield return new WaitForSeconds(0.1f);
				_showCardInList( entry.Value );
			}
		}

		foreach( KeyValuePair<string, CardDisplayer> entry in shownCards )
		{	
			if( entry.Value.Card.Type == CardConstants.CARD_TYPE_GOLD || entry.Value.Card.Type == CardConstants.CARD_TYPE_GEM )
			{
				yield return new WaitForSeconds(0.5f);

				entry.Value.SignalOnAnimationFinished += _onCoinsAnimationFinished;
				entry.Value.PlayCoinsAnimation();

				// The container appears with the first coin card, and each icon appears with the
				// first card of its own currency.
				if(m_goldEarned == 0 && m_diamsEarned == 0)
				{
					ContainerGoldDiams.SetActive(true);
				}

				if(entry.Value.Card.Type == CardConstants.CARD_TYPE_GOLD)
				{		
					if(m_goldEarned == 0)
					{
						IcnGoldEarned.SetActive(true);
					}
					m_goldEarned += entry.Value.Card.TypeValue * entry.Value.Counter;
				}
				
				if(entry.Value.Card.Type == CardConstants.CARD_TYPE_GEM)
				{
					if(m_diamsEarned == 0)
					{
						IcnDiamsEarned.SetActive(true);
					}
					m_diamsEarned += entry.Value.Card.TypeValue * entry.Value.Counter;
				}
			}
		}
	}

	/// <summary>
	/// Needs a BumpComponent and a FadingComponent on the card, and plays the card-appear sound for
	/// each card.
	/// </summary>
	private void _showCardInList( CardDisplayer cardDisplayer )
	{ 
		FadingComponent fadingComponent = cardDisplayer.GetComponent<FadingComponent>();
		BumpComponent bumpComponent = cardDisplayer.GetComponent<BumpComponent>();
		
		cardDisplayer.gameObject.SetActive(true);
		bumpComponent.enabled = true;
		fadingComponent.enabled = true;
		
		SoundManager.PlaySound( Main.instance.MainSounds.SOUND_CARD_APPAER, 1.0f );
	}

	private IEnumerator _startCardShakingAfterDelay()
	{
		yield return new WaitForSeconds(2);

		m_rotateShake.enabled = true;
	}

	/// <summary>
	/// Unsubscribes first because _showCard subscribes again for each reveal. The card goes into
	/// the grid only if it is new. Then either shaking resumes for the next card or, with none
	/// left, the OK button takes over.
	/// </summary>
	private void _onCardHidden( string cardKey )
	{
		CardAnimation.SignalIsHidding -= _onCardHidden;

		CardDisplayer cardDisplayer = _addCard( cardKey, true, true );
		if(cardDisplayer != null)
		{
			_showCardInList( cardDisplayer );
		}

		if(m_cardsWon.Count > 0)
		{
			m_shakeCardCoroutine = StartCoroutine( _startCardShakingAfterDelay() );
		}
		else
		{
			if(m_shakeCardCoroutine != null)
			{
				StopCoroutine(m_shakeCardCoroutine);
			}

			_initRetrieveAllCards( false );
		}
	}

	private void _onCoinsAnimationFinished( CardDisplayer cardDisplayer )
	{

	}
}
