/*
 * Sets up and runs a spin-event popup: it fills localized texts, picks an effect sprite and body
 * color from a player tag, and shows the stats of a ball looked up by key. Init must run before
 * the buttons respond, because it wires them; it clears old listeners first, so calling it again
 * never stacks handlers. Close plays a click and hides the popup. Play plays a click and raises
 * SignalOnPlay, leaving the next step to subscribers. Each button drops its listeners when
 * pressed, so it fires once per Init.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupSpinEvent : GamePopup
{
    public TextMeshProUGUI TxtTitle;
    public TextMeshProUGUI TxtSubTitle;
    public TextMeshProUGUI TxtPlay;
    public Button BtnClose;
    public Button BtnPlay;
    public TextMeshProUGUI TxtBallForce;
    public TextMeshProUGUI TxtBallPrecision;
    public TextMeshProUGUI TxtBallLife;
    public TextMeshProUGUI TxtBallRepairTime;
    public TextMeshProUGUI TxtOddsInformations;
    public Image ImgBody;
    public Image ImgEffect;
    public Image ImgBall;
    public Sprite SpriteGameOfCrownEffect;
    public Sprite SpriteMarvelEffect;
    public Color ColorMarvel = Color.white;
    public Color ColorGameOfCrown = Color.white;

    public delegate void SignalOnPlayHandler();

    /// <summary>
    /// Raised only from _onPlay. The popup does not hide itself on play.
    /// </summary>
    public event SignalOnPlayHandler SignalOnPlay;

    public override void Awake()
    {
        // Set before base.Awake runs, so the value is already in place during base setup.
        m_canBeSkipped = false;

        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }

        if (BtnPlay != null)
        {
            BtnPlay.onClick.RemoveAllListeners();
        }

        // Dropping all subscribers keeps outside handlers from being held or called after
        // destruction.
        SignalOnPlay = null;

        TxtTitle = null;
        TxtSubTitle = null;
        TxtPlay = null;
        BtnClose = null;
        BtnPlay = null;
        TxtBallForce = null;
        TxtBallPrecision = null;
        TxtBallLife = null;
        TxtBallRepairTime = null;
        TxtOddsInformations = null;
        ImgBody = null;
        ImgBall = null;
        ImgEffect = null;
        SpriteGameOfCrownEffect = null;
        SpriteMarvelEffect = null;
    }

    /// <summary>
    /// Left empty so a tap on the background does not dismiss the popup.
    /// </summary>
    public override void OnPointerClickOnScreenBg()
    {
        // Don't do anything.
    }

    /// <summary>
    /// The four text fields, ImgEffect and ImgBody are used without null checks, so they must be
    /// assigned before calling.
    /// </summary>
    public void Init(string ballKey)
    {
        TxtOddsInformations.text = ObvoVan.Gem.Localise.Get(LocaliseConstants.ODDS_INFORMATION);
        TxtTitle.text = ObvoVan.Gem.Localise.Get(LocaliseConstants.POPUP_EVENT_SPIN_TITLE).ToUpper();
        TxtSubTitle.text = ObvoVan.Gem.Localise.Get(LocaliseConstants.POPUP_EVENT_SPIN_SUBTITLE).ToUpper();
        TxtPlay.text = ObvoVan.Gem.Localise.Get(LocaliseConstants.PPOPUP_EVENT_SPIN_PLAY).ToUpper();

        bool marvel = Main.instance.Player.Tags.HasTag("spin_marvel");

        // Both the sprite and the color follow the same tag check, so the effect and body theme
        // always match.
        ImgEffect.sprite = marvel ? SpriteMarvelEffect : SpriteGameOfCrownEffect;
        ImgBody.color = marvel ? ColorMarvel : ColorGameOfCrown;

        if (BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
            BtnClose.onClick.AddListener(_onClose);
        }

        if (BtnPlay != null)
        {
            BtnPlay.onClick.RemoveAllListeners();
            BtnPlay.onClick.AddListener(_onPlay);
        }

        _setBall(ballKey);
    }

    void _setBall(string ballKey)
    {
        // A null key, or a key with no CBall in the local DB, returns early and leaves the ball
        // widgets as they were.
        if (ballKey == null)
        {
            return;
        }

        CBall cball = ObvoVan.Gem.LocalDB.Get<CBall>(ballKey);

        if (cball == null)
        {
            return;
        }

        if (ImgBall != null)
        {
            ImgBall.sprite = cball.Sprite;
        }

        if (TxtBallForce != null)
        {
            TxtBallForce.text = "+" + cball.BonusForcePCI.toPCI();
        }

        if (TxtBallPrecision != null)
        {
            TxtBallPrecision.text = "+" + cball.BonusPrecisionPCI.toPCI();
        }

        if (TxtBallLife != null)
        {
            TxtBallLife.text = cball.NumUses + string.Empty;
        }

        if (TxtBallRepairTime != null)
        {
            // For example, a category with 12 repair hours shows "12h".
            TxtBallRepairTime.text = cball.Category.GetRepairHours() + "h";
        }
    }

    void _onClose()
    {
        ObvoVan.Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);

        // Clearing the listeners here makes the button single-use until Init wires it again.
        BtnClose.onClick.RemoveAllListeners();

        Hide(true, true);
    }

    void _onPlay()
    {
        ObvoVan.Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);

        BtnPlay.onClick.RemoveAllListeners();

        if (SignalOnPlay != null)
        {
            SignalOnPlay();
        }
    }
}
