using UnityEngine;

/// <summary>
/// Bumps its object once enabled: it grows and settles back over BUMP_TIME_S, then disables itself.
/// </summary>
public class BumpComponent : MonoBehaviour
{
	public const float BUMP_TIME_S = 0.3f;

	private float m_time;

	public void OnEnable()
	{
		m_time = 0f;
	}

	public void Update()
	{
		m_time += Time.deltaTime;
		float scale = 1f + 0.2f * Mathf.Sin(Mathf.PI * Mathf.Clamp01(m_time / BUMP_TIME_S));
		transform.localScale = new Vector3(scale, scale, 1f);
		if (m_time >= BUMP_TIME_S)
		{
			enabled = false;
		}
	}
}
