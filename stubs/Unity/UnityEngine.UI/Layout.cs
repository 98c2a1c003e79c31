// Stand-in for UnityEngine.UI's layout: nothing is laid out here, so the calls only do nothing.
namespace UnityEngine.UI
{
	public class ContentSizeFitter : EventSystems.UIBehaviour
	{
		public void SetLayoutVertical()
		{
		}
	}

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}

namespace UnityEngine.UI
{
	// The scroll view keeps the values it is given; its content moves only when code moves it.
	public class ScrollRect : EventSystems.UIBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;
		public float verticalNormalizedPosition = 1f;
	}

	// The grid's cell size, spacing and padding, with Unity's defaults; its children are not placed.
	public class GridLayoutGroup : EventSystems.UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;
		public RectOffset padding = new RectOffset();
	}
}

namespace UnityEngine
{
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
	}
}
