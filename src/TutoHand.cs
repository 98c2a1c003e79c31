/*
 * Shows a tutorial hand on a UI image. Press and Release swap between the finger-down and
 * finger-up sprites. NextAnimState steps through the hand's animation states in enum order,
 * wrapping past PUTT_HARDER and never stopping on NONE. Awake starts it released and in state
 * NONE.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoHand : MonoBehaviour
{
	public Sprite SpriteFingerUp;

	public Sprite SpriteFingerDown;

	public Image ImgHolder;

	private RectTransform m_rectTransform;

	public float Alpha
	{
		get
		{
			// Reports 0 when no image is assigned.
			return ImgHolder != null ? ImgHolder.color.a : 0f;
		}
	}

	public TutoHandAnimState CurrAnimState { get; private set; }

	public Vector3 PosPixel
	{
		get
		{
			if (m_rectTransform != null)
			{
				return m_rectTransform.position;
			}
			return Vector3.zero;
		}
	}

	public void Awake()
	{
		Release();
		CurrAnimState = TutoHandAnimState.NONE;
		// The cast throws unless the object has a RectTransform, as UI objects do.
		m_rectTransform = (RectTransform)base.transform;
	}

	public void OnDestroy()
	{
		SpriteFingerUp = null;
		SpriteFingerDown = null;
		ImgHolder = null;
		m_rectTransform = null;
	}

	public void Press()
	{
		if (ImgHolder != null && SpriteFingerDown != null)
		{
			ImgHolder.sprite = SpriteFingerDown;
		}
	}

	public void Release()
	{
		if (ImgHolder != null && SpriteFingerUp != null)
		{
			ImgHolder.sprite = SpriteFingerUp;
		}
	}

	public void NextAnimState()
	{
		// From PUTT_HARDER the increment passes the limit, resets to NONE, then moves on to the
		// state that follows NONE.
		CurrAnimState += 1;
		if (CurrAnimState > TutoHandAnimState.PUTT_HARDER)
		{
			CurrAnimState = TutoHandAnimState.NONE;
		}
		if (CurrAnimState == TutoHandAnimState.NONE)
		{
			CurrAnimState++;
		}
	}
}
