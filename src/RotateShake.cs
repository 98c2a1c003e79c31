using UnityEngine;

/// <summary>
/// Shakes its object from side to side while enabled.
/// </summary>
public class RotateShake : MonoBehaviour
{
	public float MaxAngle = 10f;

	private float m_time;

	public void Update()
	{
		m_time += Time.deltaTime;
		transform.localRotation = Quaternion.AngleAxis(MaxAngle * Mathf.Sin(m_time * 20f), Vector3.back);
	}

	public void OnDisable()
	{
		transform.localRotation = Quaternion.identity;
	}
}
