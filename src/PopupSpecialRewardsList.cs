using System.Collections.Generic;
using TMPro;
using ObvoVan;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

public class PopupSpecialRewardsList:GamePopup{public TextMeshProUGUI TxtPopupTitle;public Button BtnClose;public GameObject HeartIcon;[Header("Player Container")]
public TextMeshProUGUI TxtCurrentScore;public PlayerImageDisplayer PlayerImage;public RectTransform JaugeRectTransform;public TimerDisplayer EventScoreTimer;[Header("Rewards Container")]
public TextMeshProUGUI TxtInstruction;public List<SpinRewardElement>ListRewards;public List<TextMeshProUGUI>ListScores;
public override void Awake(){m_canBeSkipped=false;base.Awake();}
public override void OnDestroy(){base.OnDestroy();if(BtnClose!=null)BtnClose.onClick.RemoveAllListeners();TxtPopupTitle=null;BtnClose=null;HeartIcon=null;TxtCurrentScore=null;PlayerImage=null;JaugeRectTransform=null;EventScoreTimer=null;TxtInstruction=null;ListRewards=null;ListScores=null;}

/// <summary>
/// Shows the event reward tiers, the player's score against them and the time left. Returns early
/// without a player or stats, leaving texts unset but the close button wired.
/// </summary>
public void Init(SpecialCollect special){BtnClose.onClick.RemoveAllListeners();BtnClose.onClick.AddListener(_onClose);
// nextIdx ends one past the last tier reached in display order. The gauge fills 10% per tier, e.g.
// 3 tiers reached gives a 0.3 top anchor, so more than ten tiers overflow it. Reaching every prize
// shown hides the heart. ListScores and NumPoints must be at least as long as the prizes shown.
Player player=null;if(Main.HasInstance){player=Main.instance.Player;}if(player==null||player.Stats==null){return;}PlayerImage.SetPlayer(Main.instance.Player);var curScore=Main.instance.Player.SpecialCollectGroupScore;TxtCurrentScore.text=StringFormatUtil.FormatInteger(curScore);TxtInstruction.text=Localise.Get(LocaliseConstants.VALENTINES_EVENT_POPUP_REWARDS_DESC);TxtPopupTitle.text=Localise.Get(LocaliseConstants.VALENTINES_EVENT_POPUP_REWARDS_LIST_TITLE);var nextIdx=0;var count=0;var listPrizes=new List<Prize>();var nb=0;count=special.Prizes!=null?special.Prizes.Count:0;for(; nb<count;nb++){listPrizes.Add(LocalDB.Get<Prize>(special.Prizes[nb]));}count=ListRewards!=null?ListRewards.Count:0;nb=0;for(; nb<count;nb++){if(nb>=listPrizes.Count){continue;}ListRewards[nb].Init(listPrizes[nb]);ListScores[nb].text=StringFormatUtil.FormatInteger(special.NumPoints[nb]);if(curScore>=special.NumPoints[nb]){nextIdx=nb+1;}}HeartIcon.SetActive(nextIdx<System.Math.Min(count,listPrizes.Count));RectTransformUtil.SetAnchors(JaugeRectTransform,Vector2.zero,new Vector2(1,nextIdx*0.1f));JaugeRectTransform.anchoredPosition=Vector2.zero;EventScoreTimer.Init(special.End.GetUTCTimestampS()-System.DateTime.Now.GetUTCTimestampS());}
public override void OnPointerClickOnScreenBg(){}
void _onClose(){SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);Hide(true,true);}}
