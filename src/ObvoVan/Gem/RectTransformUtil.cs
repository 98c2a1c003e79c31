/*
 * Sets both anchors of a RectTransform in one call, min first.
 */
using UnityEngine;

namespace ObvoVan.Gem
{
	public static class RectTransformUtil
	{
		public static void SetAnchors(RectTransform rt, Vector2 anchorMin, Vector2 anchorMax)
		{
			rt.anchorMin = anchorMin;
			rt.anchorMax = anchorMax;
		}
	}
}
