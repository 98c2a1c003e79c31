// Stand-in for UnityEngine.UI's Graphic, Text and Image: nothing is drawn, each keeps the values
// it is given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		private float m_fillAmount = 1f;

		public Sprite sprite;

		public float fillAmount
		{
			get { return m_fillAmount; }
			set { m_fillAmount = Mathf.Clamp01(value); }
		}
	}
}
