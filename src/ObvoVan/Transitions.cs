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
			EASE_IN
		}

		public static Func<float, float> GetEasingFunction(Type type)
		{
			switch (type)
			{
			case Type.EASE_IN:
				return t => t * t;
			default:
				return t => t;
			}
		}
	}
}
