using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cards a pack gives: how many, and whether they are upgrade cards only.
/// </summary>
public class PackPromoCardsContainer : MonoBehaviour
{
	public Text TxtNumCards;
	public GameObject IcnUpgrade;

	public void Init(int numCards, bool onlyUpgradeCards)
	{
		TxtNumCards.text = "x" + numCards;
		IcnUpgrade.SetActive(onlyUpgradeCards);
	}
}
