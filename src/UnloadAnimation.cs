using UnityEngine;

/// <summary>
/// The outro animation of a UI element: Play runs it, then OnFinish is raised with it.
/// </summary>
public class UnloadAnimation : MonoBehaviour
{
	public float Duration = 0.3f;

	private float m_time = -1f;

	public event OnFinishHandler OnFinish;

	public void Play()
	{
		m_time = 0f;
	}

	public void Update()
	{
		if (m_time < 0f)
		{
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= Duration)
		{
			m_time = -1f;
			if (OnFinish != null)
			{
				OnFinish(this);
			}
		}
	}

	public void OnDestroy()
	{
		OnFinish = null;
	}

	public delegate void OnFinishHandler(UnloadAnimation anim);
}
