/*
 * A two-page popup that can't be skipped and leads the player to pick a team ball and start a solo
 * challenge. Init stores the special-collect groups, sets the localised title and shows page one,
 * where two buttons choose the USA or EU team. A choice clears both choice buttons, records the
 * team, raises SignalOnSelectBall and switches to page two. Page two finds the ball for that team
 * in the group matching the player's rank, and its Play button changes the FSM state to
 * "SoloChallenge" with the team, then hides the popup. Init must run before page two, which reads
 * the stored groups.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using ObvoVan;

public class PopupSpecialDiscover : GamePopup
{
    public delegate void SignalOnSelectBallHandler(GolfMastersTeamType team);

    public event SignalOnSelectBallHandler SignalOnSelectBall;

    [Header("Default")]
    public TextMeshProUGUI TxtPopupTitle;

    [Header("PAGE 1")]
    public GameObject Page1GO;
    public TextMeshProUGUI TxtDesc1;
    public Button BtnChoose1;
    public TextMeshProUGUI TxtBtnChoose1;

    public Button BtnChoose2;
    public TextMeshProUGUI TxtBtnChoose2;

    [Header("PAGE 2")]
    public GameObject Page2GO;
    public TextMeshProUGUI TxtDesc2;
    public Button BtnPlay;
    public TextMeshProUGUI TxtBtnPlay;
    
    public PackBallsContainer PackBallsContainer;

    /// <summary>
    /// Set only by _onChooseBall, then read by page two and by Play.
    /// </summary>
    GolfMastersTeamType m_golfMastersTeamSelected;
    SpecialCollectGroups m_specialCollectGroups;

    public override void Awake()
    {
        // Set before base.Awake runs, so the flag is already false during the base setup.
        m_canBeSkipped = false;

        base.Awake();
    }

    public override void OnDestroy()
    {
        // After base cleanup, button listeners are dropped and every serialized reference is
        // cleared.
        base.OnDestroy();

        if(BtnPlay != null)
        {
            BtnPlay.onClick.RemoveAllListeners();
        }

        if(BtnChoose1 != null)
        {
            BtnChoose1.onClick.RemoveAllListeners();
        }

        if(BtnChoose2 != null)
        {
            BtnChoose2.onClick.RemoveAllListeners();
        }

        TxtPopupTitle = null;
        Page1GO = null;
        TxtDesc1 = null;
        BtnChoose1 = null;
        TxtBtnChoose1 = null;
        BtnChoose2 = null;
        TxtBtnChoose2 = null;
        Page2GO = null;
        TxtDesc2 = null;
        BtnPlay = null;
        TxtBtnPlay = null;
        this.PackBallsContainer = null;
    }

    /// <summary>
    /// Left empty so a tap on the background runs nothing here and doesn't close the popup.
    /// </summary>
    public override void OnPointerClickOnScreenBg()
    {
        
    }

    public void Init(SpecialCollectGroups special)
    {
        m_specialCollectGroups = special;

        TxtPopupTitle.text = Gem.Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_TITLE).ToUpper();

        _initPage1();
    }

    void _initPage1()
    {
        Page2GO.SetActive(false);

        TxtDesc1.text = Gem.Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_CHOOSE_BALL_DESC_1);

        // Listeners are cleared before adding, so running this again doesn't stack a second
        // handler on each button.
        BtnChoose1.onClick.RemoveAllListeners();
        BtnChoose1.onClick.AddListener(_onChooseBall1);

        TxtBtnChoose1.text = Gem.Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_CHOOSE_BALL_BTN_CHOOSE).ToUpper();
        
        BtnChoose2.onClick.RemoveAllListeners();
        BtnChoose2.onClick.AddListener(_onChooseBall2);

        TxtBtnChoose2.text = Gem.Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_CHOOSE_BALL_BTN_CHOOSE).ToUpper();

        Page1GO.SetActive(true);
    }

    void _initPage2()
    {
        Page1GO.SetActive(false);

        TxtDesc2.text = Gem.Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_CHOOSE_BALL_DESC_2);

        BtnPlay.onClick.RemoveAllListeners();
        BtnPlay.onClick.AddListener(_onPlaySolo);

        TxtBtnPlay.text = Gem.Localise.Get(LocaliseConstants.PLAY).ToUpper();

        // The player's rank picks the group ID, which is joined with the chosen team to build the
        // ball key looked up below.
        int groupIDForPlayer = m_specialCollectGroups.GetGroupIDForRank(Main.instance.Player.PlayerRank.RankID);

        CBall ball = Gem.LocalDB.Get<CBall>(m_golfMastersTeamSelected.GetBallKey(groupIDForPlayer));

        // With no ball found for that key, the ball container is hidden and page two shows no
        // ball.
        if(ball == null)
        {
            this.PackBallsContainer.gameObject.SetActive(false);
        }
        else
        {
            this.PackBallsContainer.Init(null, ball, null);
        }

        Page2GO.SetActive(true);
    }

    void _onChooseBall1()
    {
        Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1);

        // Both choice buttons are cleared so a second tap can't fire another selection before page
        // one is hidden.
        if (BtnChoose1 != null)
        {
            BtnChoose1.onClick.RemoveAllListeners();
        }

        if (BtnChoose2 != null)
        {
            BtnChoose2.onClick.RemoveAllListeners();
        }

        _onChooseBall(GolfMastersTeamType.USA);
    }

    void _onChooseBall2()
    {
        Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1);

        if (BtnChoose1 != null)
        {
            BtnChoose1.onClick.RemoveAllListeners();
        }

        if (BtnChoose2 != null)
        {
            BtnChoose2.onClick.RemoveAllListeners();
        }

        _onChooseBall(GolfMastersTeamType.EU);
    }

    void _onChooseBall(GolfMastersTeamType team)
    {
        m_golfMastersTeamSelected = team;

        // Null when nobody has subscribed, so the event is raised only if handlers exist.
        if (SignalOnSelectBall != null)
        {
            SignalOnSelectBall(team);
        }

        _initPage2();
    }

    void _onClose()
    {
        Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1);
        Hide(true, true);
    }

    void _onPlaySolo()
    {
        Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1);
        // The chosen team is passed as the argument of the new state.
        Gem.FSM.ChangeState("SoloChallenge", m_golfMastersTeamSelected);
        Hide(true, true);
    }
}
