using UnityEngine;

/// <summary>
/// The end of a game against the AI: it shows the victory cards, then ends; each step lasts
/// STEP_TIME_S unless the player moves it on with ForceNextState.
/// </summary>
public class AIEndPopup : MonoBehaviour
{
	public const float STEP_TIME_S = 2f;

	private AIEndPopupState m_state = AIEndPopupState.NONE;
	private float m_time;

	public event SignalOnStateChangeHandler SignalOnStateChange;

	public bool IsShowing
	{
		get { return m_state != AIEndPopupState.NONE && m_state != AIEndPopupState.END; }
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_changeState(AIEndPopupState.VICTORY_CARDS);
	}

	public void ForceNextState()
	{
		_changeState(m_state + 1);
	}

	public void Update()
	{
		if (IsShowing)
		{
			m_time += Time.deltaTime;
			if (m_time >= STEP_TIME_S)
			{
				ForceNextState();
			}
		}
	}

	public void OnDestroy()
	{
		SignalOnStateChange = null;
	}

	private void _changeState(AIEndPopupState state)
	{
		m_state = state;
		m_time = 0f;
		if (state == AIEndPopupState.END)
		{
			gameObject.SetActive(false);
		}
		if (SignalOnStateChange != null)
		{
			SignalOnStateChange(state);
		}
	}

	public enum AIEndPopupState
	{
		NONE,
		VICTORY_CARDS,
		END
	}

	public delegate void SignalOnStateChangeHandler(AIEndPopupState state);
}
