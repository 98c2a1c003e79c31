using UnityEngine;
using ObvoVan.Gem;
using TMPro;


/// <summary>
/// Solo mode button: with an active solo special it shows the group score and a countdown in place
/// of the default label.
/// </summary>
public class BtnHomeSoloDisplayer : BtnHomeDisplayer
{


    [Header("Special Event elements")]
    public GameObject ContainerDefault;
    public GameObject ContainerEvent;
    public TextMeshProUGUI TxtCurrentPointEvent;
    public TimerDisplayer TimerDisplayer;


    Special m_currSpecial;


    public override void Start()
    {


        // EVENT SPECIAL: [has special active]
        m_currSpecial = Main.instance.SpecialManager.GetSpecialActiveForGameType(GameType.SOLO_CHALLENGE);

        



        if (m_currSpecial != null)
        {
            // The button works at once, before the server has sent the score.
            base.Start();

            // first
            // collect last group score
            // we wait to get callback from server [to be = DB is up to date]
            if (Main.instance.Player.SpecialCollectGroupScore == -1)
            {

                // remove hook
                Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroupScore -= _setEventScore;

                // add hook
                Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroupScore += _setEventScore;

                // request
                Main.instance.Catapult.Special.GetSpecialCollectGroupScore();
            }

            // second
            // already have group score info
            else
            {
                _setEventScore(Main.instance.Player.SpecialCollectGroupScore);

            }

        }


        // BASIC
        // No event active
        else
        {

            // BASIC
            // display basic start button
            BtnText.gameObject.SetActive(true);
            ContainerDefault.SetActive(true);
            ContainerEvent.SetActive(false);

            // set basic display
            base.Start();


        }
    }


    public override void OnDestroy()
    {

        base.OnDestroy();

        if (Main.HasInstance && Main.instance.Catapult != null && Main.instance.Catapult.Special != null)
        {
            // This unsubscribes when the object is destroyed before the server answers, so the
            // callback never touches a destroyed button.
            Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroupScore -= _setEventScore;
        }
        ContainerDefault = null;
        ContainerEvent = null;
        TxtCurrentPointEvent = null;
        TimerDisplayer = null;
        m_currSpecial = null;

    }


    void _setEventScore(int score)
    {

        // remove hook
        if (Main.HasInstance && Main.instance.Catapult != null && Main.instance.Catapult.Special != null)
        {
            // The handler runs once: it unsubscribes itself straight away, whether it was called
            // by the signal or directly.
            Main.instance.Catapult.Special.SignalOnGetSpecialCollectGroupScore -= _setEventScore;
        }


        BtnText.gameObject.SetActive(false);


        ContainerDefault.SetActive(false);
        if (Button != null)
        {
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(_onClicked);
        }
        ContainerEvent.SetActive(true);

        // Remaining time in seconds is the special's end timestamp minus the current UTC
        // timestamp; for example 1000 - 400 gives a 600-second countdown.
        TimerDisplayer.Init(m_currSpecial.End.GetUTCTimestampS() - System.DateTime.Now.GetUTCTimestampS());
        TxtCurrentPointEvent.text = StringFormatUtil.FormatInteger(score);


    }
}
