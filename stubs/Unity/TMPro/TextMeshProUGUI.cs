// Stand-in for TextMesh Pro's UI text: it keeps the text it is given, rich-text tags and all.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public string text = "";
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
