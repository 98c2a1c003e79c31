using UnityEngine;

/// <summary>
/// A player's ball on the course (tagged "Ball"), with its tie-break marker.
/// </summary>
public class Ball : MonoBehaviour
{
	public TieBreakMarker TieBreakMarker;
	public int CurrNumItemsCollected;
	public Vector2 LastForceHit;

	private BallStatus m_status;

	public event SignalOnStatusChangeHandler SignalOnStatusChange;

	public BallStatus Status
	{
		get { return m_status; }
		set
		{
			m_status = value;
			if (SignalOnStatusChange != null)
			{
				SignalOnStatusChange(value);
			}
		}
	}

	public void Awake()
	{
		gameObject.tag = "Ball";
	}

	public void OnDestroy()
	{
		SignalOnStatusChange = null;
	}

	/// <summary>Shows the ball's place (rank 0 is the closest) among the count in the tie-break target.</summary>
	public void ShowTieBreakResult(int rank, int count)
	{
		TieBreakMarker.Show(rank, count);
	}

	public delegate void SignalOnStatusChangeHandler(BallStatus status);
}
