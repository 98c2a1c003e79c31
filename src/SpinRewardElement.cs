using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward's icon and amount: cards, else gold, else diamonds, as a prize offers them or as a
/// prize won gives them. A null prize hides it.
/// </summary>
public class SpinRewardElement : MonoBehaviour
{
	public Image ImgReward;
	public TextMeshProUGUI TxtAmount;
	public Sprite SpriteCard;
	public Sprite SpriteGold;
	public Sprite SpriteDiamond;

	public void Init(Prize prize)
	{
		gameObject.SetActive(prize != null);
		if (prize != null)
		{
			_show(prize.NumCards, prize.MoneyPrimary, prize.MoneySecondary);
		}
	}

	public void Init(PrizeWon prize)
	{
		int numCards = 0;
		if (prize.CardKeysMap != null)
		{
			foreach (int count in prize.CardKeysMap.Values)
			{
				numCards += count;
			}
		}
		gameObject.SetActive(true);
		_show(numCards, prize.MoneyPrimary, prize.MoneySecondary);
	}

	private void _show(int numCards, long gold, long diamonds)
	{
		ImgReward.sprite = numCards > 0 ? SpriteCard : (gold > 0 ? SpriteGold : SpriteDiamond);
		TxtAmount.text = StringFormatUtil.FormatLong(numCards > 0 ? numCards : (gold > 0 ? gold : diamonds));
	}
}
