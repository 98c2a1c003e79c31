/*
 * m_slide is -1 when the banner is idle and runs from 0 to 1 over M_SLIDE_TIME_S during a slide.
 * Show and Hide only set the direction and restart the slide. Update moves the banner and
 * deactivates it at the end of a hide.
 */
using UnityEngine;

/// <summary>
/// A banner that slides in from m_posStart to m_posEnd when shown, and back out when hidden;
/// a tap on it raises SignalOnClick.
/// </summary>
public class NotificationDisplayer : MonoBehaviour
{
	private const float M_SLIDE_TIME_S = 0.3f;

	protected Vector3 m_posStart;
	protected Vector3 m_posEnd;
	protected RectTransform m_rectTransform;
	protected bool m_hasGottenPositions;

	/// <summary>
	/// At 60 frames a second, each frame adds about 0.0167 / 0.3 = 0.056, so a slide takes about 18
	/// frames. A Show or Hide during a slide jumps to its own start point rather than starting from
	/// where the banner is.
	/// </summary>
	private float m_slide = -1f;
	private bool m_isShowing;

	public event SignalOnClickHandler SignalOnClick;

	public virtual void Awake()
	{
		m_rectTransform = (RectTransform)transform;
	}

	public virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
		SignalOnClick = null;
	}

	public virtual void Show()
	{
		if (!m_hasGottenPositions)
		{
			_initPositions();
		}
		gameObject.SetActive(true);
		m_isShowing = true;
		m_slide = 0f;
	}

	public void Hide()
	{
		m_isShowing = false;
		m_slide = 0f;
	}

	public virtual void Update()
	{
		if (m_slide < 0f)
		{
			return;
		}
		m_slide = Mathf.Clamp01(m_slide + Time.deltaTime / M_SLIDE_TIME_S);
		m_rectTransform.localPosition = m_isShowing ? _lerp(m_posStart, m_posEnd, m_slide) : _lerp(m_posEnd, m_posStart, m_slide);
		if (m_slide >= 1f)
		{
			m_slide = -1f;
			if (!m_isShowing)
			{
				gameObject.SetActive(false);
			}
		}
	}

	protected virtual void _initPositions()
	{
		// The base puts start and end at the current position, so without an override Show and
		// Hide leave the banner where it stands. m_hasGottenPositions limits this to the first
		// Show.
		m_posStart = m_posEnd = m_rectTransform.localPosition;
		m_hasGottenPositions = true;
	}

	protected void _onDispatchClickSignal()
	{
		if (SignalOnClick != null)
		{
			SignalOnClick();
		}
	}

	private static Vector3 _lerp(Vector3 a, Vector3 b, float t)
	{
		// Not clamped; Update keeps t within 0 to 1 with Mathf.Clamp01.
		return a + (b - a) * t;
	}

	public delegate void SignalOnClickHandler();
}
