/*
 * Shows the end-of-tournament result popup for the local player: title, score and picture, then
 * either the prize won or a lose message. Init resets both result containers and the card flag.
 * _setPrize picks one of three layouts: a ball when a ball key is set, otherwise a single or
 * double layout based on how many of cards, gold and diamonds were won. When cards were won, the
 * first press of Close or OK opens the card gift view, and only the next press hides the popup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using TMPro;

using ObvoVan.Gem;

/// <summary>
/// The Class PopupSpecialResult.
/// </summary>
public class PopupSpecialResult : GamePopup
{    
    #region inspector    

    //---------
    // Default
    //---------
    [Header("Default")]
    public TextMeshProUGUI TxtPopupTitle;
    public TextMeshProUGUI TxtPlayerScore;
    public Button BtnClose;
    public Button BtnOK;
    public TextMeshProUGUI TxtBtnOK;
    public PlayerImageDisplayer PlayerImage;
    
    //------
    // Won
    //------
    [Header("Won")]
    public GameObject WonContainer;
    public Sprite SpriteGold;
    public Sprite SpriteDiamond;
    public Sprite SpriteCard;
    public CardGiftManager CardGiftManager;        

    //----------------
    // Simple Rewards
    //----------------
    [Header("Simple Rewards")]
    public GameObject PrizeSimpleGO;
    public TextMeshProUGUI TxtSimpleMoneyAmount;
    public Image ImgSimpleRewards;    

    //----------------
    // Double Rewards
    //----------------
    [Header("Double Rewards")]
    public GameObject PrizeDoubleGO;
    public Image ImgDoubleRewards;    
    public TextMeshProUGUI TxtDoubleMoneyAmount;
    public TextMeshProUGUI TxtDoubleCardAmount;

    //---------------
    // Ball Rewards
    //---------------
    [Header("Ball Rewards")]
    public GameObject PrizeBallGO;
    public Image ImgBall;

    //------
    // Lose
    //------
    [Header("Lose")]
    public GameObject LoseContainer;
    public TextMeshProUGUI TxtLoseDesc;
    //------

    #endregion

    #region members    

    private bool m_hasCards;
    /// <summary>
    /// Card keys and counts kept for the card gift view opened on close.
    /// </summary>
    private Dictionary<string, int> m_cards;

    #endregion


    #region class methods        
    
    public override void Awake()
    {
        m_canBeSkipped = false;

        base.Awake();
    }

    public override void OnDestroy()
    {            
        base.OnDestroy();

        if (BtnOK != null)
        {
            BtnOK.onClick.RemoveAllListeners();
        }

        // Close.
        if (BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }
        
        TxtPopupTitle = null;
        TxtPlayerScore = null;
        BtnClose = null;
        BtnOK = null;
        TxtBtnOK = null;
        PlayerImage = null;

        WonContainer = null;
        SpriteGold = null;
        SpriteDiamond = null;
        SpriteCard = null;
        CardGiftManager = null;        
 
        PrizeSimpleGO = null;
        TxtSimpleMoneyAmount = null;
        ImgSimpleRewards = null;
        
        PrizeDoubleGO = null;
        ImgDoubleRewards = null;                
        TxtDoubleMoneyAmount = null;
        TxtDoubleCardAmount = null;

        PrizeBallGO = null;
        ImgBall = null;

        LoseContainer = null;
        TxtLoseDesc = null;

        m_cards = null;
    }

    /// <summary>
    /// Init the specified prize.
    /// </summary>
    /// <param name="prize">Prize won.</param>
    /// <param name="playerScore">Player score.</param>
    public void Init(PrizeWon prize, int playerScore)
    {
        // Reset so a popup reused without cards closes on the first press.
        m_hasCards = false;
        // Both containers start hidden, and exactly one is shown below.
        WonContainer.SetActive(false);
        LoseContainer.SetActive(false);
                
        TxtPopupTitle.text = Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_TITLE).ToUpper();
        TxtPlayerScore.text = StringFormatUtil.FormatInteger(playerScore);

        PlayerImage.SetPlayer(Main.instance.Player);

        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(_onClose);

        BtnOK.onClick.RemoveAllListeners();
        BtnOK.onClick.AddListener(_onClose);

        // Won.
        if (prize != null)
        {            
            // A non-null prize switches the OK button to the reward label.
            TxtBtnOK.text = Localise.Get(LocaliseConstants.GET_REWARD).ToUpper();

            _setPrize(prize);
        }
        // Lose.
        else
        {                        
            TxtLoseDesc.text = Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_RESULT_LOSE_DESC);
            TxtBtnOK.text = Localise.Get(LocaliseConstants.OK).ToUpper();
            
            LoseContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the pointer click on screen bg event.
    /// </summary>
    public override void OnPointerClickOnScreenBg()
    {
    }

    /// <summary>
    /// Sets the prize.
    /// </summary>
    /// <param name="prize">Prize won.</param>
    private void _setPrize(PrizeWon prize)
    {        
        // All three prize layouts are hidden first, so at most one is visible afterwards; none is
        // when no reward kind is counted.
        WonContainer.SetActive(true);

        PrizeSimpleGO.SetActive(false);
        PrizeDoubleGO.SetActive(false);
        PrizeBallGO.SetActive(false);

        // Is a ball.
        if (prize.BallKey != null)
        {
            // A ball prize takes precedence, and the other reward fields are ignored.
            _setBall(prize.BallKey);
            return;
        }                

        int rewardCounter = 0;
        // A non-null card map counts as one reward kind even when it is empty; its values are
        // summed into the card total.
        m_hasCards = (prize.CardKeysMap != null);
        bool hasGold = (prize.MoneyPrimary > 0);
        bool hasDiamonds = (prize.MoneySecondary > 0);
        int numCards = 0;        

        if (m_hasCards)
        {            
            ++rewardCounter;
            m_cards = prize.CardKeysMap;
            
            foreach (var card in prize.CardKeysMap)
            {
                numCards += card.Value;                
            }            
        }

        if (hasGold)
        {
            ++rewardCounter;
        }

        if (hasDiamonds)
        {
            ++rewardCounter;
        }

        // Just 1 reward.
        if (rewardCounter == 1)
        {
            // One reward kind uses the simple layout; two or three use the double one. Example:
            // card counts 3 and 2 plus 1000 gold give numCards 5 and rewardCounter 2, so the
            // double layout shows 5 cards and 1000 gold.
            _setSimplePrize(numCards, prize.MoneyPrimary, prize.MoneySecondary);
        }
        // 2 rewards at least.
        else if (rewardCounter > 1)
        {
            _setDoublePrize(numCards, prize.MoneyPrimary, prize.MoneySecondary);
        }
    }

    /// <summary>
    /// Sets the ball.
    /// </summary>
    /// <param name="ballKey">Ball key.</param>
    private void _setBall(string ballKey)
    {
        PrizeSimpleGO.SetActive(false);
        PrizeDoubleGO.SetActive(false);
        PrizeBallGO.SetActive(true);
        // If the key is not found in the local database, the ball image keeps its current sprite.
        CBall ball = LocalDB.Get<CBall>(ballKey);

        if(ball != null)
        {
            ImgBall.sprite = ball.Sprite;
        }
    }

    /// <summary>
    /// Sets the simple prize.
    /// </summary>
    private void _setSimplePrize(int numCards, long numGold, long numDiamonds)
    {        
        // Shows only the first nonzero of cards, gold and diamonds, in that order.
        PrizeSimpleGO.SetActive(true);
        PrizeDoubleGO.SetActive(false);
        PrizeBallGO.SetActive(false);
                
        // Card
        if (numCards > 0)
        {
            ImgSimpleRewards.sprite = SpriteCard;
            TxtSimpleMoneyAmount.text = StringFormatUtil.FormatInteger(numCards);            
        }
        // Gold
        else if (numGold > 0)
        {
            ImgSimpleRewards.sprite = SpriteGold;
            TxtSimpleMoneyAmount.text = StringFormatUtil.FormatLong(numGold);
        }
        else if (numDiamonds > 0)
        {
            ImgSimpleRewards.sprite = SpriteDiamond;
            TxtSimpleMoneyAmount.text = StringFormatUtil.FormatLong(numDiamonds);
        }        
    }

    /// <summary>
    /// Sets the double prize.
    /// </summary>
    private void _setDoublePrize(int numCards, long numGold, long numDiamonds)
    {
        PrizeSimpleGO.SetActive(false);
        PrizeDoubleGO.SetActive(true);
        PrizeBallGO.SetActive(false);

        // Card.
        if (numCards > 0)
        {
            // The card count has its own text; gold or diamonds go in the shared money slot below.
            TxtDoubleCardAmount.text = StringFormatUtil.FormatInteger(numCards);
        }

        // Gold.
        if (numGold > 0)
        {
            ImgDoubleRewards.sprite = SpriteGold;
            TxtDoubleMoneyAmount.text = StringFormatUtil.FormatLong(numGold);
        }
        // Gold and diamonds share one icon and text, so gold is shown when both are won.
        else if (numDiamonds > 0)
        {
            ImgDoubleRewards.sprite = SpriteDiamond;
            TxtDoubleMoneyAmount.text = StringFormatUtil.FormatLong(numDiamonds);
        }        
    }

    /// <summary>
    /// Raises the close event.
    /// </summary>
    private void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);
        
        // This press opens the gift view, and because _showCards clears the flag, the next press
        // hides the popup.
        if (m_hasCards)
        {
            _showCards();
        }        
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Shows the cards.
    /// </summary>
    private void _showCards()
    {
        // Cleared first so the next close press hides the popup instead of showing the cards
        // again.
        m_hasCards = false;
        CardGiftManager.gameObject.SetActive(true);
        CardGiftManager.Show(m_cards, true, true, false);
    }

    #endregion
}
