/*
 * Tracks the two sides' scores, the combo and persisted cube stats, and turns them into the
 * end-of-game result. Scores live in a two-entry array indexed by GameManager.instance.turn: index
 * 0 is the player and index 1 the opponent. Start creates that array, so UpdateScore and
 * SetWonText must run after it. UpdateScore adds points for the side whose turn it is, refreshes
 * the texts and raises the combo. SetWonText compares the two scores and settles the wager, then
 * saves the high score and the cube-split total before calling GameOver. ScaleActiveScore tweens
 * sizes to show whose turn it is.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreManager : MonoBehaviour
{
    public Text[] scoreTexts;
    public int[] scores;
    public Text whichPlayerWonText;
    public Text playerScoreUnderline;
    public Text aiScoreUnderline;
    public GameObject victoryPS;
    public static ScoreManager instance;
    public int combo;
    public int superCubePlayed;
    /// <summary>
    /// Read from PlayerPrefs in Awake.
    /// </summary>
    public bool firstSuperCube;
    /// <summary>
    /// Counts cubes split on turn 0 only, and is added to the stored total in SetWonText.
    /// </summary>
    private int numCubesSplitThisGame;

    void Awake()
    {
        instance = this;

        // A missing key is created as 0; a stored 0 reads as true, on the first launch too.
        if(!PlayerPrefs.HasKey("firstSuperCube"))
        {
            PlayerPrefs.SetInt("firstSuperCube",0);
            firstSuperCube = true;
        }
        else
        {
            if(PlayerPrefs.GetInt("firstSuperCube",0) == 0)
            {
                firstSuperCube = true;
            }
            else
            {
                firstSuperCube = false;
            }
        }

        if(!PlayerPrefs.HasKey("SuperCubesPlayed"))
        {
            PlayerPrefs.SetInt("SuperCubesPlayed",0);
        }
        else
        {
            // When the key is missing, superCubePlayed keeps its default of 0.
            superCubePlayed = PlayerPrefs.GetInt("SuperCubesPlayed");
        }
    }

    void Start()
    {
        // A new array replaces any Inspector values, so both scores start at 0.
        scores = new int[2];
        whichPlayerWonText.text = string.Empty;

        // The "00" format pads to at least two digits, so 7 shows as "07" and 123 as "123".
        scoreTexts[0].text = scores[0].ToString("00");
        scoreTexts[1].text = scores[1].ToString("00");

        // The underline texts are only mirrored outside the tutorial, where
        // TutorialScript.instance is null.
        if (TutorialScript.instance == null)
        {
            playerScoreUnderline.text = scoreTexts[0].text;
            aiScoreUnderline.text = scoreTexts[1].text;
        }
    }

    public void UpdateScore(int num)
    {
        // Turn selects the score slot, so any turn other than 0 or 1 would index outside the
        // two-element array.
        scores[GameManager.instance.turn] += num;
        scoreTexts[GameManager.instance.turn].text = scores[GameManager.instance.turn].ToString("00");

        if (TutorialScript.instance == null)
        {
            playerScoreUnderline.text = scoreTexts[0].text;
            aiScoreUnderline.text = scoreTexts[1].text;
        }

        // Feedback receives the combo before the increment below, so the first scoring call passes
        // 0.
        FeedbackScript.instance.SpawnFeedbackText(GameManager.instance.turn, num, combo);

        combo++;

        // For example, with longestCombo at 4, a combo that reaches 5 replaces it in memory and in
        // PlayerPrefs.
        if(combo > CurrencyManager.instance.longestCombo)
        {
            CurrencyManager.instance.longestCombo = combo;
            PlayerPrefs.SetInt("LongestCombo", combo);
        }
    }

    public void UpdateCubesSplit(int num)
    {
        if(GameManager.instance.turn == 0)
        {
            numCubesSplitThisGame += num;
        }
    }

    public void SetWonText()
    {
        if (TutorialScript.instance == null)
        {
            // The three comparisons cover greater, less and equal, so exactly one result branch
            // runs.
            if (scores[0] > scores[1])
            {
                whichPlayerWonText.text = "PLAYER WON";
                AudioManager.instance.PlayLoseWin(1);
                EndGamePanelScript.instance.SetLoseWin(1);
                CurrencyManager.instance.WinWager();
                victoryPS.gameObject.SetActive(true);
                Debug.Log("SetWonText WON");
            }
            else if (scores[0] < scores[1])
            {
                whichPlayerWonText.text = "OPPONENT WON";
                AudioManager.instance.PlayLoseWin(0);
                EndGamePanelScript.instance.SetLoseWin(0);
                CurrencyManager.instance.LoseWager();
                Debug.Log("SetWonText LOSE");
            }
            else if (scores[0] == scores[1])
            {
                whichPlayerWonText.text = "DRAW";
                EndGamePanelScript.instance.SetLoseWin(2);
                CurrencyManager.instance.DrawWager();
                Debug.Log("SetWonText DRAW");
            }

            // Only the player's score, index 0, is compared with and saved as the high score.
            if(scores[0] > PlayerPrefs.GetInt("HighScore", 0))
            {
                PlayerPrefs.SetInt("HighScore", scores[0]);
                GameServicesManager.instance.SubmitHighScore(scores[0]);
            }

            // The game's count is added to the stored total, so 40 stored plus 12 this game gives
            // 52, which is then submitted.
            PlayerPrefs.SetInt("TotalCubesSplit", (PlayerPrefs.GetInt("TotalCubesSplit", 0) + numCubesSplitThisGame));
            GameServicesManager.instance.SubmitTotalCubesSplit(PlayerPrefs.GetInt("TotalCubesSplit", 0));

            GameManager.instance.GameOver();

            // Hides the third child of the currency text object once the game is over.
            GameManager.instance.currencyText.transform.GetChild(2).gameObject.SetActive(false);
        }
        else if (TutorialScript.instance.tutStage == 3)
        {
            GameManager.instance.GameOver();

            ScaleActiveScore();
            TutorialScript.instance.ReadyTutorial();
        }
    }

    public void ScaleActiveScore()
    {
        // Sizes are percentages divided by 100, so the active side scales to 1.0 and the inactive
        // side to 0.7, over 0.25 seconds.
        float scaleNormal = 70;// Inactive
        float scaleBig = 100;
        float scaleDuration = .25f;

        // While play continues, turn 0 enlarges the player's side and turn 1 the opponent's; any
        // other turn value changes nothing.
        if (!GameManager.instance.gameOver)
        {
            if(GameManager.instance.turn == 0)
            {
                scoreTexts[0].transform.DOScale(new Vector3(scaleBig / 100, scaleBig / 100, 1), scaleDuration);
                scoreTexts[1].transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
                if (TutorialScript.instance == null)
                {
                    playerScoreUnderline.transform.DOScale(new Vector3(scaleBig / 100, scaleBig / 100, 1), scaleDuration);
                    aiScoreUnderline.transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
                }

                PlayerController.instance.inventoryParents[0].transform.parent.DOScale(1, scaleDuration);

                // The randomize button is enabled only outside the tutorial and when superBlocked
                // is false.
                if (TutorialScript.instance == null && !PlayerController.instance.superBlocked)
                {
                    PlayerController.instance.randomizeButton.interactable = true;
                }
                PlayerController.instance.randomizeButton.transform.DOScale(1, scaleDuration);
            }
            else if(GameManager.instance.turn == 1)
            {
                scoreTexts[1].transform.DOScale(new Vector3(scaleBig / 100, scaleBig / 100, 1), scaleDuration);
                scoreTexts[0].transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
                if (TutorialScript.instance == null)
                {
                    playerScoreUnderline.transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
                    aiScoreUnderline.transform.DOScale(new Vector3(scaleBig / 100, scaleBig / 100, 1), scaleDuration);
                }

                PlayerController.instance.inventoryParents[0].transform.parent.DOScale(.5f, scaleDuration);

                if (TutorialScript.instance == null)
                {
                    PlayerController.instance.randomizeButton.interactable = false;
                }
                PlayerController.instance.randomizeButton.transform.DOScale(.5f, scaleDuration);
            }
        }
        else
        {
            // At game over, both scores shrink and the randomize button is disabled, whether or
            // not the tutorial is running.
            scoreTexts[0].transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
            scoreTexts[1].transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
            if (TutorialScript.instance == null)
            {
                playerScoreUnderline.transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
                aiScoreUnderline.transform.DOScale(new Vector3(scaleNormal / 100, scaleNormal / 100, 1), scaleDuration);
            }

            PlayerController.instance.inventoryParents[0].transform.parent.DOScale(.5f, scaleDuration);

            PlayerController.instance.randomizeButton.interactable = false;
            PlayerController.instance.randomizeButton.transform.DOScale(.5f, scaleDuration);
        }
    }
}
