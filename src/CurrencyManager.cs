/*
 * Keeps the player's coins, super cubes and play totals in fields mirrored to PlayerPrefs, through
 * a static instance set in Awake. Awake writes a default for each missing key and loads existing
 * ones, and each change writes the new value back and, for coins and super cubes, refreshes the
 * currency text. A wager is stored by SetWager and later paid out by WinWager or DrawWager. The
 * rest passes reward and rematch requests to scene objects found at call time, and builds a
 * pulsing loading overlay.
 */
using UnityEngine;
using DG.Tweening;
using SA.Common.Pattern;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class CurrencyManager : MonoBehaviour
{
    public int numCoins = 0;
    public int numSuper = 0;
    public int totalSplits = 0;
    public int totalWins = 0;
    public int totalLoss = 0;
    public int longestCombo = 0;
    public GameObject rewardCoinsPanel;
    public GameObject rewardSuperPanel;

    public GameObject loadingPrefab;

    public static CurrencyManager instance;

    int wagerAmount = 0;
    int wagerWinMultiplier = 2;

    private void Awake()
    {
        instance = this;

        #region chipChange
        // On a first run only the stored value is seeded; the field keeps its initializer value
        // until GetNumCoins rereads PlayerPrefs.
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetInt("Coins", 100);
        }
        else
        {
            wagerAmount = 0;
            numCoins = PlayerPrefs.GetInt("Coins", 100);
        }

        if (!PlayerPrefs.HasKey("SuperCubes"))
        {
            PlayerPrefs.SetInt("SuperCubes", 0);
        }
        else
        {

            numSuper = PlayerPrefs.GetInt("SuperCubes", 0);
        }

        if (!PlayerPrefs.HasKey("TotalSplits"))
        {
            PlayerPrefs.SetInt("TotalSplits", 0);
        }
        else
        {
            totalSplits = PlayerPrefs.GetInt("TotalSplits", 0);
        }

        if (!PlayerPrefs.HasKey("TotalWins"))
        {
            PlayerPrefs.SetInt("TotalWins", 0);
        }
        else
        {
            totalWins = PlayerPrefs.GetInt("TotalWins", 0);
        }

        if (!PlayerPrefs.HasKey("TotalLoss"))
        {
            PlayerPrefs.SetInt("TotalLoss", 0);
        }
        else
        {
            totalLoss = PlayerPrefs.GetInt("TotalLoss", 0);
        }

        if (!PlayerPrefs.HasKey("LongestCombo"))
        {
            PlayerPrefs.SetInt("LongestCombo", 0);
        }
        else
        {
            longestCombo = PlayerPrefs.GetInt("LongestCombo", 0);
        }

        #endregion



    }

    void Start()
    {
        if (CurrencyTextManager.instance)
        {

            CurrencyTextManager.instance.UpdateText();
        }
    }

    public void AddRemoveCurrency(int amount)
    {
        numCoins += amount;
        PlayerPrefs.SetInt("Coins", numCoins);
        CurrencyTextManager.instance.UpdateText();
    }

    public void AddRemoveSuper(int amount)
    {
        // Super cubes are capped at 9: at 8, adding 3 gives 9. At 9 any positive amount is
        // ignored, while negative amounts always apply with no lower bound.
        if (numSuper < 9 || amount < 0)
        {
            numSuper = Mathf.Min(numSuper + amount, 9);
            PlayerPrefs.SetInt("SuperCubes", numSuper);
        }
        CurrencyTextManager.instance.UpdateText();
    }

    public void SetCurrency(int amount)
    {
        numCoins = amount;
        PlayerPrefs.SetInt("Coins", amount);
        CurrencyTextManager.instance.UpdateText();
    }

    public void SetWager(int num)
    {
        wagerAmount = num;
        PlayerPrefs.SetInt("Wager", wagerAmount);
    }

    public void WinWager()
    {
        // The payout comes from GetWagerAmountWithMult, not the stake alone.
        AddRemoveCurrency(GetWagerAmountWithMult());
        Debug.Log("winWager");


    }

    public void DrawWager()
    {
        // A draw returns only the stake.
        AddRemoveCurrency(wagerAmount);

    }

    public void LoseWager()
    {

    }

    /// <summary>
    /// Reads PlayerPrefs each time, so the result reflects the stored balance even if the field
    /// differs.
    /// </summary>
    public int GetNumCoins()
    {
        numCoins = PlayerPrefs.GetInt("Coins");
        return numCoins;
    }

    public int GetWagerAmountWithMult()
    {
        // Integer math: a wager of 55 gives 55 * 2 - (55 / 10) * 2 = 110 - 10 = 100, so a tenth of
        // the stake, rounded down, is taken off before doubling.
        return (wagerAmount * wagerWinMultiplier) - ((wagerAmount / 10) * wagerWinMultiplier);
    }

    public int GetWagerAmount()
    {
        return wagerAmount;
    }

    public int GetSuperNum()
    {
        numSuper = PlayerPrefs.GetInt("SuperCubes");
        return numSuper;
    }

    public void AddSplits(int amount)
    {
        totalSplits += amount;
        PlayerPrefs.SetInt("TotalSplits", totalSplits);
    }

    /// <summary>
    /// Unlocks one achievement chosen by the band totalSplits falls in. Bounds are exclusive, so
    /// values such as 50, 100 or 10000 match no band.
    /// </summary>
    void UpdateAchievementsIOS(int amount)
    {
        if (totalSplits > 0 && totalSplits < 50)
        {
            Preloader.instance.UnlockFirstSplit();
        }
        else if (totalSplits > 50 && totalSplits < 100)
        {
            Preloader.instance.Unlock50Splits();
        }
        else if (totalSplits > 100 && totalSplits < 150)
        {
            Preloader.instance.Unlock100Splits();
        }
        else if (totalSplits > 150 && totalSplits < 200)
        {
            Preloader.instance.Unlock150Splits();
        }
        else if (totalSplits > 200 && totalSplits < 250)
        {
            Preloader.instance.Unlock200Splits();
        }
        else if (totalSplits > 250 && totalSplits < 500)
        {
            Preloader.instance.Unlock250Splits();
        }
        else if (totalSplits > 500 && totalSplits < 1000)
        {
            Preloader.instance.Unlock500Splits();
        }
        else if (totalSplits > 1000 && totalSplits < 5000)
        {
            Preloader.instance.Unlock1000Splits();
        }
        else if (totalSplits > 5000 && totalSplits < 10000)
        {
            Preloader.instance.Unlock5000Splits();
        }
        else if (totalSplits > 10000)
        {
            Preloader.instance.Unlock10000Splits();
        }
    }

    void UpdateAchievementsAndroid(int amount)
    {

        // The first achievement always goes up by 2; the others go up by the given amount.
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_1", 2);

        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_2", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_3", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_4", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_5", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_6", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_7", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_8", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_9", amount);
        Singleton<GooglePlayManager>.Instance.IncrementAchievementById("ACHIEVEMENT_ID_10", amount);



    }

    public void AddLoseWin(int num)
    {
        // 0 stores the loss total, anything else the win total; the stored values are the current
        // field values.
        if (num == 0)
        {
            PlayerPrefs.SetInt("TotalLoss", totalLoss);
        }
        else
        {
            PlayerPrefs.SetInt("TotalWins", totalWins);
        }
    }

    #region gatchaCoins
    public void respinGatcha()
    {
        FindObjectOfType<GatchaScript>().CanSpinAgain();
    }
    #endregion

    public void GetSuperReward()
    {
        GameObject.Find("RewardSupercubes").GetComponent<RewardUnlockScript>().SuperReward();
    }

    public void GetCoinReward()
    {
        GameObject.Find("RewardCoins").GetComponent<RewardUnlockScript>().CollectDoubleCoins();
    }

    public void DoubleWinnings()
    {
        FindObjectOfType<EndGamePanelScript>().DoubleWins();
    }

    public void ReduceLosses()
    {
        FindObjectOfType<EndGamePanelScript>().ReduceLosses();
    }

    public GameObject InstantiateLoading()
    {


        // The loading object is parented to the main menu if present, else the shop, else the
        // end-game panel.
        GameObject loading = Instantiate(loadingPrefab, Vector3.zero, Quaternion.identity);

        if (MainMenuScript.instance != null)
        {
            loading.transform.SetParent(MainMenuScript.instance.gameObject.transform);
        }
        else if (ShopScript.instance != null)
        {
            loading.transform.SetParent(ShopScript.instance.gameObject.transform);
        }
        else
        {
            // Only under the end-game panel are local position and rotation reset.
            loading.transform.SetParent(EndGamePanelScript.instance.gameObject.transform);
            loading.GetComponent<RectTransform>().localPosition = Vector3.zero;
            loading.GetComponent<RectTransform>().localRotation = Quaternion.Euler(Vector3.zero);
        }




        loading.transform.localScale = new Vector3(60f, 60f, 60f);

        // The first child's image fades to transparent and back every 0.75 seconds with no end,
        // until the caller removes the returned object.
        loading.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.75f).SetLoops(-1, LoopType.Yoyo);
        return loading;
    }
}
