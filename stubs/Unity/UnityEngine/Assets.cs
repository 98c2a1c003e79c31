// Stand-in for Unity's assets: Sprite and AudioClip hold no pixels or samples; a blank one is the
// placeholder for missing art and sound.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture.name, texture = texture, rect = rect };
		}
	}

	// An image's size; its pixels are not read, as nothing is drawn here.
	public class Texture2D : Object
	{
		public int width;
		public int height;
	}

	public class AudioClip : Object
	{
	}
}
