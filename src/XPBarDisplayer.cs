using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's level and XP bar.
/// </summary>
public class XPBarDisplayer : MonoBehaviour
{
	public Text TxtLevel;
	public Image ImgBar;

	public GamePlayer GamePlayer { get; set; }

	public void UpdateLevel(int level, Color colour)
	{
		ImgBar.color = colour;
		UpdateLevel(level);
	}

	public void UpdateLevel(int level)
	{
		TxtLevel.text = level.ToString();
	}
}
