/*
 * Shows a popup with localised title, subtitle and OK text. The close and OK buttons both play a
 * click and hide it, while the empty background handler means tapping outside does nothing.
 */
using System;
using UnityEngine;
using TMPro;
using ObvoVan.Gem;

public class PopupCardsCollectionStickersDoubled : GamePopup
{
    [Header("Default")]
    public TextMeshProUGUI TxtPopupTitle;
    public TextMeshProUGUI TxtSubTitle;

    public UnityEngine.UI.Button BtnClose;
    public UnityEngine.UI.Button BtnOk;
    public TextMeshProUGUI TxtOk;
    
    public override void Awake()
    {
        // Set before base.Awake so the base popup already sees the value during its own setup.
        m_canBeSkipped = false;
        
        base.Awake();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if(BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }
        
        if(BtnOk != null)
        {
            BtnOk.onClick.RemoveAllListeners();
        }
        
        TxtPopupTitle = null;
        TxtSubTitle = null;
        BtnClose = null;
        BtnOk = null;
        TxtOk = null;
    }
    
    public void Init()
    {
        TxtPopupTitle.text = Localise.Get(LocaliseConstants.GAME_OF_CROWN).ToUpper();
        TxtSubTitle.text = Localise.Get(LocaliseConstants.CARDS_COLLECT_EVENT_STICKERS_DOUBLED);
        
        TxtOk.text = Localise.Get(LocaliseConstants.OK).ToUpper();
        
        if(BtnClose != null)
        {
            // Clearing first keeps one listener per button when Init is called more than once.
            BtnClose.onClick.RemoveAllListeners();
            BtnClose.onClick.AddListener(_onClose);
        }
        
        if(BtnOk != null)
        {
            BtnOk.onClick.RemoveAllListeners();
            BtnOk.onClick.AddListener(_onClose);
        }
    }
    
    public override void OnPointerClickOnScreenBg()
    {
    }
    
    private void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);
        Hide();
    }
}
