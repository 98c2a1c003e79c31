/*
 * Generic popup with a caller-supplied title and OK label. Show wires both buttons to a close that
 * plays the click sound and hides the popup, then calls the base Show.
 */
using TMPro;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

public class SimplePopup:GamePopup{public TextMeshProUGUI TxtPopupTitle;public Button BtnClose;public Button BtnOk;public TextMeshProUGUI TxtOk;
public override void Awake(){m_canBeSkipped=false;base.Awake();}public override void OnDestroy(){base.OnDestroy();if(BtnClose!=null)BtnClose.onClick.RemoveAllListeners();if(BtnOk!=null)BtnOk.onClick.RemoveAllListeners();TxtPopupTitle=null;BtnClose=null;BtnOk=null;TxtOk=null;}

/// <summary>
/// Listeners are removed before adding, so repeated Show calls don't stack handlers; taps on the
/// backdrop are ignored.
/// </summary>
public void Show(string txtTitle,string txtBtnOk){BtnClose.onClick.RemoveAllListeners();BtnClose.onClick.AddListener(_onClose);BtnOk.onClick.RemoveAllListeners();BtnOk.onClick.AddListener(_onClose);TxtPopupTitle.text=txtTitle;TxtOk.text=txtBtnOk;base.Show();}public override void OnPointerClickOnScreenBg(){}void _onClose(){SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);Hide(true,true);}}
