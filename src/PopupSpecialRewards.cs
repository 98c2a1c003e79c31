/*
 * Shows a single event reward together with the final position: a ball with its stats, gold,
 * diamonds, a card count, or a lost message. Init hides every panel and then picks exactly one by
 * priority in that order, falling back to the lost panel. Both OK and close route through
 * _onClose, which first opens pending cards in CardGiftManager and hides the popup on the next
 * press.
 */
using System.Collections.Generic;
using TMPro;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

public class PopupSpecialRewards:GamePopup{public TextMeshProUGUI TxtPopupTitle;public Button BtnClose;public Button BtnOk;public TextMeshProUGUI TxtOk;public TextMeshProUGUI TxtScore;[Header("Gold Container")]
public GameObject GoldContainer;public TextMeshProUGUI TxtGoldAmount;[Header("Diamonds Container")]
public GameObject DiamondsContainer;public TextMeshProUGUI TxtDiamondAmount;[Header("Cards Container")]
public CardGiftManager CardGiftManager;public GameObject CardsContainer;public TextMeshProUGUI TxtCardsAmount;[Header("Ball Container")]
public GameObject BallContainer;public Image BallImg;public TextMeshProUGUI TxtBallLife;public TextMeshProUGUI TxtBallAccuracy;public TextMeshProUGUI TxtBallStrength;public TextMeshProUGUI TxtBallRepairTime;[Header("Lost Container")]
public GameObject LostContainer;public TextMeshProUGUI TxtLost;
bool m_hasCards;Dictionary<string, int>m_cards;public override void Awake(){m_canBeSkipped=false;base.Awake();}public override void OnDestroy(){base.OnDestroy();if(BtnClose!=null)BtnClose.onClick.RemoveAllListeners();
if(BtnOk!=null)BtnOk.onClick.RemoveAllListeners();TxtPopupTitle=null;BtnClose=null;BtnOk=null;TxtOk=null;TxtScore=null;GoldContainer=null;TxtGoldAmount=null;DiamondsContainer=null;TxtDiamondAmount=null;CardGiftManager=null;
CardsContainer=null;TxtCardsAmount=null;BallContainer=null;BallImg=null;TxtBallLife=null;TxtBallAccuracy=null;TxtBallStrength=null;TxtBallRepairTime=null;LostContainer=null;TxtLost=null;}

public void Init(PrizeWonResults prize){BtnClose.onClick.RemoveAllListeners();BtnClose.onClick.AddListener(_onClose);BtnOk.onClick.RemoveAllListeners();BtnOk.onClick.AddListener(_onClose);
// Every panel is hidden first so that only the one chosen below is visible.
CardsContainer.SetActive(false);DiamondsContainer.SetActive(false);GoldContainer.SetActive(false);BallContainer.SetActive(false);LostContainer.SetActive(false);
TxtPopupTitle.text=Localise.Get(LocaliseConstants.VALENTINES_EVENT_POPUP_REWARDS_TITLE);
TxtScore.text=StringFormatUtil.FormatInteger(prize.FinalPos);
// Priority follows the chain: a product key wins even when money or cards are also set, and gold
// 100 with diamonds 5 shows only the gold.
TxtOk.text=Localise.Get(LocaliseConstants.VALENTINES_EVENT_POPUP_REWARDS_BTN);if(prize.PrizeWon.InGameProductKey!=null){_initBall(prize.PrizeWon.InGameProductKey);}else if(prize.PrizeWon.MoneyPrimary>0){_initGold(prize.PrizeWon.MoneyPrimary);}else if(prize.PrizeWon.MoneySecondary>0){_initDiamond(prize.PrizeWon.MoneySecondary);}else if(prize.PrizeWon.CardKeysMap!=null&&prize.PrizeWon.CardKeysMap.Count>0){_initCards(prize.PrizeWon.CardKeysMap);}else{_initLose();}}
public override void OnPointerClickOnScreenBg(){}
void _onClose(){SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);if(m_hasCards){_showCards(); }else{Hide(true,true);}}
void _showCards(){m_hasCards=false;CardGiftManager.gameObject.SetActive(true);CardGiftManager.Show(m_cards,true,true,false);}
/// <summary>
/// Falls back to the lost panel when the key is not a BALL product or has no CBall entry. Life
/// shows NumUses converted to float, and repair time comes from the ball category in hours.
/// </summary>
void _initBall(string igpKey){var ball=LocalDB.Get<InGameProduct>(igpKey);if(ball!=null&&ball.Type==(int)InGameProduct.InGameProductType.BALL){BallImg.sprite=ball.Sprite;var info=LocalDB.Get<CBall>(ball.ProductKey);if(info!=null){var numUses=(float)info.NumUses;float repair=((BallCategory)info.Category).GetRepairHours();TxtBallStrength.text="+"+info.BonusForcePCI.toPCI();TxtBallAccuracy.text="+"+info.BonusPrecisionPCI.toPCI();TxtBallLife.text=numUses+string.Empty;TxtBallRepairTime.text=repair+"h";
BallContainer.SetActive(true);
return;}}_initLose();}
void _initGold(long amount){TxtGoldAmount.text=StringFormatUtil.FormatLong(amount);GoldContainer.SetActive(true);}
void _initDiamond(long amount){TxtDiamondAmount.text=StringFormatUtil.FormatLong(amount);DiamondsContainer.SetActive(true);}
/// <summary>
/// Total is the sum of the counts, e.g. {"a":2,"b":3} shows 5. The map itself is kept unexpanded
/// and handed to CardGiftManager on close.
/// </summary>
void _initCards(Dictionary<string,int>cardsMap){var total=0;foreach(var pair in cardsMap){total+=pair.Value;}m_cards=cardsMap;m_hasCards=true;TxtCardsAmount.text=StringFormatUtil.FormatInteger(total);
CardsContainer.SetActive(true);}
/// <summary>
/// Replaces the OK label set in Init with the plain OK text.
/// </summary>
void _initLose(){TxtOk.text=Localise.Get(LocaliseConstants.OK);TxtLost.text=Localise.Get(LocaliseConstants.VALENTINES_EVENT_POPUP_REWARDS_LOST);LostContainer.SetActive(true);}}
