using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;

/// <summary>
/// Reveals several cards through its CardGiftDisplayer: one after another, each hiding by itself
/// or on a tap, or all at once; then it hides when asked to. CardsShown lists them as revealed.
/// </summary>
public class CardGiftManager : MonoBehaviour
{
	public CardGiftDisplayer CardGiftDisplayer;

	private readonly List<Card> m_cardsToShow = new List<Card>();
	private bool m_shouldHideWhenDone;
	private bool m_shouldWaitForTap;

	public List<Card> CardsShown { get; private set; } = new List<Card>();

	public void Show(List<Card> cards, bool revealOneByOne, bool hideWhenDone, bool waitForTap)
	{
		CardsShown = new List<Card>();
		m_cardsToShow.Clear();
		m_cardsToShow.AddRange(cards);
		m_shouldHideWhenDone = hideWhenDone;
		m_shouldWaitForTap = waitForTap;
		if (!revealOneByOne)
		{
			CardsShown.AddRange(m_cardsToShow);
			m_cardsToShow.Clear();
		}
		CardGiftDisplayer.SignalOnHide -= _onCardHidden;
		CardGiftDisplayer.SignalOnHide += _onCardHidden;
		_showNext();
	}

	public void Show(List<string> cardKeys, bool revealOneByOne, bool hideWhenDone, bool waitForTap)
	{
		Show(cardKeys.ConvertAll(key => LocalDB.Get<Card>(key)), revealOneByOne, hideWhenDone, waitForTap);
	}

	/// <summary>Cards given by key and count.</summary>
	public void Show(Dictionary<string, int> cardCounts, bool revealOneByOne, bool hideWhenDone, bool waitForTap)
	{
		List<Card> cards = new List<Card>();
		foreach (KeyValuePair<string, int> count in cardCounts)
		{
			for (int i = 0; i < count.Value; i++)
			{
				cards.Add(LocalDB.Get<Card>(count.Key));
			}
		}
		Show(cards, revealOneByOne, hideWhenDone, waitForTap);
	}

	private void _showNext()
	{
		if (m_cardsToShow.Count == 0)
		{
			CardGiftDisplayer.SignalOnHide -= _onCardHidden;
			if (m_shouldHideWhenDone)
			{
				gameObject.SetActive(false);
			}
			return;
		}
		Card card = m_cardsToShow[0];
		m_cardsToShow.RemoveAt(0);
		CardsShown.Add(card);
		CardGiftDisplayer.Init(card, m_shouldWaitForTap);
	}

	private void _onCardHidden(string cardKey)
	{
		_showNext();
	}
}
