using System.Collections.Generic;
using UnityEngine;

public static class SpriteUtil
{
	/// <summary>The sprites of a sliced texture of Resources, by their names.</summary>
	public static Dictionary<string, Sprite> LoadSpritesheet(string path)
	{
		Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
		foreach (Sprite sprite in Resources.LoadAll<Sprite>(path))
		{
			sprites[sprite.name] = sprite;
		}
		return sprites;
	}
}
