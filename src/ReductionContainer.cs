using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pack's discount badge.
/// </summary>
public class ReductionContainer : MonoBehaviour
{
	public Text TxtBonus;

	public void Init(string bonusText)
	{
		TxtBonus.text = bonusText;
	}
}
