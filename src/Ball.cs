using UnityEngine;

/// <summary>
/// A player's ball on the course (tagged "Ball"), with its tie-break marker.
/// </summary>
public class Ball : MonoBehaviour
{
	public TieBreakMarker TieBreakMarker;
	public int CurrNumItemsCollected;
	public Vector2 LastForceHit;
	// Where the ball stopped after the last shot.
	public Vector2 LastPosition;

	private BallStatus m_status;
	private int m_currNumShots;

	public event SignalOnStatusChangeHandler SignalOnStatusChange;
	public event SignalOnAimHandler SignalOnAim;
	public event SignalOnCurrNumShotsChangeHandler SignalOnCurrNumShotsChange;

	/// <summary>The shots taken on the current level; each change is signalled.</summary>
	public int CurrNumShots
	{
		get { return m_currNumShots; }
		set
		{
			m_currNumShots = value;
			if (SignalOnCurrNumShotsChange != null)
			{
				SignalOnCurrNumShotsChange(value);
			}
		}
	}

	public ShootController ShootController { get; private set; }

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
		ShootController = gameObject.AddComponent<ShootController>();
	}

	public void OnDestroy()
	{
		SignalOnStatusChange = null;
		SignalOnAim = null;
		SignalOnCurrNumShotsChange = null;
	}

	/// <summary>A pickup that the ball touches is collected.</summary>
	public void OnCollisionEnter2D(Collision2D collision)
	{
		CollectableController collectable = collision.gameObject.GetComponent<CollectableController>();
		if (collectable != null)
		{
			collectable.Collect(this);
		}
	}

	/// <summary>The shot is being aimed this way, with this force.</summary>
	public void Aimed(Vec3Int direction, int force)
	{
		if (SignalOnAim != null)
		{
			SignalOnAim(direction, force);
		}
	}

	/// <summary>Shows the ball's place (rank 0 is the closest) among the count in the tie-break target.</summary>
	public void ShowTieBreakResult(int rank, int count)
	{
		TieBreakMarker.Show(rank, count);
	}

	public delegate void SignalOnStatusChangeHandler(BallStatus status);

	public delegate void SignalOnAimHandler(Vec3Int direction, int force);

	public delegate void SignalOnCurrNumShotsChangeHandler(int numShots);
}
