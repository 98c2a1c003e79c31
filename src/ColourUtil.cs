using UnityEngine;

public static class ColourUtil
{
	/// <summary>The colour t of the way from a to b.</summary>
	public static Color Blend(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
