/*
 * Drives the turn loop of a two-sided match, where turn 0 is the player, 1 is the opponent and -1
 * means not started. SpawnEverything builds the cubes and both inventories, then StartGame picks
 * the first side at random. On the player's turn, Update adds to turnTime, opens a 10-second idle
 * countdown once it passes 19 s, and at 30 s calls SmoothNextTurn, which releases the player's
 * drag and calls NextTurn 2 s later. NextTurn flips the side, resets the timer and countdown, and
 * clears the player's block after another 2 s. Update also requests ad checks once enough cubes
 * are gone and opens the exit panel on the Android back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour {

    public static GameManager instance;
    public bool superCube;
    public bool gameStarted;
    public bool gameOver;
    /// <summary>
    /// -1 matches neither branch in Update or NextTurn, so no turn time builds up until StartGame
    /// or StartTutorialGame sets it.
    /// </summary>
    public int turn = -1;
    public int splitsThisGame;

    private bool hasMoved;
    private bool canSmooth;
    public float turnTime;
    /// <summary>
    /// Seconds of the player's turn before Update forces the hand-over.
    /// </summary>
    private float turnTimeLimit = 30f;
    
    public bool countdown;
    /// <summary>
    /// Seconds left on the visible idle clock; NextTurn resets it to totalCountdown, and it is
    /// divided by totalCountdown for the clock fill.
    /// </summary>
    private float numCountdown = 10f;
    private float totalCountdown = 10f;
    /// <summary>
    /// turnTime at the last clock tick, so the text refreshes once per second of turn time.
    /// </summary>
    private float timeSinceLastTic;
    
    public bool smoothNextTurn;
    private bool superCubeActivated = false;

    public GameObject exitButton;
    public GameObject superCubeText;
    public GameObject cubeTower;
    public GameObject currencyText;
    
    public Text timerText;
    public Color redColor;
    public Image clockImg;
    public Image beamIMG;
    Sequence countdownSeq;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {

        hasMoved = false;
        canSmooth = true;
        splitsThisGame = 0;

        if (Preloader.instance.mustShowVideo) {
            Preloader.instance.mustShowVideo = false;
        }

        Preloader.instance.HideBanner();
        // Invoke finds the method by its string name, so renaming LocalShowBanner without changing
        // this string leaves the banner unshown.
        Invoke("LocalShowBanner", 1f);
        Preloader.instance.CheckIfAdAvailable("double_coins_won");
        Preloader.instance.CheckIfAdAvailable("reduce_coins_lost");
        Preloader.instance.CheckIfAdAvailable("out_of_coins_video");
    }

    // Update is called once per frame
    void Update() {

        if(turn == 0 && VsPanelScript.instance != null) {
            // Once turnTime reaches the limit it stops growing and SmoothNextTurn is called every
            // frame; its canSmooth flag lets only the first call act.
            if(turnTime < turnTimeLimit) {

                turnTime += Time.deltaTime;
            } else {
                SmoothNextTurn();
            }

            // From 19 s on, afkCountdown runs every frame and starts the clock in the same frame,
            // so numCountdown is about 10 minus (turnTime − 19): at 24.5 s that is 4.5, a 0.45
            // fill.
            if(turnTime > 19) {

                afkCountdown();

            }
        }
        
        if(countdown) {

            numCountdown -= Time.deltaTime;
            clockImg.fillAmount = (numCountdown / (totalCountdown));

            // Each tick resets the text to white at full size, writes the rounded seconds, then
            // shrinks and reddens it over just under a second, until the next tick.
            if(turnTime - timeSinceLastTic> 1) {

                timerText.DOColor(Color.white, 0f);
                timerText.transform.DOScale(new Vector3(1f, 1f, 1f), 0f);
                timerText.text = numCountdown.ToString("f0");
                timerText.transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), .98f);
                timerText.DOColor(redColor, .98f);

                timeSinceLastTic = turnTime;

                // The clamp only happens on a tick, so numCountdown can dip below zero between
                // ticks.
                if(numCountdown < 0) {
                    numCountdown = 0f;
                }
                
            }
        }
        
        if (TutorialScript.instance == null) {
            beamIMG.transform.Rotate(Vector3.forward * 0.75f);
        }
        

        if(TutorialScript.instance == null) {
            // Fires at most once per game, when the cubes removed from gameCubesList pass half of
            // numCubes (integer division). With numCubes 20, a list of 11 gives 20 − 10 = 10 > 9
            // and triggers, while a list of 12 gives 9 and does not.
            if(CubeManager.instance.numCubes - (CubeManager.instance.gameCubesList.Count -1) > (CubeManager.instance.numCubes/2) - 1 && !superCubeActivated && gameStarted) {
                print("superActivated");
                superCubeActivated = true;
                Preloader.instance.CheckIfAdAvailable("double_coins_won");
                Preloader.instance.CheckIfAdAvailable("reduce_coins_lost");
                Preloader.instance.CheckIfAdAvailable("new_spin_gacha");
            }
        }

        // Unity reports the Android back button as Escape; during the tutorial it exits only when
        // firstTime is false.
        if(Input.GetKeyUp(KeyCode.Escape) && TutorialScript.instance == null) {
            if(Application.platform == RuntimePlatform.Android) {
                Exit();
            }
        } else if(Input.GetKeyUp(KeyCode.Escape) && TutorialScript.instance != null) {
            if(Application.platform == RuntimePlatform.Android && !TutorialScript.instance.firstTime) {
                Exit();
            }
        }
    }

    void LocalShowBanner() {
        Preloader.instance.ShowBanner("betting_screen_banner");
    }

    void StartGame() {
        // Random.Range with floats includes both ends, so the player starts whenever the roll is
        // at most 0.5.
        if(Random.Range(0f, 1f) <= 0.5f) {
            turn = 0;
        } else {
            turn = 1;
        }

        // If the player starts, they may drag at once; if the opponent starts, it selects a cube
        // immediately.
        if(turn == 0) {
            PlayerController.instance.canDrag = true;

        } else if(turn == 1) {
            OpponentController.instance.SelectCubeWithChanceToConnect();
        }

        ScoreManager.instance.ScaleActiveScore();
        currencyText.gameObject.SetActive(true);
        CurrencyTextManager.instance.UpdateText();

        // Owning at least one super gives the randomize button the free sprite.
        if(CurrencyManager.instance.numSuper > 0) {
            PlayerController.instance.randomizeButton.image.overrideSprite = PlayerController.instance.freeSprite;
        }

        Preloader.instance.gameNum++;
    }

    void StartTutorialGame() {
        

        turn = 0;

        ScoreManager.instance.ScaleActiveScore();
        
    }

    public void NextTurn() {
        // When the game is over the side is not flipped, but the countdown, combo and block below
        // are still reset.
        if(!gameOver) {
            if(turn == 0) {
                turn = 1;

                instance.turnTime = 0f;
                OpponentController.instance.SelectCubeWithChanceToConnect();
            } else if(turn == 1) {
                turn = 0;
                turnTime = 0f;
                // Outside the tutorial the player may drag again; in tutorial stages 1 and 2 the
                // tutorial script runs its next lesson instead.
                if(TutorialScript.instance == null) {
                    PlayerController.instance.canDrag = true;
                } else if(TutorialScript.instance.tutStage == 1) {
                    TutorialScript.instance.ThreePointTutorial();
                    instance.turnTime = 0f;
                } else if(TutorialScript.instance.tutStage == 2) {
                    TutorialScript.instance.SuperCubeTutorial();
                    instance.turnTime = 0f;
                }
            }
        }

        ScoreManager.instance.ScaleActiveScore();

        if(TutorialScript.instance == null) {
            timerText.gameObject.SetActive(false);
            clockImg.gameObject.SetActive(false);
        }

        // Setting timeSinceLastTic back to 0 makes the next countdown tick fire as soon as the
        // countdown begins at 19 s.
        numCountdown = totalCountdown;
        countdown = false;
        timeSinceLastTic = 0;
        ScoreManager.instance.combo = 0;
        // Lifts the block that SmoothNextTurn sets, 2 s after the hand-over.
        StartCoroutine(unblock());
    }

    public void Exit() {
        exitButton.SetActive(false);
        AudioManager.instance.PlayUIBackForward(1);
        GameScenePanelManager.instance.ExitPanel.transform.DOLocalMoveY(0f, 0.5f, false);
    }

    /// <summary>
    /// Cubes and inventories are created first because StartGame may have the opponent select a
    /// cube straight away.
    /// </summary>
    public void SpawnEverything() {
        CubeManager.instance.CreateStartCubes();
        PlayerController.instance.SetupInventory();
        OpponentController.instance.SetupInventory();
        StartGame();
        Preloader.instance.HideBanner();
        Invoke("InvokeGameBanner", 1f);
        StartCoroutine(PlayerController.instance.unblockPlayerCo());
    }

    void InvokeGameBanner() {
        Preloader.instance.ShowBanner("in_game_banner");
    }
    
    public void TutorialSpawnEverything() {
        CubeManager.instance.CreateTutorialStartCubes();
        PlayerController.instance.SetupTutorialInventory();
        OpponentController.instance.SetupTutorialInventory();
        StartTutorialGame();
    }

    public void GameOver() {
        gameOver = true;
    }

    public void afkCountdown() {
        clockImg.gameObject.SetActive(true);
        timerText.gameObject.SetActive(true);
        countdown = true;
        

        // Slides the clock left once while the player drags. hasMoved keeps this per-frame call
        // from restarting the tween, and moveClockBack returns the clock to x -6.5.
        if(PlayerController.instance.isDragging && !hasMoved) {

            timerText.transform.DOMoveX(-9.5f, 0.25f, false).SetEase(Ease.InOutBack);
            clockImg.transform.DOMoveX(-9.5f, 0.25f, false).SetEase(Ease.InOutBack);
            hasMoved = true;
        }
    }

    public void moveClockBack() {

        if(countdown && hasMoved){
            

            timerText.transform.DOMoveX(-6.5f, 0.25f, false).SetEase(Ease.InOutBack);
            clockImg.transform.DOMoveX(-6.5f, 0.25f, false).SetEase(Ease.InOutBack);
            hasMoved = false;

        } else {

        }
    }

    /// <summary>
    /// canSmooth stays false during the 2 s wait, so the per-frame calls Update makes after the
    /// time limit start only one coroutine.
    /// </summary>
    public void SmoothNextTurn() {
        if(canSmooth) {
            PlayerController.instance.PlayerReleased();
            PlayerController.instance.blocked = true;
            smoothNextTurn = true;
            StartCoroutine(waitForSmoothTurn());
            canSmooth = false;
            Debug.Log("smooth next turn");
        }

    }

    /// <summary>
    /// NextTurn runs before smoothNextTurn and canSmooth are reset, so both flags are still set
    /// while the new turn begins.
    /// </summary>
    IEnumerator waitForSmoothTurn() {
        yield return new WaitForSeconds(2);
        NextTurn();
        smoothNextTurn = false;
        canSmooth = true;
        Debug.Log("smoothNextTurnCO");
    }

    IEnumerator unblock() {
        yield return new WaitForSeconds(2);
        PlayerController.instance.blocked = false;
    }

    /// <summary>
    /// Sets the superCube flag and slides a new text copy in from world x -10 to local -2.3, nudges
    /// it to -2.2, then sends it off to 10, two seconds in all. It then makes the randomize button
    /// interactable, moves it to anchor x 278, and shows and scales up the spinning beam.
    /// </summary>
    void EnableSuperCube() {
        superCube = true;
        GameObject superCubeTextGO = Instantiate(superCubeText);
        superCubeTextGO.transform.SetParent(cubeTower.transform);
        superCubeTextGO.transform.position = new Vector3(-10f, superCubeTextGO.transform.position.y, superCubeTextGO.transform.position.z);
        Sequence textSeq = DOTween.Sequence();
        textSeq.Append(superCubeTextGO.transform.DOLocalMoveX(-2.3f, .5f, false));
        textSeq.Append(superCubeTextGO.transform.DOLocalMoveX(-2.2f, .5f, false));
        textSeq.Append(superCubeTextGO.transform.DOLocalMoveX(10f, 1f, false));
        textSeq.Play();
        PlayerController.instance.randomizeButton.interactable = true;
        PlayerController.instance.randomizeButton.GetComponent<RectTransform>().DOAnchorPosX(278, .5f, false);
        PlayerController.instance.beamSpin.gameObject.SetActive(true);
        PlayerController.instance.beamSpin.transform.DOScale(Vector3.one,0.25f);
    }

    public void AddSplitsThisGame(int num) {
        splitsThisGame += num;
    }
}
