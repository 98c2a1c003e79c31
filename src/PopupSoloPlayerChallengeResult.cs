/*
 * Shows the outcome of a solo player challenge in one of three panels: rewards, an offer to play
 * again after a win, or a loss. Init hides all three panels and picks one from the prize and
 * status, wiring that panel's buttons as it goes. Card rewards are expanded into m_cards and held
 * back until the first close, which opens them in CardGiftManager; the next close hides the popup.
 * The restart and 1v1 buttons only raise SignalOnPlayGame with a game type and leave the popup
 * open.
 */
using System.Collections.Generic;using TMPro;using ObvoVan.Gem;using UnityEngine;using UnityEngine.UI;
public class PopupSoloPlayerChallengeResult:GamePopup{public delegate void SignalOnPlayGameHandler(GameType type);
public TextMeshProUGUI TxtPopupTitle;public Button BtnClose;[Header("Rewards Container")]
public GameObject RewardsContainer;public CardGiftManager CardGiftManager;public TextMeshProUGUI TxtCongrats;public Button BtnCongrats;public SpinRewardElement RewardElement;[Header("Lose Container")]
public GameObject LoseContainer;public TextMeshProUGUI TxtLoseDesc;public TextMeshProUGUI TxtRestart;public Button BtnRestart;public TextMeshProUGUI TxtLater;
public Button BtnLater;
[Header("After Won Container")]
public GameObject AfterWonContainer;public TextMeshProUGUI TxtAfterWonDesc;public TextMeshProUGUI TxtAfterWonRestart;public Button BtnAfterWonRestart;
public TextMeshProUGUI TxAfterWonPlay1v1;public Button BtnAfterWonPlay1v1;
/// <summary>
/// Raised with DAILY_CHALLENGE by either restart button and with MASTERS by the 1v1 button; it is
/// only invoked when someone has subscribed.
/// </summary>
public event SignalOnPlayGameHandler SignalOnPlayGame;
/// <summary>
/// m_hasCards gates _onClose: while it is true, closing opens the cards instead of hiding. Awake
/// clears m_canBeSkipped before base.Awake runs.
/// </summary>
bool m_hasCards;List<string>m_cards;public override void Awake(){m_canBeSkipped=false;base.Awake();}public override void OnDestroy(){base.OnDestroy();if(BtnClose!=null)BtnClose.onClick.RemoveAllListeners();
if(BtnCongrats!=null)BtnCongrats.onClick.RemoveAllListeners();if(BtnRestart!=null)BtnRestart.onClick.RemoveAllListeners();if(BtnLater!=null)BtnLater.onClick.RemoveAllListeners();
// Clearing the event drops every subscriber, and the field references are released once the popup
// is destroyed.
SignalOnPlayGame=null;TxtPopupTitle=null;BtnClose=null;RewardsContainer=null;CardGiftManager=null;TxtCongrats=null;BtnCongrats=null;RewardElement=null;LoseContainer=null;TxtLoseDesc=null;TxtRestart=null;
BtnRestart=null;TxtLater=null;BtnLater=null;AfterWonContainer=null;TxtAfterWonDesc=null;TxtAfterWonRestart=null;BtnAfterWonRestart=null;TxAfterWonPlay1v1=null;BtnAfterWonPlay1v1=null;}

/// <summary>
/// The three containers are hidden and pending cards dropped before one is chosen, so a reused
/// popup never shows the previous result.
/// </summary>
public void Init(PrizeWon prize,int status,bool canDouble){BtnClose.onClick.RemoveAllListeners();BtnClose.onClick.AddListener(_onClose);
RewardsContainer.SetActive(false);LoseContainer.SetActive(false);AfterWonContainer.SetActive(false);m_hasCards=false;TxtPopupTitle.text=Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_RESULTS_TITLE);
// A null prize with a non-Lost status goes to the after-won panel, while a Lost status always goes
// to the lose panel, even when a prize is passed.
var won=prize!=null&&status!=(int)PlayerChallengeController.PlayerChallengeStatus.Lost;var wonAndCanPlayAgain=status!=(int)PlayerChallengeController.PlayerChallengeStatus.Lost;if(won){_initRewards(prize);}else if(wonAndCanPlayAgain){_initAfterWon(canDouble);}else{_initLose();}}

/// <summary>
/// This override is empty, so taps on the backdrop neither close nor skip the popup.
/// </summary>
public override void OnPointerClickOnScreenBg(){}
/// <summary>
/// With cards pending, the first close shows them; _showCards clears the flag, so the next close
/// hides the popup.
/// </summary>
void _onClose(){SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);if(m_hasCards){_showCards(); }else{Hide(true,true);}}
void _showCards(){m_hasCards=false;CardGiftManager.gameObject.SetActive(true);CardGiftManager.Show(m_cards,true,true,false);}
/// <summary>
/// Each card key is added once per unit of its count, e.g. {"a":2,"b":1} gives a, a, b. A null or
/// empty map leaves m_hasCards false, so close hides directly.
/// </summary>
void _initRewards(PrizeWon prize){if(prize.CardKeysMap!=null&&prize.CardKeysMap.Count>0){m_hasCards=true;m_cards=new List<string>();var nb=0;var count=0;foreach(var pair in prize.CardKeysMap){count=pair.Value;nb=0;for(; nb<count;nb++){m_cards.Add(pair.Key);}}}
// The congratulations button shares _onClose, so it reveals pending cards exactly as the close
// button does.
RewardElement.Init(prize);TxtCongrats.text=Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_BTN_GET_IT);if(BtnCongrats!=null){BtnCongrats.onClick.RemoveAllListeners();BtnCongrats.onClick.AddListener(_onClose);}
RewardsContainer.SetActive(true);}

void _initLose(){TxtLoseDesc.text=Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_LOST_DESC);TxtRestart.text=Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_TRY_AGAIN).ToUpper();TxtLater.text=Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_LATER);if(BtnRestart!=null){BtnRestart.onClick.RemoveAllListeners();BtnRestart.onClick.AddListener(_onWantRestart);}if(BtnLater!=null){BtnLater.onClick.RemoveAllListeners();BtnLater.onClick.AddListener(_onClose);}LoseContainer.SetActive(true);}
/// <summary>
/// canDouble switches both the description and the restart label between the double-rewards and
/// practice texts; listeners are removed before adding, so re-initialising never stacks handlers.
/// </summary>
void _initAfterWon(bool canDouble){TxtAfterWonDesc.text=Localise.Get(canDouble?LocaliseConstants.PLAYERCHALLENGE_AFTER_WON_DESC_CAN_DOUBLE:LocaliseConstants.PLAYERCHALLENGE_AFTER_WON_DESC);TxtAfterWonRestart.text=Localise.Get(canDouble?LocaliseConstants.PLAYER_CHALLENGE_DOUBLE_YOUR_REWARDS:LocaliseConstants.PLAYER_CHALLENGE_POPUP_RESULTS_PRACTICE).ToUpper();TxAfterWonPlay1v1.text=Localise.Get(LocaliseConstants.PLAYERCHALLENGE_PLAY_1V1).ToUpper();if(BtnAfterWonRestart!=null){BtnAfterWonRestart.onClick.RemoveAllListeners();BtnAfterWonRestart.onClick.AddListener(_onWantRestart);}if(BtnAfterWonPlay1v1!=null){BtnAfterWonPlay1v1.onClick.RemoveAllListeners();BtnAfterWonPlay1v1.onClick.AddListener(_onPlay1v1);}AfterWonContainer.SetActive(true);}
void _onWantRestart(){SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);if(SignalOnPlayGame!=null){SignalOnPlayGame.Invoke(GameType.DAILY_CHALLENGE);}}
void _onPlay1v1(){SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);if(SignalOnPlayGame!=null){SignalOnPlayGame.Invoke(GameType.MASTERS);}}}
