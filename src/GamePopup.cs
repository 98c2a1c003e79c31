using ObvoVan;
using UnityEngine;

/// <summary>
/// The base of the popups. Its opener activates it, sets it up and calls Show; Hide runs the
/// popup's clean-up, deactivates it and raises SignalOnHide. A tap on the screen's background
/// hides a popup that can be skipped.
/// </summary>
public class GamePopup : MonoBehaviour
{
	private const float M_CLOSING_DURATION = 0.2f;

	protected bool m_canBeSkipped = true;
	protected Tween m_tween;

	public event SignalOnHideHandler SignalOnHide;

	public GamePopup()
	{
	}

	public bool IsShowing { get; private set; }

	public virtual void Awake()
	{
		m_tween = new Tween(gameObject);
	}

	public virtual void OnDestroy()
	{
		if (m_tween != null)
		{
			m_tween.Destroy();
			m_tween = null;
		}
		SignalOnHide = null;
	}

	public virtual void Update()
	{
		if (m_tween != null)
		{
			m_tween.Update();
		}
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		InternalShow();
	}

	public virtual void InternalShow()
	{
		transform.localScale = Vector3.one;
		IsShowing = true;
	}

	public virtual void Hide(bool shouldDeactivateGO = true, bool shouldDispatchSignal = true)
	{
		_hideImmediately(shouldDeactivateGO, shouldDispatchSignal);
	}

	/// <summary>With progressive closing, the popup shrinks away before it hides.</summary>
	public void Hide(bool useProgressiveDelayClosing)
	{
		if (!useProgressiveDelayClosing)
		{
			Hide(true, true);
			return;
		}
		m_tween.SignalOnFinished -= _onFinalTweensFinished;
		m_tween.SignalOnFinished += _onFinalTweensFinished;
		m_tween.TweenScale(Vector3.zero, "easeIn", M_CLOSING_DURATION, 0f, true);
	}

	public virtual void OnPointerClickOnScreenBg()
	{
		if (m_canBeSkipped)
		{
			Hide(true, true);
		}
	}

	protected void _hideImmediately(bool shouldDeactivateGO, bool shouldDispatchSignal)
	{
		_cleanUpForHide();
		IsShowing = false;
		if (shouldDeactivateGO)
		{
			gameObject.SetActive(false);
		}
		if (shouldDispatchSignal && SignalOnHide != null)
		{
			SignalOnHide();
		}
	}

	protected virtual void _cleanUpForHide()
	{
	}

	protected void _onFinalTweensFinished(Tween tween)
	{
		tween.SignalOnFinished -= _onFinalTweensFinished;
		Hide(true, true);
	}

	public delegate void SignalOnHideHandler();
}
