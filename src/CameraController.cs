/*
 * ZoomOnPosition saves the local position and tweens to the target, and ZoomOnPositionBack tweens
 * back to the saved position. SignalOnZoomFinished is raised when any tween finishes, so it fires
 * after the zoom in and after the way back. Update steps the tween every frame.
 */
using ObvoVan;
using UnityEngine;

/// <summary>
/// The game's main camera: it moves to a position and zoom and back, then raises
/// SignalOnZoomFinished.
/// </summary>
public class CameraController : MonoBehaviour
{
	private const float M_ZOOM_TIME_S = 0.5f;
	private const float M_DEFAULT_ZOOM = 100f;

	private Tween m_tween;
	private Vector3 m_posBeforeZoom;

	public event SignalOnZoomFinishedHandler SignalOnZoomFinished;

	public bool IsManagingZoom { get; private set; }

	public Camera camera { get; private set; }

	public float Zoom { get; private set; } = M_DEFAULT_ZOOM;

	public void Awake()
	{
		camera = gameObject.AddComponent<Camera>();
		m_tween = new Tween(gameObject);
		m_tween.SignalOnFinished += _onZoomFinished;
	}

	public void Update()
	{
		m_tween.Update();
	}

	public void OnDestroy()
	{
		m_tween.Destroy();
		SignalOnZoomFinished = null;
	}

	public void ManageZoom(bool enable)
	{
		IsManagingZoom = enable;
	}

	/// <summary>
	/// Keeps the current z and records zoom in Zoom. Pair each call with one ZoomOnPositionBack: a
	/// second call overwrites the saved position with wherever the camera is then.
	/// </summary>
	public void ZoomOnPosition(float x, float y, float zoom)
	{
		m_posBeforeZoom = transform.localPosition;
		Zoom = zoom;
		m_tween.TweenPos(new Vector3(x, y, m_posBeforeZoom.z), "easeInOut", M_ZOOM_TIME_S);
	}

	public void ZoomOnPositionBack()
	{
		// Resets Zoom to M_DEFAULT_ZOOM, which is 100.
		Zoom = M_DEFAULT_ZOOM;
		m_tween.TweenPos(m_posBeforeZoom, "easeInOut", M_ZOOM_TIME_S);
	}

	private void _onZoomFinished(Tween tween)
	{
		if (SignalOnZoomFinished != null)
		{
			SignalOnZoomFinished();
		}
	}

	public delegate void SignalOnZoomFinishedHandler();
}
