/*
 * Fills the solo challenge panel from a PlayerSoloChallenge. It shows the player's best score, the
 * number of tries, a world record badge, a top percentage label and a second score. Init refreshes
 * the numbers, sets the two uppercased captions and shows the parts that Clean hides; RefreshText
 * can be called alone to update only the numbers. Throughout, -1 means no value: an unplayed
 * challenge, no best score, or no top score.
 */
using UnityEngine;
using UnityEngine.UI;
using ObvoVan.Gem;

public class SoloChallengeUI : MonoBehaviour 
{
    public Text             TxtYourBestScoreDesc;
    public Text             TxtYourBestScoreIsWorldRecord;
    public Text             TxtYourBestScore;
    public Text             TxtYourBestScoreTop;

    public GameObject       BestScoreElement;
    public Text             TxtBestScoreDesc;
    public Text             TxtBestScore;
    public Text             TxtNumTries;

    public GameObject       RightSoloChallengeElement;
    public GameObject       BgSoloChallenge;

    private void Awake()
    {
    }

    public void OnDestroy()
    {
        TxtYourBestScoreDesc                    = null;
        TxtYourBestScoreIsWorldRecord           = null;
        TxtYourBestScore                        = null;
        TxtYourBestScoreTop                     = null;

        BestScoreElement                        = null;
        TxtBestScoreDesc                        = null;
        TxtBestScore                            = null;
        TxtNumTries                             = null;

        RightSoloChallengeElement               = null;
        BgSoloChallenge                         = null;
    }

    /// <summary>
    /// Hides the parts Init turns on, plus the world record and top labels, which only RefreshText
    /// shows again.
    /// </summary>
    public void Clean()
    {
        RightSoloChallengeElement.SetActive(false);
        
        TxtNumTries.gameObject.SetActive(false);
        TxtYourBestScoreTop.gameObject.SetActive(false);
        TxtYourBestScoreIsWorldRecord.gameObject.SetActive(false);
       
        BgSoloChallenge.SetActive(false);

        BestScoreElement.SetActive(false);
    }

    /// <summary>
    /// The numbers are filled first, then the captions, then the parts hidden by Clean are shown.
    /// </summary>
    public void Init(PlayerSoloChallenge playerSoloChallenge)
    {
        RefreshText(playerSoloChallenge);

        TxtYourBestScoreDesc.text = Localise.Get(LocaliseConstants.SOLOCHALLENGE_YOUR_BEST_SCORE).ToUpper();
        TxtBestScoreDesc.text     = Localise.Get(LocaliseConstants.SOLOCHALLENGE_RECORD).ToUpper();
      
        BestScoreElement.SetActive(true);
        RightSoloChallengeElement.SetActive(true);
        TxtNumTries.gameObject.SetActive(true);
        BgSoloChallenge.SetActive(true);
    }

    /// <summary>
    /// A null challenge leaves every text unchanged; a null CurrScores gives a top score of -1 and
    /// a position of 0.
    /// </summary>
    public void RefreshText(PlayerSoloChallenge playerSoloChallenge)
    {
        if (playerSoloChallenge != null)
        {
            int soloChallengeTopScore = playerSoloChallenge.CurrScores != null ? playerSoloChallenge.CurrScores.CurrSoloChallengeTopScore : -1;
            float positionPC = playerSoloChallenge.CurrScores != null ? playerSoloChallenge.CurrScores.PositionPC : 0f;
            bool challengeRoomHasBeenPlayed = false;

            // A challenge counts as unplayed when its key is null or it has -1 tries. Its best
            // score then shows "-", the top label is emptied, and the tries line reads 0, using
            // the plural text in English and the singular otherwise.
            if (playerSoloChallenge.ChallengeKey == null || playerSoloChallenge.NumTries == -1)
            {
                TxtYourBestScore.text = "-";
                TxtYourBestScoreTop.text = string.Empty;
                string localisedText = Main.instance.Lang == "en" ? Localise.Get(LocaliseConstants.SOLOCHALLENGE_NUM_TRIES) : Localise.Get(LocaliseConstants.SOLOCHALLENGE_NUM_TRY);
                TxtNumTries.text = localisedText.Replace(LocaliseConstants.SOLOCHALLENGE_NUM_TRY_TAG, "0");
            }
            else
            {
                challengeRoomHasBeenPlayed = true;

                string localisedText = null;
                // In English, 0 tries uses the plural. Otherwise 0 or 1 tries use the singular
                // text and 2 or more use the plural; for example, 3 tries gives NUM_TRIES with 3
                // in any language.
                if (Main.instance.Lang == "en" && playerSoloChallenge.NumTries == 0)
                {
                    localisedText = Localise.Get(LocaliseConstants.SOLOCHALLENGE_NUM_TRIES);
                }
                else
                {
                    localisedText = playerSoloChallenge.NumTries <= 1 ? Localise.Get(LocaliseConstants.SOLOCHALLENGE_NUM_TRY) : Localise.Get(LocaliseConstants.SOLOCHALLENGE_NUM_TRIES);
                }

                TxtNumTries.text = localisedText.Replace(LocaliseConstants.SOLOCHALLENGE_NUM_TRY_TAG, playerSoloChallenge.NumTries + string.Empty);
                TxtYourBestScore.text = playerSoloChallenge.BestScore == -1 ? "-" : playerSoloChallenge.BestScore + string.Empty;

                // The badge shows when the player's best equals the top score, for example both at
                // 150.
                if (playerSoloChallenge.BestScore != -1 && playerSoloChallenge.BestScore == soloChallengeTopScore)
                {
                    TxtYourBestScoreIsWorldRecord.text = Localise.Get(LocaliseConstants.SOLOCHALLENGE_WORLD_RECORD).ToUpper();
                    TxtYourBestScoreIsWorldRecord.gameObject.SetActive(true);
                }
                else
                {
                    TxtYourBestScoreIsWorldRecord.gameObject.SetActive(false);
                }

                // An empty string from the helper hides the top label.
                string bestPosPCStr = SoloChallengeHelper.GetBestPosPCStr(positionPC);

                if (playerSoloChallenge.BestScore != -1 && bestPosPCStr != string.Empty)
                {
                    TxtYourBestScoreTop.text = bestPosPCStr.ToUpper();
                    TxtYourBestScoreTop.gameObject.SetActive(true);
                }
                else
                {
                    TxtYourBestScoreTop.gameObject.SetActive(false);
                }
            }

            // A best score strictly between 0 and the top score is shown here. Otherwise the top
            // score is shown, or "-" when it is below 0. Example: best 120 with top 150 shows 120,
            // best 150 shows 150, and no CurrScores shows "-".
            if (challengeRoomHasBeenPlayed && playerSoloChallenge.BestScore > 0 && playerSoloChallenge.BestScore < soloChallengeTopScore)
            {
                TxtBestScore.text = playerSoloChallenge.BestScore + string.Empty;
            }
            else
            {
                TxtBestScore.text = soloChallengeTopScore < 0 ? "-" : soloChallengeTopScore + string.Empty;
            }
        }
    }
}
