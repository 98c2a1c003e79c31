using System;
using UnityEngine;

/// <summary>
/// The intro animation of a UI element: it moves and fades in, each part after its delay, then
/// raises OnFinish. It plays when its object is activated, unless ShouldPlayOnActivate is off.
/// </summary>
public class LoadAnimation : MonoBehaviour
{
	public bool ShouldPlayOnActivate = true;
	public AnimationPart MoveInAnimation = new AnimationPart();
	public AnimationPart FadeInAnimation = new AnimationPart();

	private float m_time = -1f;

	public event OnFinishHandler OnFinish;

	public void OnEnable()
	{
		if (ShouldPlayOnActivate)
		{
			Play();
		}
	}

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
		if (m_time >= Math.Max(MoveInAnimation.End, FadeInAnimation.End))
		{
			m_time = -1f;
			if (OnFinish != null)
			{
				OnFinish();
			}
		}
	}

	public void OnDestroy()
	{
		OnFinish = null;
	}

	[Serializable]
	public class AnimationPart
	{
		public float Delay;
		public float Duration = 0.3f;

		public float End
		{
			get { return Delay + Duration; }
		}
	}

	public delegate void OnFinishHandler();
}
