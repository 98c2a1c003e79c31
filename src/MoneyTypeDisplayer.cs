using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A price or an amount with its money's icon; a price the player cannot pay shows in red.
/// </summary>
public class MoneyTypeDisplayer : MonoBehaviour
{
	public Text TxtAmount;
	public GameObject IcnGold;
	public GameObject IcnDiamonds;

	public bool CanAfford
	{
		set { TxtAmount.color = value ? Color.white : new Color(1f, 0.25f, 0.25f); }
	}

	public void Init(int moneyType, int amount)
	{
		Init((MoneyType)moneyType, amount);
	}

	public void Init(MoneyType moneyType, long amount)
	{
		TxtAmount.text = StringFormatUtil.FormatLong(amount);
		IcnGold.SetActive(moneyType == MoneyType.PRIMARY);
		IcnDiamonds.SetActive(moneyType == MoneyType.SECONDARY);
	}
}
