// Stand-in for Unity's assets: Sprite and AudioClip hold no pixels or samples; a blank one is the
// placeholder for missing art and sound.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}
}
