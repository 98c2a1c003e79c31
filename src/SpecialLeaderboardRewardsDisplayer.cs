/*
 * Fills one leaderboard reward row from a Prize and its row index. For a null prize, Init shows an
 * empty greyed row. Otherwise it sets the medal, background and name text from the index and
 * passes the prize to _setPrize. That method enables one of three panels: the ball panel when a
 * ball type is set, or else the simple or double panel, chosen by how many of cards, gold and
 * diamonds are present. The ball panel reads team and rank from Main to choose the ball, and
 * OnDestroy releases every inspector reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpecialLeaderboardRewardsDisplayer : MonoBehaviour
{
    public Image ImgBG;
    public TextMeshProUGUI TxtRewardsNone;
    public TextMeshProUGUI TxtRewardsName;
    public Image ImgMedal;
    public Sprite SpriteMedal1;
    public Sprite SpriteMedal2;
    public Sprite SpriteMedal3;

    public Image Background;
    public Sprite SpriteBgDefault;
    public Sprite SpriteBgTop;

    public Sprite SpriteGold;
    public Sprite SpriteDiamond;
    public Sprite SpriteCard;

    [Header("Simple Rewards")]
    public GameObject PrizeSimpleGO;
    public TextMeshProUGUI TxtSimpleMoneyAmount;
    public Image ImgSimpleRewards;

    [Header("Double Rewards")]
    public GameObject PrizeDoubleGO;
    public Image ImgDoubleRewards;
    public TextMeshProUGUI TxtDoubleMoneyAmount;
    public TextMeshProUGUI TxtDoubleCardAmount;

    [Header("Ball Rewards")]
    public GameObject PrizeBallGO;
    public Image ImgBall;
    public TextMeshProUGUI TxtBallForce;
    public TextMeshProUGUI TxtBallAccuracy;

    public virtual void Awake() { }

    public virtual void OnDestroy()
    {
        this.ImgBG = null;

        this.TxtRewardsNone = null;
        this.TxtRewardsName = null;

        this.ImgMedal = null;
        this.SpriteMedal1 = null;
        this.SpriteMedal2 = null;
        this.SpriteMedal3 = null;

        this.Background = null;
        this.SpriteBgDefault = null;
        this.SpriteBgTop = null;

        this.SpriteGold = null;
        this.SpriteDiamond = null;
        this.SpriteCard = null;

        this.PrizeSimpleGO = null;
        this.PrizeDoubleGO = null;

        this.TxtSimpleMoneyAmount = null;
        this.TxtDoubleMoneyAmount = null;
        this.TxtDoubleCardAmount = null;

        this.ImgSimpleRewards = null;
        this.ImgDoubleRewards = null;

        this.PrizeBallGO = null;
        this.ImgBall = null;
        this.TxtBallForce = null;
        this.TxtBallAccuracy = null;
    }

    /// <summary>
    /// Only empties the name text; panels, sprites and amounts stay until the next Init.
    /// </summary>
    public virtual void Clear()
    {
        if (this.TxtRewardsName != null)
        {
            this.TxtRewardsName.text = string.Empty;
        }
    }

    public void Init(Prize prize, int index)
    {
        // Turns off every element the prize path can enable, so a row reused for a null prize
        // shows nothing stale.
        if (prize == null)
        {
            this.TxtRewardsName.gameObject.SetActive(false);
            this.ImgMedal.gameObject.SetActive(false);

            this.PrizeSimpleGO.SetActive(false);
            this.PrizeDoubleGO.SetActive(false);
            this.PrizeBallGO.SetActive(false);

            this.Background.sprite = this.SpriteBgDefault;

            this.ImgBG.color = COLOR_NONE;

            this.TxtRewardsNone.text = ObvoVan.Gem.Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_LEADERBOARD_REWARDS_NONE);
            this.TxtRewardsNone.gameObject.SetActive(true);

            return;
        }

        // Undoes the COLOR_NONE tint that an earlier null prize may have left.
        this.ImgBG.color = Color.white;
        this.TxtRewardsNone.gameObject.SetActive(false);

        Sprite imgMedal = null;
        Sprite bgSprite = null;
        string rewardsNameStr = null;

        // Indexes 0 to 2 get medals 1 to 3 and the top background, with no name text. Any other
        // index, negatives included, gets the default background and a localised name whose key is
        // the path plus the index, so index 5 appends "5".
        if (index == 0)
        {
            imgMedal = this.SpriteMedal1;
            bgSprite = this.SpriteBgTop;
        }
        else if (index == 1)
        {
            imgMedal = this.SpriteMedal2;
            bgSprite = this.SpriteBgTop;
        }
        else if (index == 2)
        {
            imgMedal = this.SpriteMedal3;
            bgSprite = this.SpriteBgTop;
        }
        else
        {
            bgSprite = this.SpriteBgDefault;

            string keyRewardsName = LocaliseConstants.MASTERS_TOURNAMENT_REWARDS_NAME_PATH + index;
            rewardsNameStr = ObvoVan.Gem.Localise.Get(keyRewardsName);
        }

        // The medal and the name are each shown only when the index branch set them, which hides
        // leftovers from an earlier Init.
        if (imgMedal != null)
        {
            this.ImgMedal.sprite = imgMedal;
            this.ImgMedal.gameObject.SetActive(true);
        }
        else
        {
            this.ImgMedal.gameObject.SetActive(false);
        }

        if (rewardsNameStr != null)
        {
            this.TxtRewardsName.text = rewardsNameStr;
            this.TxtRewardsName.gameObject.SetActive(true);
        }
        else
        {
            this.TxtRewardsName.gameObject.SetActive(false);
        }

        this.Background.sprite = bgSprite;

        this._setPrize(prize);
    }

    private void _setPrize(Prize prize)
    {
        // -1 means no ball. Any other value, 0 included, shows the ball panel and ignores cards
        // and money.
        if (prize.BallType != -1)
        {
            this._setBall(prize);

            return;
        }

        int numPrimes = 0;

        // Cards count when their type is non-zero, money only when positive. For example, a card
        // type with 500 gold gives two kinds and the double layout.
        bool hasCard = (prize.CardsType != 0);
        bool hasGold = (prize.MoneyPrimary > 0);
        bool hasDiamonds = (prize.MoneySecondary > 0);

        if (hasCard)
        {
            numPrimes++;
        }

        if (hasGold)
        {
            numPrimes++;
        }

        if (hasDiamonds)
        {
            numPrimes++;
        }

        // Exactly one reward kind uses the simple layout, two or more the double one; with none,
        // no layout shows.
        if (numPrimes == 1)
        {
            this._setSimplePrize(prize, hasCard, hasGold, hasDiamonds);
        }
        else if (numPrimes > 1)
        {
            this._setDoublePrize(prize, hasCard, hasGold, hasDiamonds);
        }
        else
        {
            this.PrizeSimpleGO.SetActive(false);
            this.PrizeDoubleGO.SetActive(false);
            this.PrizeBallGO.SetActive(false);
        }
    }

    private void _setBall(Prize prize)
    {
        this.PrizeSimpleGO.SetActive(false);
        this.PrizeDoubleGO.SetActive(false);
        this.PrizeBallGO.SetActive(true);

        // Both lookups tolerate a missing Main, and the team falls back to value 0 when there is
        // no player. The cast of a null result stays null.
        SpecialCollectGroups special = (SpecialCollectGroups)(Main.HasInstance ? Main.instance.SpecialManager.GetSpecialActive(SpecialType.COLLECT_GROUPS) : null);
        GolfMastersTeamType teamType = Main.HasInstance && Main.instance.Player != null ? Main.instance.Player.GolfMastersTeam : 0;

        // With no active collect-groups special, the ball panel stays visible with whatever sprite
        // and texts it held.
        if (special == null)
        {
            return;
        }

        // The player's rank picks the group, and team plus group pick the ball key.
        int group = special.GetGroupIDForRank(Main.instance.Player.PlayerRank.RankID);

        string keyBall = teamType.GetBallKey(group);
        // A null key or an unknown ball gives null, which leaves the panel's contents unchanged.
        CBall ball = ObvoVan.Gem.LocalDB.Get<CBall>(keyBall);

        if (ball != null)
        {
            // The stat texts are optional and are written only when assigned.
            if (this.TxtBallForce != null)
            {
                this.TxtBallForce.text = "+" + ball.BonusForcePCI.toPCI();
            }

            if (this.TxtBallAccuracy != null)
            {
                this.TxtBallAccuracy.text = "+" + ball.BonusPrecisionPCI.toPCI();
            }

            this.ImgBall.sprite = ball.Sprite;
        }
    }

    private void _setSimplePrize(Prize prize, bool hasCard, bool hasGold, bool hasDiamonds)
    {
        this.PrizeSimpleGO.SetActive(true);
        this.PrizeDoubleGO.SetActive(false);
        this.PrizeBallGO.SetActive(false);

        // Exactly one flag is true here, so only one branch runs.
        if (hasCard)
        {
            this.ImgSimpleRewards.sprite = this.SpriteCard;
            this.TxtSimpleMoneyAmount.text = StringFormatUtil.FormatInteger(prize.NumCards);
        }
        else if (hasGold)
        {
            this.ImgSimpleRewards.sprite = this.SpriteGold;
            this.TxtSimpleMoneyAmount.text = StringFormatUtil.FormatInteger(prize.MoneyPrimary);
        }
        else if (hasDiamonds)
        {
            this.ImgSimpleRewards.sprite = this.SpriteDiamond;
            this.TxtSimpleMoneyAmount.text = StringFormatUtil.FormatInteger(prize.MoneySecondary);
        }
    }

    private void _setDoublePrize(Prize prize, bool hasCard, bool hasGold, bool hasDiamonds)
    {
        this.PrizeSimpleGO.SetActive(false);
        this.PrizeDoubleGO.SetActive(true);
        this.PrizeBallGO.SetActive(false);

        // The card count has its own text, but gold and diamonds share one icon and one amount, so
        // gold is shown when both are present.
        if (hasCard)
        {
            // Without cards this text is not written and keeps its earlier value.
            this.TxtDoubleCardAmount.text = StringFormatUtil.FormatInteger(prize.NumCards);
        }

        // Two kinds are needed to reach this method, so at least one of gold or diamonds is always
        // present.
        if (hasGold)
        {
            this.ImgDoubleRewards.sprite = this.SpriteGold;
            this.TxtDoubleMoneyAmount.text = StringFormatUtil.FormatInteger(prize.MoneyPrimary);
        }
        else if (hasDiamonds)
        {
            this.ImgDoubleRewards.sprite = this.SpriteDiamond;
            this.TxtDoubleMoneyAmount.text = StringFormatUtil.FormatInteger(prize.MoneySecondary);
        }
    }

    /// <summary>
    /// Grey-blue tint of 128, 145, 159 on a 0–255 scale, used for the empty row.
    /// </summary>
    private static Color COLOR_NONE = new Color(128f / 255f, 145f / 255f, 159f / 255f);
}
