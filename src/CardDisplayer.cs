/*
 * Holds a card's sprite and count text; PlayCoinsAnimation starts a timer that Update advances by
 * Time.deltaTime each frame, and once it reaches M_COINS_TIME_S the timer goes idle again and
 * SignalOnAnimationFinished is raised.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card's view: its picture and how many of it (Counter). Gold and gem cards play a coin
/// animation, then raise SignalOnAnimationFinished.
/// </summary>
[RequireComponent(typeof(BumpComponent))]
[RequireComponent(typeof(FadingComponent))]
public class CardDisplayer : MonoBehaviour
{
	private const float M_COINS_TIME_S = 0.5f;

	public Image ImgCard;
	public Text TxtCounter;

	private Card m_card;
	private int m_counter;
	/// <summary>
	/// Below zero means no animation is running, which Update checks first; zero starts one.
	/// </summary>
	private float m_coinsTime = -1f;

	public event SignalOnAnimationFinishedHandler SignalOnAnimationFinished;

	public Card Card
	{
		get { return m_card; }
		set
		{
			m_card = value;
			ImgCard.sprite = value != null ? value.Sprite : null;
		}
	}

	public int Counter
	{
		get { return m_counter; }
		set
		{
			m_counter = value;
			TxtCounter.text = "x" + value;
		}
	}

	public void PlayCoinsAnimation()
	{
		m_coinsTime = 0f;
	}

	public void Update()
	{
		if (m_coinsTime < 0f)
		{
			return;
		}
		m_coinsTime += Time.deltaTime;
		if (m_coinsTime >= M_COINS_TIME_S)
		{
			// Going idle before the signal lets a handler restart the animation without it being
			// cancelled here.
			m_coinsTime = -1f;
			if (SignalOnAnimationFinished != null)
			{
				SignalOnAnimationFinished(this);
			}
		}
	}

	public void OnDestroy()
	{
		SignalOnAnimationFinished = null;
	}

	public delegate void SignalOnAnimationFinishedHandler(CardDisplayer displayer);
}
