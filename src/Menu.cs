using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game menu, opened and closed by its toggle.
/// </summary>
public class Menu : MonoBehaviour
{
	public Button MenuToggle;
}
