using UnityEngine;

/// <summary>
/// Aims a ball's shot from the screen: the shot starts from a point near the ball, dragging away
/// from it sets the direction and the force, which the ball signals.
/// </summary>
public class ShootController : MonoBehaviour
{
	// How far from the ball, in screen pixels, a shot may start.
	public float StartRadius = 200f;

	private Ball m_ball;
	private Vector3 m_startPos;
	private bool m_isAiming;

	public event SignalOnWrongStartPosHandler SignalOnWrongStartPos;

	public void Awake()
	{
		m_ball = GetComponent<Ball>();
	}

	public void OnDestroy()
	{
		SignalOnWrongStartPos = null;
	}

	/// <summary>Starts a shot at the screen position; shown as a demo, it needs no player touch.</summary>
	public void ChooseStartShootPos(Vector3 pos, bool isDemo)
	{
		Vector3 ballPos = BMUI.PlayGameObjs != null ? BMUI.PlayGameObjs.MainCamera.camera.WorldToScreenPoint(transform.position) : transform.position;
		Vector3 offset = pos - ballPos;
		if (!isDemo && offset.x * offset.x + offset.y * offset.y > StartRadius * StartRadius)
		{
			if (SignalOnWrongStartPos != null)
			{
				SignalOnWrongStartPos(pos, StartRadius);
			}
			return;
		}
		m_startPos = pos;
		m_isAiming = true;
	}

	public void Aim(Vector3 pos)
	{
		if (!m_isAiming)
		{
			return;
		}
		Vector3 drag = m_startPos - pos;
		m_ball.Aimed(new Vec3Int(Mathf.RoundToInt(drag.x), Mathf.RoundToInt(drag.y), 0), Mathf.RoundToInt(Mathf.Sqrt(drag.x * drag.x + drag.y * drag.y)));
	}

	public void CancelShoot()
	{
		m_isAiming = false;
	}

	public delegate void SignalOnWrongStartPosHandler(Vector3 pos, float radius);
}
