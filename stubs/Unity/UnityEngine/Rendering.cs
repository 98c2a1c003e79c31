// Stand-in for UnityEngine.SpriteRenderer and CanvasGroup: no renderer here, the components keep
// the values they are given.
namespace UnityEngine
{
	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}
}
