/*
 * Shows a short sprite flash on a board cell: Animate swaps in Sprite1, and Update switches back
 * to DefaultSprite once 0.5 seconds have passed. Calling Animate again during a flash resets the
 * timer to zero.
 */
using UnityEngine;

public class AcceleratorObject : MonoBehaviour 
{
	public int Row;
	public int Col;
	public SpriteRenderer SpriteRenderer;
	public Sprite DefaultSprite;
	public Sprite Sprite1;

	private float m_currentTime;
	private bool m_isAnimate;

	private void Update()
	{
		if(!m_isAnimate)
		{
			return;
		}
		m_currentTime += Time.deltaTime;
		if(m_currentTime >= 0.5f)
		{
			_clear();
		}
	}

	public void Animate()
	{
		// Without a renderer the flag is never set, so Update never reaches _clear, which reads
		// SpriteRenderer.
		if(SpriteRenderer == null)
		{
			return;
		}
		SpriteRenderer.sprite = Sprite1;
		m_currentTime = 0f;
		m_isAnimate = true;
	}

	private void _clear()
	{
		m_isAnimate = false;
		SpriteRenderer.sprite = DefaultSprite;
	}
}
