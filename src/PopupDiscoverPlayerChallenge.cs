/*
 * Shows a one-screen explanation of the player challenge. Init fills the localised title,
 * description and button text, and wires both buttons to one handler that plays a click and hides
 * the popup.
 */
using TMPro;
using ObvoVan.Gem;
using UnityEngine.UI;

public class PopupDiscoverPlayerChallenge : GamePopup
{
    public TextMeshProUGUI TxtPopupTitle;
    public TextMeshProUGUI TxtDesc;
    public Button BtnClose;

    public Button BtnPlay;

    public TextMeshProUGUI TxtPlay;

    public override void Awake()
    {
        // This is set before base.Awake runs, so the base popup setup already treats this popup as
        // not skippable.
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
        if(BtnPlay != null)
        {
            BtnPlay.onClick.RemoveAllListeners();
        }
        TxtPopupTitle = null;
        TxtDesc = null;
        BtnClose = null;
        BtnPlay = null;
        TxtPlay = null;
    }

    public void Init()
    {
        // Listeners are cleared before being added, so calling Init more than once does not stack
        // duplicate close handlers.
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(_onClose);
        BtnPlay.onClick.RemoveAllListeners();
        BtnPlay.onClick.AddListener(_onClose);

        TxtPopupTitle.text = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_POPUP_RESULTS_TITLE);
        TxtDesc.text = Localise.Get(LocaliseConstants.PLAYER_CHALLENGE_DESC);
        TxtPlay.text = Localise.Get(LocaliseConstants.OK).ToUpper();
    }


    /// <summary>
    /// This is left empty so tapping outside the popup does nothing, and only the two buttons close
    /// it.
    /// </summary>
    public override void OnPointerClickOnScreenBg()
    {
    }


    private void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);
        Hide(useProgressiveDelayClosing: true);
    }

}
