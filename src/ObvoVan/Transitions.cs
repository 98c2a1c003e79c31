using System;

namespace ObvoVan
{
	/// <summary>
	/// Easing curves: each maps a progress t from 0 to 1 onto an eased 0 to 1.
	/// </summary>
	public static class Transitions
	{
		public enum Type
		{
			LINEAR,
			EASE_IN,
			EASE_OUT,
			EASE_IN_OUT
		}

		public static Func<float, float> GetEasingFunction(Type type)
		{
			switch (type)
			{
			case Type.EASE_IN:
				return t => t * t;
			case Type.EASE_OUT:
				return t => t * (2f - t);
			case Type.EASE_IN_OUT:
				return t => t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			default:
				return t => t;
			}
		}
	}
}
