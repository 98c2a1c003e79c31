using System;
using UnityEngine;

public static class Texture2DUtil
{
	/// <summary>Loads an image of Resources and hands it on with its path; null when there is none.</summary>
	public static void Load(string resourcePath, Action<Texture2D, string> onLoaded)
	{
		onLoaded(Resources.Load<Texture2D>(resourcePath), resourcePath);
	}
}
