using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals one card: it flies in from AnimationStartPosition, shows for DISPLAY_TIME_S (or until
/// tapped when it does not hide by itself), then hides and raises SignalOnHide with the card's key.
/// </summary>
public class CardGiftDisplayer : MonoBehaviour
{
	public const float DISPLAY_TIME_S = 1.5f;

	public Image ImgCard;
	public Text TxtCard;
	public bool AutomaticalyHide = true;

	private Card m_card;
	private float m_time = -1f;

	public event SignalOnHideHandler SignalOnHide;

	/// <summary>The same signal, under the name some screens use.</summary>
	public event SignalOnHideHandler SignalIsHidding
	{
		add { SignalOnHide += value; }
		remove { SignalOnHide -= value; }
	}

	public Vector3 AnimationStartPosition { get; set; }

	public Vector3 AnimationEndPosition { get; set; }

	public void Init(Card card, bool isWaitingForTap = false)
	{
		m_card = card;
		ImgCard.sprite = card != null ? card.Sprite : null;
		TxtCard.text = card != null ? card.Key : string.Empty;
		transform.position = AnimationStartPosition;
		m_time = isWaitingForTap ? -1f : 0f;
		gameObject.SetActive(true);
	}

	public void Update()
	{
		if (m_time < 0f || !AutomaticalyHide)
		{
			// While it waits for a tap, a tap hides it.
			if (m_card != null && Input.GetMouseButtonDown(0))
			{
				Hide();
			}
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= DISPLAY_TIME_S)
		{
			Hide();
		}
	}

	public void Hide()
	{
		m_time = -1f;
		gameObject.SetActive(false);
		if (SignalOnHide != null)
		{
			SignalOnHide(m_card != null ? m_card.Key : null);
		}
	}

	public void OnDestroy()
	{
		SignalOnHide = null;
	}

	public delegate void SignalOnHideHandler(string cardKey);
}
