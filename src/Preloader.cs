/*
 * Acts as a persistent singleton that owns the ad SDK instance, relays ad and rate-popup results
 * into game panels, and reports Google Play achievements. Awake publishes the static instance,
 * keeps the object alive across scene loads and creates the SDK with itself as listener. Start
 * then restores achievement flags from PlayerPrefs and asks for rewarded-ad availability at three
 * locations. Update and the pause and quit hooks forward frame ticks and lifecycle changes to the
 * SDK. Other scripts reach it through Preloader.instance to show ads, show the no-network warning
 * or unlock achievements, and the native Listener calls back into it when rewards arrive.
 */
using UnityEngine;
using UnityEngine.UI;
using PublishingSDK;
using DG.Tweening;
using SA.Common.Models;

/// <summary>
/// Implements IPublishingListener so the SDK created in Awake can deliver its events here; every
/// handler is empty except MoreFreeGamesStatusChanged, which forwards the status.
/// </summary>
public class Preloader : MonoBehaviour , IPublishingListener {

	/// <summary>
	/// Set in Awake to the Preloader that most recently woke; Start and other scripts call through
	/// it, so it is null until some Preloader's Awake has run.
	/// </summary>
	public static Preloader instance;
	public bool loginSuccessful;
	public bool displayedStartupAd;
	/// <summary>
	/// Reset to 0 in Start; nothing else in this class changes it.
	/// </summary>
	public int gameNum;
	public GameObject noNetworkPrefab;
	public bool mustShowVideo;
    /// <summary>
    /// Cleared in Awake; this class never sets it to true.
    /// </summary>
    public bool couldConnect;
    bool firstTime;

    /// <summary>
    /// Each flag below mirrors a PlayerPrefs int, with 1 meaning unlocked. Start reads it and the
    /// matching Unlock method sets it, so an achievement is sent at most once while the saved key
    /// survives. firstSplitDone uses the key FirstSplitDone; the others use their own field name as
    /// key.
    /// </summary>
    bool firstSplitDone;
    bool unlock50;
    bool firstLose;
    bool firstWin;
    bool unlock100;
    bool unlock150;
    bool unlock200;
    bool unlock250;
    bool unlock500;
    bool unlock1000;
    bool unlock5000;
    bool unlock10000;

    // Variable of PubSDK, contains all the methods to call API
    public PublishingSDK.PublishingSDK sdk;
    //popup variables
    public AndroidRateUsPopUp rate;
    /// <summary>
    /// Message body shown by ShowRatePopUp.
    /// </summary>
    string rateText = "Your support means a lot to us! :)";
    /// <summary>
    /// Passed unchanged to AndroidRateUsPopUp.Create as the popup's link.
    /// </summary>
    string rateUrl = "market://details?id=com.cyvetra.android.GARRONIA.towersplit";

    public void SDKReady() {
	}

	// AD EVENTS. Triggered automatically when an Ad event happens.
	public void AdWillDisplay (string location, AdType adType) {

	}

	public void AdWillNotDisplay (string location, AdNotDisplayReason reason, AdType adType) {
	}

	public void AdWasClosed (string location, AdType adType) {
	}

	public void AdReward(string location) {
	}

	// PRIVATE BANNER EVENTS
	public void BannerWillExpand () {

	}

	public void BannerWasMinimized () {

	}

	// OTHER EVENTS
	public void ReceivedAdAvailableStatus (string location, AdAvailableStatus status) {
	}

	public void OnError (SDKErrorCode errorCode, string errorMessage) {

	}

	/// <summary>
	/// Forwards the status to the static MoreGamesScript handler only while a MoreGamesScript
	/// instance exists; with no such object the change is dropped.
	/// </summary>
	public void MoreFreeGamesStatusChanged(MoreFreeGamesStatus status) {
		if (MoreGamesScript.instance != null)
			MoreGamesScript.MoreFreeGamesStatusChanged (status);
	}
		
	/// <summary>
	/// Awake runs before Start in the same scene, so instance and sdk are ready for other scripts'
	/// Start methods. DontDestroyOnLoad keeps this object, and with it the SDK and its listener,
	/// alive across scene changes.
	/// </summary>
	void Awake(){
		instance = this;
        DontDestroyOnLoad(this.gameObject);
        // Resets the saved TriedAuth flag to false every time this object wakes.
        DeletePrefs();

        couldConnect = false;

		// Passes this as the listener, so SDK events end up in the handler methods above.
		sdk = PublishingSDK.PublishingSDK.CreateInstance("YOUR_PUBLISHING_APP_ID", "1.1.6",PublishingSDK.GameLanguage.ENGLISH,false, this);
        // Asks for 60 frames per second, which also sets how often Update forwards ticks to the
        // SDK.
        Application.targetFrameRate = 60;
    }

    // Use this for initialization
    void Start () {

        // Each block below follows one rule. A missing key is created as 0 and the flag is false;
        // a stored 1 makes the flag true; any other stored value leaves the flag at its default of
        // false. For example, after UnlockFirstSplit has saved 1, the next launch restores
        // firstSplitDone as true and the achievement is not sent again.
        if (!PlayerPrefs.HasKey("FirstSplitDone")) {
            PlayerPrefs.SetInt("FirstSplitDone", 0);
            firstSplitDone = false;
        }
        else if (PlayerPrefs.GetInt("FirstSplitDone") == 1) {
            firstSplitDone = true;
        }

        if (!PlayerPrefs.HasKey("firstLose")) {
            PlayerPrefs.SetInt("firstLose", 0);
            firstLose = false;
        }
        else if (PlayerPrefs.GetInt("firstLose") == 1) {
            firstLose = true;
        }

        if (!PlayerPrefs.HasKey("firstWin")) {
            PlayerPrefs.SetInt("firstWin", 0);
            firstWin = false;
        }
        else if (PlayerPrefs.GetInt("firstWin") == 1) {
            firstWin = true;
        }

        if (!PlayerPrefs.HasKey("unlock50")) {
            PlayerPrefs.SetInt("unlock50", 0);
            unlock50 = false;
        }
        else if (PlayerPrefs.GetInt("unlock50") == 1) {
            unlock50 = true;
        }

        if (!PlayerPrefs.HasKey("unlock100")) {
            PlayerPrefs.SetInt("unlock100", 0);
            unlock100 = false;
        }
        else if (PlayerPrefs.GetInt("unlock100") == 1) {
            unlock100 = true;
        }

        if (!PlayerPrefs.HasKey("unlock150")) {
            PlayerPrefs.SetInt("unlock150", 0);
            unlock150 = false;
        }
        else if (PlayerPrefs.GetInt("unlock150") == 1) {
            unlock150 = true;
        }

        if (!PlayerPrefs.HasKey("unlock200")) {
            PlayerPrefs.SetInt("unlock200", 0);
            unlock200 = false;
        }
        else if (PlayerPrefs.GetInt("unlock200") == 1) {
            unlock200 = true;
        }

        if (!PlayerPrefs.HasKey("unlock250")) {
            PlayerPrefs.SetInt("unlock250", 0);
            unlock250 = false;
        }
        else if (PlayerPrefs.GetInt("unlock250") == 1) {
            unlock250 = true;
        }

        if (!PlayerPrefs.HasKey("unlock500")) {
            PlayerPrefs.SetInt("unlock500", 0);
            unlock500 = false;
        }
        else if (PlayerPrefs.GetInt("unlock500") == 1) {
            unlock500 = true;
        }

        if (!PlayerPrefs.HasKey("unlock1000")) {
            PlayerPrefs.SetInt("unlock1000", 0);
            unlock1000 = false;
        }
        else if (PlayerPrefs.GetInt("unlock1000") == 1) {
            unlock1000 = true;
        }

        if (!PlayerPrefs.HasKey("unlock5000")) {
            PlayerPrefs.SetInt("unlock5000", 0);
            unlock5000 = false;
        }
        else if (PlayerPrefs.GetInt("unlock5000") == 1) {
            unlock5000 = true;
        }

        if (!PlayerPrefs.HasKey("unlock10000")) {
            PlayerPrefs.SetInt("unlock10000", 0);
            unlock10000 = false;
        }
        else if (PlayerPrefs.GetInt("unlock10000") == 1) {
            unlock10000 = true;
        }

        // Calls the empty local SDKReady handler directly, then resets the per-session counter and
        // flags.
        SDKReady();
		gameNum = 0;
		mustShowVideo = false;
		displayedStartupAd = false;
        // Initial request of ad availability for rewarded video

        if (sdk != null)
        {
            // Asks about availability at the three rewarded locations. Answers arrive later
            // through ReceivedAdAvailableStatus, which marks the matching reward buttons ready.
            // Uses instance, which Awake set to this object.
            instance.CheckIfAdAvailable("double_free_coins");
            instance.CheckIfAdAvailable("free_supercube");
            instance.CheckIfAdAvailable("out_of_coins_video");
        }
    }

    // Update is called once per frame
    void Update () {
		// Forwards every frame to sdk.Update, and is skipped when no SDK was created.
		if (sdk != null) {
			sdk.Update ();
		}
	}

	/// <summary>
	/// Forwards Unity's pause state: true pauses the SDK and false resumes it.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {

		if (sdk == null) {
			return;
		}
		
		if(pauseStatus)	{
			sdk.Pause ();
		} else {
			sdk.Resume ();
		}
	}

	/// <summary>
	/// Closes the SDK on quit and clears displayedStartupAd.
	/// </summary>
	void OnApplicationQuit() {
		if (sdk != null) {
			sdk.Close ();
		}

		displayedStartupAd = false;
	}

    public static void EnableImmersiveMode() {
    }

	public void ShowRewardPanel(int reward, int amount) {
	}

	/// <summary>
	/// Creates the rate popup and subscribes onRatePopUpClose to its result. CloseRatePopUp must
	/// only run after this, since rate is null until then.
	/// </summary>
	public void ShowRatePopUp() {
	
		rate = AndroidRateUsPopUp.Create("Enjoying the game?", rateText, rateUrl);
		rate.ActionComplete += onRatePopUpClose;

	}
	public void CloseRatePopUp() {
		rate.ActionComplete -= onRatePopUpClose;
	}

	/// <summary>
	/// RATED marks the review as done, while REMIND and DECLINED both schedule a reminder on the
	/// end-game panel. The thank-you message is shown after any result, including results not
	/// listed. The three listed results need EndGamePanelScript.instance to exist.
	/// </summary>
	void onRatePopUpClose (AndroidDialogResult result) {
		switch (result) {
			case AndroidDialogResult.RATED:
				EndGamePanelScript.instance.ReviewDone ();
				break;
			case AndroidDialogResult.REMIND:
				EndGamePanelScript.instance.ReviewReminder ();
				break;
			case AndroidDialogResult.DECLINED:
				EndGamePanelScript.instance.ReviewReminder ();
				break;
		}
		AN_PoupsProxy.showMessage ("Towersplit", "Thank you!", default(AndroidDialogTheme));
	}
	
	void DeletePrefs() {
		PlayerPrefsX.SetBool ("TriedAuth", false);
	}

	///
    /// Banner ad call
    ////
    public void ShowBanner (string location) {
		// Places the banner at bottom centre with zero offsets; does nothing when there is no SDK.
		if (sdk != null) {
			sdk.ShowBanner (location, 0, 0, AdAlign.BOTTOM_CENTER);
		}
	}

	public void ShowInterstitial (string location) {
		if (sdk != null) {
			sdk.ShowInterstitial (location);
		}
	}

    // Rewarded Video Call
    public void ShowRewardedVideo(string location)
    {
        // Starts the rewarded ad, then spawns a loading object through CurrencyManager. The reward
        // arrives later through the native AdReward callback, keyed by the same location string.
        if (sdk != null) {
            sdk.ShowIncentivizedAd(location);
            GameObject loading = CurrencyManager.instance.InstantiateLoading();

            // For the gacha spin, the loading object is moved under the second child of
            // GatchaPanel. That panel must therefore be active in the scene, because
            // GameObject.Find skips inactive objects, and it must have at least two children.
            if (location == "new_spin_gacha") {
                loading.transform.SetParent(GameObject.Find("GatchaPanel").transform.GetChild(1).transform);
            }

        }
    }

	public void CheckIfAdAvailable (string location) {
		if (sdk != null) {
			sdk.CheckIncentivizedAdAvailable (location);
		}
	}
	public void HideBanner () {
		if (sdk != null) {
			sdk.HideBanner ();
		}
	}

	/// <summary>
	/// Only queries availability again; the answer comes back later through
	/// ReceivedAdAvailableStatus.
	/// </summary>
	public void RequestRewarded (string location) {
		CheckIfAdAvailable(location);
	}

	/// <summary>
	/// Picks a parent in this order: main menu, then shop, then end-game panel. The last case needs
	/// EndGamePanelScript.instance whenever the other two are null.
	/// </summary>
	public void NoNetworkWarning() {
		GameObject warning = Instantiate (noNetworkPrefab, Vector3.zero, Quaternion.identity);
		if (MainMenuScript.instance != null) {
			warning.transform.SetParent (MainMenuScript.instance.gameObject.transform);
		} else if (ShopScript.instance != null) {
			warning.transform.SetParent (ShopScript.instance.gameObject.transform);
		} else {
			warning.transform.SetParent (EndGamePanelScript.instance.gameObject.transform);

            // Position and rotation are reset only under the end-game panel. The other two parents
            // keep the world position from Instantiate, since SetParent keeps world space by
            // default.
            warning.GetComponent<RectTransform>().localPosition = Vector3.zero;
            warning.GetComponent<RectTransform>().localRotation = Quaternion.Euler(Vector3.zero);
        }
		// Scale is set to 60 on every axis, whichever parent was chosen.
		warning.transform.localScale = new Vector3 (60f,60f,60f);

		// Fades the first child's Image to alpha 0 over 0.75 seconds and back again; a loop count
		// of -1 repeats the tween until it is killed.
		warning.transform.GetChild (0).GetComponent<Image> ().DOFade (0f, 0.75f).SetLoops(-1,LoopType.Yoyo);
	}

    /// <summary>
    /// Runs when the double_free_coins ad becomes available and flags the reward video on
    /// RewardCoins as ready. GameObject.Find returns null for a missing or inactive object, so
    /// RewardCoins must be active at that moment.
    /// </summary>
    public void unlockCoinsBool()
    {
        GameObject.Find("RewardCoins").GetComponent<RewardUnlockScript>().rewardVideoReady = true;

    }

    /// <summary>
    /// Works like unlockCoinsBool for the RewardSupercubes object and is triggered when
    /// free_supercube becomes available.
    /// </summary>
    public void unlockSuperBool()
    {
        GameObject.Find("RewardSupercubes").GetComponent<RewardUnlockScript>().rewardVideoReady = true;
    }

    /// <summary>
    /// Reports the achievement, saves 1 under FirstSplitDone and sets the flag, so later calls do
    /// nothing. The split-count, first-lose and first-win methods below repeat this pattern with
    /// their own keys.
    /// </summary>
    public void UnlockFirstSplit() {
        if (firstSplitDone == false) {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQAg");
            PlayerPrefs.SetInt("FirstSplitDone", 1);
            firstSplitDone = true;
        }
    }

    public void Unlock50Splits() {
        if (unlock50 == false) {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQAw");
            PlayerPrefs.SetInt("unlock50", 1);
            unlock50 = true;
        }
    }

    public void Unlock100Splits() {
        if (unlock100 == false) {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQCQ");
            PlayerPrefs.SetInt("unlock100", 1);
            unlock100 = true;
        }
    }

    public void Unlock150Splits() {
        if (unlock150 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQCw");
            PlayerPrefs.SetInt("unlock150", 1);
            unlock150 = true;
        }
    }

    public void Unlock200Splits() {
        if (unlock200 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQDA");
            PlayerPrefs.SetInt("unlock200", 1);
            unlock200 = true;
        }
    }

    public void Unlock250Splits() {
        if (unlock250 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQDQ");
            PlayerPrefs.SetInt("unlock250", 1);
            unlock250 = true;
        }
    }

    public void Unlock500Splits() {
        if (unlock500 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQDg");
            PlayerPrefs.SetInt("unlock500", 1);
            unlock500 = true;
        }
    }

    public void Unlock1000Splits()
    {
        if (unlock1000 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQDw");
            PlayerPrefs.SetInt("unlock1000", 1);
            unlock1000 = true;
        }
    }

    public void Unlock5000Splits() {
        if (unlock5000 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQEQ");
            PlayerPrefs.SetInt("unlock5000", 1);
            unlock5000 = true;
        }
    }

    public void Unlock10000Splits() {
        if (unlock10000 == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQEg");
            PlayerPrefs.SetInt("unlock10000", 1);
            unlock10000 = true;
        }
    }

    public void UnlockFirstLose()
    {
        if(firstLose == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQBQ");
            PlayerPrefs.SetInt("firstLose", 1);
            firstLose = true;
        }
    }

    public void UnlockFirstWin() {
        if (firstWin == false)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQBA");
            PlayerPrefs.SetInt("firstWin", 1);
            firstWin = true;
        }
    }

    public void Unlock10Lose() {

    }

    /// <summary>
    /// The win-count methods report their achievement on every call, with no saved flag checked
    /// first.
    /// </summary>
    public void Unlock10Wins()
    {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQCg");
    }

    public void Unlock50Wins()
    {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQEA");
    }

    public void Unlock100Wins() {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQEw");
    }

    public void Unlock500Wins()
    {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("CgkIgYug340FEAIQFA");
    }

    /// <summary>
    /// Adds 2 steps to an incremental achievement on each call; with no local guard, every call
    /// counts.
    /// </summary>
    public void UnlockFirstCubePurchase() {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.IncrementAchievementById("CgkIgYug340FEAIQBw", 2);
    }

    public void UnlockFirstBackgroundPurchase() {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.IncrementAchievementById("CgkIgYug340FEAIQCA", 2);
    }

    /// <summary>
    /// Adds 1 step per call, with no local guard.
    /// </summary>
    public void UnlockFirstSuperCubePurchase() {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.IncrementAchievementById("CgkIgYug340FEAIQBg", 1);
    }

    /// <summary>
    /// Opens the achievements screen through UM_GameServiceManager.
    /// </summary>
    public void ShowLeaderboard()
    {
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// Adds 20 coins and shows the same amount as reward text; the native AdReward handler calls
    /// this for out_of_coins_video.
    /// </summary>
    public void Give20Coins() {
        CurrencyManager.instance.AddRemoveCurrency(20);
        CurrencyTextManager.instance.ShowRewardText(20);
    }
}
