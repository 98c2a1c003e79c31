/*
 * Shows a tournament's prize: the primary-money jackpot, a card count when cards can be won, and
 * an effect. Awake starts with these turned off. The Tournament setter fills them in the first
 * time it is assigned and ignores every later assignment.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentDisplayer : MonoBehaviour
{   
    public ImgBallEffect TournamentEffect;
    public Image         ImgTournament;
    public GameObject    GainContainer;
    public MoneyTypeDisplayer MoneyTypeDisplayer;
    public Text TxtAdditionalGain;
    public GameObject CardGainGO;

    /// <summary>
    /// Once true, later assignments to Tournament are ignored; nothing here resets it.
    /// </summary>
    private bool m_tournamentIsSetted;
    private Tournament m_tournament;

    public Tournament Tournament
    {
        get
        {
            return m_tournament;
        }

        set 
        {
            if(m_tournamentIsSetted)
            {
                return;
            }

            
            m_tournament = value;
            m_tournamentIsSetted = true;

            // Without a MoneyTypeDisplayer, neither the jackpot nor the card gain is filled in,
            // but the effect is still enabled.
            if(MoneyTypeDisplayer != null)
            {
                MoneyTypeDisplayer.Init(MoneyType.PRIMARY, Main.instance.Player.GetChallengeJackpotPrimary(m_tournament));

                // Example: 3 cards to win shows the card object with the text +3, while 0 keeps it
                // hidden.
                if (Main.instance.Player.GetChallengeNumCardsToWin(m_tournament) > 0)
                {
                    _addCardDisplayer();
                }
                else
                {
                    CardGainGO.SetActive(false);
                }   
            }

            TournamentEffect.enabled = true;
        }
    }

    public bool TournamentIsSetted
    {
        get { return m_tournamentIsSetted; }
    }

    /// <summary>
    /// Effect and card gain stay hidden until a tournament is assigned.
    /// </summary>
    public void Awake()
    {
        TournamentEffect.enabled = false;
        CardGainGO.SetActive(false);
        TxtAdditionalGain.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        TournamentEffect = null;
        ImgTournament = null;
        GainContainer = null;
        MoneyTypeDisplayer = null;
        TxtAdditionalGain = null;
        CardGainGO = null;

        m_tournament = null;
    }

    private void _addCardDisplayer()
    {
        CardGainGO.SetActive(true);

         TxtAdditionalGain.text = "+" + Main.instance.Player.GetChallengeNumCardsToWin(m_tournament);
         TxtAdditionalGain.gameObject.SetActive(true);
     
    }
}
