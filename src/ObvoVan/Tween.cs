/*
 * Animates one value at a time for its owner. Each Tween* call stores from and to values and picks
 * an easing curve by name through Transitions, and _start applies progress zero at once. Update
 * then adds Time.deltaTime, waits out the delay, and writes the eased blend into whatever Kind
 * selects. Float and vector endpoints share one set of fields, so only the pair matching the
 * current kind matters. Get and Return recycle instances through a static stack, and Destroy
 * clears listeners and targets before reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ObvoVan
{
	/// <summary>
	/// A tween driven by its owner's Update calls: a float, a wait, or the target's position, scale
	/// or alpha, from its current value to another over a duration, after a delay. At the end the
	/// value is exactly the target one and SignalOnFinished is raised, last, so a handler may start
	/// the tween again or give it back to the pool. Every Tween* call restarts it.
	/// </summary>
	public class Tween
	{
		private static readonly Stack<Tween> s_pool = new Stack<Tween>();

		private enum Kind
		{
			FLOAT,
			WAIT,
			POS,
			SCALE,
			ALPHA,
			IMAGE_ALPHA
		}

		private GameObject m_target;
		private Image m_image;
		private Kind m_kind;
		private Func<float, float> m_ease;
		private float m_duration;
		private float m_delay;
		private float m_time;
		private float m_fromF;
		private float m_toF;
		private Vector3 m_fromV;
		private Vector3 m_toV;
		private bool m_isRunning;

		public event SignalOnFinishedHandler SignalOnFinished;

		public Tween()
		{
		}

		public Tween(Component target) : this(target != null ? target.gameObject : null)
		{
		}

		public Tween(GameObject target)
		{
			m_target = target;
		}

		public bool IsFinished { get; private set; }

		public bool IsDelayed
		{
			get { return m_isRunning && m_time < m_delay; }
		}

		public float CurrValF { get; private set; }

		public static Tween Get(GameObject target = null)
		{
			// A pooled tween keeps its old easing, times and endpoints until the next Tween* call
			// overwrites them; Return leaves it stopped, so Update does nothing before then.
			Tween tween = s_pool.Count > 0 ? s_pool.Pop() : new Tween();
			tween.m_target = target;
			return tween;
		}

		public static void Return(Tween tween)
		{
			// Destroy runs first so a recycled tween carries no old listener or target into its
			// next owner.
			tween.Destroy();
			s_pool.Push(tween);
		}

		public void Destroy()
		{
			SignalOnFinished = null;
			m_target = null;
			m_image = null;
			m_isRunning = false;
		}

		public void TweenFloat(float from, float to, string ease, float duration, float delay)
		{
			m_fromF = from;
			m_toF = to;
			_start(Kind.FLOAT, ease, duration, delay);
		}

		public void TweenWait(float duration)
		{
			// WAIT writes to nothing in _apply; it only raises SignalOnFinished after duration
			// seconds.
			m_fromF = m_toF = 0f;
			_start(Kind.WAIT, "linear", duration, 0f);
		}

		public void TweenPos(Vector3 to, string ease, float duration)
		{
			// The start is read now, so a move begins from wherever the object stands when it is
			// called.
			m_fromV = m_target.transform.localPosition;
			m_toV = to;
			_start(Kind.POS, ease, duration, 0f);
		}

		/// <summary>Scales the target from its current scale, or from nothing when fromCurrent is false.</summary>
		public void TweenScale(Vector3 to, string ease, float duration, float delay, bool fromCurrent)
		{
			m_fromV = fromCurrent ? m_target.transform.localScale : Vector3.zero;
			m_toV = to;
			_start(Kind.SCALE, ease, duration, delay);
		}

		/// <summary>Fades the target's sprite renderers, from the first one's alpha.</summary>
		public void TweenAlpha(float to, string ease, float duration, float delay)
		{
			SpriteRenderer[] renderers = m_target.GetComponentsInChildren<SpriteRenderer>();
			// With no sprite renderer under the target, the start alpha is taken as 1.
			m_fromF = renderers.Length > 0 ? renderers[0].color.a : 1f;
			m_toF = to;
			_start(Kind.ALPHA, ease, duration, delay);
		}

		public void TweenImageAlpha(Image image, float to, string ease, float duration)
		{
			m_image = image;
			m_fromF = image.color.a;
			m_toF = to;
			_start(Kind.IMAGE_ALPHA, ease, duration, 0f);
		}

		public void Update()
		{
			if (!m_isRunning)
			{
				return;
			}
			// With delay 0.5, duration 0.2 and frames of 0.1 s, m_time reaches about 0.5 and
			// progress is 0, then 0.5 at about 0.6, and at about 0.7 progress reaches 1 and the
			// tween ends.
			m_time += Time.deltaTime;
			if (m_time < m_delay)
			{
				return;
			}
			// A zero or negative duration finishes on the first frame past the delay.
			float progress = m_duration > 0f ? (m_time - m_delay) / m_duration : 1f;
			if (progress < 1f)
			{
				_apply(m_ease(progress), false);
				return;
			}
			// Running is cleared before the signal, so a handler that calls a Tween* method leaves
			// the tween running again.
			m_isRunning = false;
			IsFinished = true;
			_apply(1f, true);
			if (SignalOnFinished != null)
			{
				SignalOnFinished(this);
			}
		}

		private void _start(Kind kind, string ease, float duration, float delay)
		{
			m_kind = kind;
			m_ease = Transitions.GetEasingFunction(_getTransition(ease));
			m_duration = duration;
			m_delay = delay;
			m_time = 0f;
			IsFinished = false;
			m_isRunning = true;
			// This puts the start value on the target in the same frame, before any delay passes;
			// TweenScale with fromCurrent false holds the target at zero scale through its delay.
			_apply(0f, false);
		}

		private void _apply(float eased, bool isEnd)
		{
			// At the end the target value is copied rather than blended, so float rounding cannot
			// leave it slightly off.
			CurrValF = isEnd ? m_toF : m_fromF + (m_toF - m_fromF) * eased;
			Vector3 vector = isEnd ? m_toV : m_fromV + (m_toV - m_fromV) * eased;
			switch (m_kind)
			{
			case Kind.POS:
				m_target.transform.localPosition = vector;
				break;
			case Kind.SCALE:
				m_target.transform.localScale = vector;
				break;
			case Kind.ALPHA:
				foreach (SpriteRenderer renderer in m_target.GetComponentsInChildren<SpriteRenderer>())
				{
					renderer.color = _withAlpha(renderer.color, CurrValF);
				}
				break;
			case Kind.IMAGE_ALPHA:
				m_image.color = _withAlpha(m_image.color, CurrValF);
				break;
			}
		}

		private static Color _withAlpha(Color color, float alpha)
		{
			color.a = alpha;
			return color;
		}

		private static Transitions.Type _getTransition(string ease)
		{
			switch (ease)
			{
			case "easeIn":
				return Transitions.Type.EASE_IN;
			case "easeOut":
				return Transitions.Type.EASE_OUT;
			case "easeInOut":
				return Transitions.Type.EASE_IN_OUT;
			default:
				// A null or unknown name gives linear easing.
				return Transitions.Type.LINEAR;
			}
		}

		public delegate void SignalOnFinishedHandler(Tween tween);
	}
}
