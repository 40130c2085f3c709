/*
 * Runs a coin-paid gacha panel. The player launches a spin, a coroutine cycles the cube sprites
 * until the stop button draws a random skin and a coin bonus, and OK banks both. The button
 * visibility set in each step makes the calls follow the order PressLaunchGatcha, PressGatch, then
 * PressOk. PressSpinAgain and CanSpinAgain allow a rewarded re-spin between the last two.
 * wonSkinNum and variableCoins hold the pending prize from PressGatch until PressOk, and canScroll
 * lets PressGatch end the sprite coroutine that ShuffleCubes starts. Unlocked skins are stored as
 * two parallel PlayerPrefsX arrays, one of numbers and one of names.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq; 
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GatchaScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the panel; if several instances wake, the last one
    /// wins.
    /// </summary>
    public static GatchaScript instance;

    public GameObject spinBeam, particleEFX, variableGo;
    public GameObject flyCoinGo, currencyCoin, notEnoughCoins;

    /// <summary>
    /// changeTextColor steps through indices 0 to 4, so this array needs at least five entries.
    /// </summary>
    public Color[] colorArr;

    /// <summary>
    /// Indexed by skin number. PressGatch draws numbers 0 to 8, so at least nine sprites are
    /// needed.
    /// </summary>
    public Sprite[] cubeSprites;
    public Sprite unkownSprite;

    public Text winText;

    public Image cubeImage;

    public Button gatchaButton, launchButton, okButton, spinAgainButton, backButton;
    public Button gatchaAccessButton;
    /// <summary>
    /// Skin names by skin number, read by TryUnlockSkin; it needs an entry for every number
    /// PressGatch can draw.
    /// </summary>
    public string[] skinNamesArr;
    public bool isSelecting = false, hasSelected = false;
    
    int colorIndex, attemptNum;
    int defaultUnlockedNum = 1;
    string defaultUnlockedName = "wavy";
    /// <summary>
    /// Set by RewardedVideoReady and cleared by CanSpinAgain; PressSpinAgain starts the video only
    /// while this is true.
    /// </summary>
    bool rewardReady = false;
    /// <summary>
    /// variableCoins is the bonus rolled in PressGatch and paid in PressOk. It is reset to zero
    /// after payout, so a repeated PressOk adds nothing.
    /// </summary>
    int spriteIndex, variableCoins = 0;
    int wonSkinNum;
    float hypnoSpinSpeed, timeSinceLastColor;
    Sequence mySeq1, cubeSeq, coinSeq, stopSeq, accessSeq;

    bool canGatcha = true;
    /// <summary>
    /// While true, the scrollSprites loop keeps running. PressGatch clears it so the cycling stops
    /// on the drawn sprite.
    /// </summary>
    bool canScroll;

    List<int> unlockedSkinNums;
    List<string> unlockedSkinNames;

    void Awake()
    {
        instance = this;
        rewardReady = false;
    }

    // Use this for initialization
    void Start()
    {
        cubeImage.sprite = unkownSprite;
        isSelecting = false;
        hasSelected = false;
        hypnoSpinSpeed = 1.5f;

        // For single or no array.
        unlockedSkinNums = PlayerPrefsX.GetIntArray("UnlockedCubeNums", defaultUnlockedNum, 1).ToList();
        unlockedSkinNames = PlayerPrefsX.GetStringArray("UnlockedCubeNames", defaultUnlockedName, 1).ToList();
    

        if (accessSeq == null) accessSeq = DOTween.Sequence();

    }
   
    
    void Update()
    {
        HandleAnimations();

        // Runs about every half second, so winText changes colour roughly twice a second whatever
        // the frame rate.
        if(Time.time - timeSinceLastColor > 0.5f)
        {
            timeSinceLastColor = Time.time;
            changeTextColor();
        }

        // PressOk clears hasSelected, so holding Escape pays the prize once rather than on every
        // frame.
        if (Input.GetKey(KeyCode.Escape) && hasSelected) {
            PressOk();
        }

    }

    void OnEnable()
    {
        attemptNum = 0;
        hasSelected = false;

        Preloader.instance.CheckIfAdAvailable("new_spin_gacha");
    }



    public void PressExit()
    {
        // Slides the panel up and deactivates it only when the tween finishes. No pending prize is
        // paid on this path.
        GetComponent<RectTransform>().DOAnchorPosY(600, 0.5f, false).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        AudioManager.instance.PlayUIBackForward(0);
        AudioManager.instance.randomCubeSource.Stop();
		ReadyGatcha();
         CloseGatcha();
    }



    public void PressGatch()
    {
        wonSkinNum = 0;
        canScroll = false;
        // Stops the pulsing scale started in ShuffleCubes so the punch below starts from a steady
        // scale.
        cubeSeq.Kill();

        GameObject particles = Instantiate(particleEFX, cubeImage.transform.position, Quaternion.identity);
        Vector3 particlesPos = particles.transform.position;
        // Puts the spawned effect on z = 0 whatever the depth of the cube image.
        particlesPos.z = 0;
        particles.transform.position = particlesPos;

            cubeImage.GetComponent<RectTransform>().DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 1, 10, 1);
            hypnoSpinSpeed = 0.5f;
            spinAgainButton.GetComponent<Image>().enabled = true;
            spinAgainButton.interactable = true;
            spinAgainButton.gameObject.SetActive(true);
            okButton.gameObject.SetActive(true);
            backButton.gameObject.SetActive(false);

            gatchaButton.gameObject.SetActive(false);
            // The 200-coin price is taken here; PressLaunchGatcha only checks the balance.
            CurrencyManager.instance.AddRemoveCurrency(-200);

            do
            {
                // Integer Range excludes its maximum, so this draws 0 to 8. The loop rejects 1,
                // the same number as defaultUnlockedNum, which leaves eight possible skins; a draw
                // of 1 is redrawn until it becomes, say, 6.
                wonSkinNum = UnityEngine.Random.Range(0, 9);

            } while (wonSkinNum == 1);
            
            // After its 0.1 s wait, scrollSprites resumes once more, sees canScroll false and
            // exits without writing, so this sprite stays.
            cubeImage.sprite = cubeSprites[wonSkinNum];

            // Integer range, so the bonus is 18 to 34 coins.
            variableCoins = UnityEngine.Random.Range(18, 35);
            variableGo.SetActive(true);
            variableGo.GetComponentInChildren<Text>().text = "+" + variableCoins.ToString();

            coinSeq.Kill();
            coinSeq = DOTween.Sequence();
            float time = 0.4f;
            // Pulses between 0.95 and 1 in 0.4 s steps until the next PressGatch kills it.
            coinSeq.Append(variableGo.GetComponent<RectTransform>().DOScale(0.95f, time)).Append(variableGo.GetComponent<RectTransform>().DOScale(1f, time)).SetLoops(-1, LoopType.Yoyo);
            coinSeq.Play();
            if (flyCoinGo!=null)
            {
                FlyCoinsScript.instance.setupFlyCoin(okButton.transform, currencyCoin.transform);
                // Flies two or three coins.
                FlyCoinsScript.instance.startCoroutineCoins(UnityEngine.Random.Range(2, 4));
            }

            AudioManager.instance.PlayRandom(0);
            // Marks a prize as pending, so Escape in Update or OnApplicationQuit pays it.
            hasSelected = true;
            Preloader.instance.UnlockFirstCubePurchase();


    }


    public void PressSpinAgain()
    {
        if (rewardReady)
            Preloader.instance.ShowRewardedVideo("new_spin_gacha");
        else
            Preloader.instance.NoNetworkWarning();
        // Disabled whether or not the video starts, so the button works once per spin.
        spinAgainButton.interactable = false;
    }

    public void RewardedVideoReady()
    {
        rewardReady = true;
    }

    /// <summary>
    /// Refunds the 200 coins taken by PressGatch and restarts the cycling. The earlier prize is
    /// lost, because the next PressGatch overwrites wonSkinNum and variableCoins before any
    /// PressOk.
    /// </summary>
    public void CanSpinAgain()
    {
        rewardReady = false;
        CurrencyManager.instance.AddRemoveCurrency(200);
        ShuffleCubes();
        hypnoSpinSpeed = 1.5f;

        spinAgainButton.gameObject.SetActive(false);
        gatchaButton.gameObject.SetActive(true);
        okButton.gameObject.SetActive(false);

    }

    public void PressLaunchGatcha()
    {
        // attemptNum counts launches since OnEnable; below 200 coins, nothing here changes state.
        if(CurrencyManager.instance.numCoins>=200)
        {
            attemptNum++;
            isSelecting = true;

            
            ShuffleCubes();

            launchButton.gameObject.SetActive(false);
            gatchaButton.gameObject.SetActive(true);
            stopSeq.Kill();
            stopSeq = DOTween.Sequence();
            float time = 0.4f;
            stopSeq.Append(gatchaButton.GetComponent<RectTransform>().DOScale(0.95f, time)).Append(gatchaButton.GetComponent<RectTransform>().DOScale(1f, time)).SetLoops(-1, LoopType.Yoyo);
            stopSeq.Play();

        }
        else
        {
            // Shows the floating warning only when EndGamePanelScript exists and the prefab is
            // assigned; otherwise the currency text flashes red.
            if (EndGamePanelScript.instance != null && notEnoughCoins != null)
            {
                GameObject coinWarning = Instantiate(notEnoughCoins, GameScenePanelManager.instance.gameObject.transform);
                coinWarning.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 215);

                // Fades in the text and then its first child, holds 0.5 s, then fades both out:
                // 0.75 + 0.75 + 0.5 + 0.75 + 0.75 = 3.5 s in all.
                Sequence coinWarningSeq = DOTween.Sequence();
                coinWarningSeq.Append(coinWarning.GetComponent<Text>().DOFade(1, 0.75f));
                coinWarningSeq.Append(coinWarning.transform.GetChild(0).GetComponent<Text>().DOFade(1, 0.75f));
                coinWarningSeq.AppendInterval(0.5f);
                coinWarningSeq.Append(coinWarning.GetComponent<Text>().DOFade(0, 0.75f));
                coinWarningSeq.Append(coinWarning.transform.GetChild(0).GetComponent<Text>().DOFade(0, 0.75f));


                coinWarningSeq.Play();
            }
            else
            {
                CurrencyTextManager.instance.FlashRed();
            }
        }
    }

    public void PressOk()
    {

        isSelecting = false;
        hasSelected = false;

        // The skin and coins are applied before ReadyGatcha so its 200-coin check sees the new
        // balance. With 150 coins plus a 34 bonus, the access button stays still; with 170 plus
        // 34, it starts pulsing.
        TryUnlockSkin(wonSkinNum);

        CurrencyManager.instance.AddRemoveCurrency(variableCoins);

        AudioManager.instance.PlayUIBackForward(2);

		ReadyGatcha();

		CloseGatcha();

        GetComponent<RectTransform>().DOAnchorPosY(600, 0.5f, false).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });

        variableCoins = 0;
    }

    void HandleAnimations()
    {
        // Turns the beam -0.25 degrees about z on each frame, so its speed follows the frame rate.
        spinBeam.transform.Rotate(Vector3.forward * -0.25f);
    }

    void changeTextColor()
    {
        // Wraps after index 4: from colorIndex 3, the next two calls show 4 and then 0.
        if(colorIndex == 4)
        {
            colorIndex = 0;
            winText.color = colorArr[colorIndex];
        }
        else
        {
            colorIndex ++;
            winText.color = colorArr[colorIndex];

        }
    }

    void ShuffleCubes()
    {
        // Set before the coroutine starts so its do-while keeps looping.
        canScroll = true;

        cubeSeq.Kill();
        cubeSeq = DOTween.Sequence();
        float time = 0.4f;
        // Pulses the cube between 0.8 and 1 scale every 0.4 s until PressGatch kills it.
        cubeSeq.Append(cubeImage.GetComponent<RectTransform>().DOScale(0.8f, time)).Append(cubeImage.GetComponent<RectTransform>().DOScale(1f, time)).SetLoops(-1, LoopType.Yoyo);
        cubeSeq.Play();
        StartCoroutine(scrollSprites());
        AudioManager.instance.PlayRandom(3);

    }

    /// <summary>
    /// Advances spriteIndex by one every 0.1 s, wrapping from the last sprite to 0. The do-while
    /// shows at least one new sprite even if canScroll is already false. spriteIndex is never
    /// reset, so each shuffle continues from where the last one stopped.
    /// </summary>
    public IEnumerator scrollSprites()
    {

        do
        {
            if (spriteIndex == cubeSprites.Length - 1)
            {
                spriteIndex = 0;
                cubeImage.sprite = cubeSprites[spriteIndex];
            }
            else
            {
                spriteIndex++;
                cubeImage.sprite = cubeSprites[spriteIndex];
            }

            yield return new WaitForSeconds(0.1f);
        }
        while (canScroll);

    }

    public void TryUnlockSkin(int skinNum)
    {
        // Re-reads both lists from prefs so the addition goes onto the stored data rather than the
        // copy loaded in Start.
        unlockedSkinNums = PlayerPrefsX.GetIntArray("UnlockedCubeNums", defaultUnlockedNum, 1).ToList();
        unlockedSkinNames = PlayerPrefsX.GetStringArray("UnlockedCubeNames", defaultUnlockedName, 1).ToList();
        // For a skin already owned, nothing is written and ActiveCube is left as it was. A new
        // skin has its number and name appended together, keeping the arrays paired by position,
        // and then becomes the active cube.
        if (!unlockedSkinNums.Contains(skinNum))
        {
            unlockedSkinNums.Add(skinNum);
            PlayerPrefsX.SetIntArray("UnlockedCubeNums", unlockedSkinNums.ToArray());
            unlockedSkinNames.Add(skinNamesArr[skinNum]);
            PlayerPrefsX.SetStringArray("UnlockedCubeNames", unlockedSkinNames.ToArray());
            PlayerPrefs.SetInt("ActiveCube", skinNum);
        }
    }

    /// <summary>
    /// With 200 or more coins, shows the access button's first child and loops the button's scale
    /// up to 1.05 in 0.25 s yoyo steps; otherwise hides the child and stops the pulse. Does nothing
    /// when no access button is assigned.
    /// </summary>
    public void ReadyGatcha()
    {

        if (gatchaAccessButton != null)
        {
            if (CurrencyManager.instance.numCoins >= 200)
            {
                gatchaAccessButton.transform.GetChild(0).gameObject.SetActive(true);
                accessSeq.Kill();
                accessSeq = DOTween.Sequence().Append(gatchaAccessButton.transform.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.25f).SetLoops(-1, LoopType.Yoyo));
                accessSeq.Play();
            }
            else
            {
                gatchaAccessButton.transform.GetChild(0).gameObject.SetActive(false);
                accessSeq.Kill();
            }
        }
    }

    /// <summary>
    /// Restores the pre-launch layout, with only the launch and back buttons shown.
    /// </summary>
    void CloseGatcha()
    {
        spinAgainButton.gameObject.SetActive(false);
        launchButton.gameObject.SetActive(true);
        gatchaButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);
        okButton.gameObject.SetActive(false);
    }

    void OnApplicationQuit()
    {
        // Pays a pending prize before the app closes so it is not lost.
        if (hasSelected)
        {
            PressOk();
        }

    }
}
