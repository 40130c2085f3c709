/*
 * Drives the main menu. Start loads or creates the saved player name, sound and first-launch
 * settings, passes the reward panels to CurrencyManager, schedules the gacha button refresh and
 * the banner, and starts ad-availability checks. Button handlers save the typed name before
 * leaving for the game, tutorial or shop; others toggle sound and a settings drawer. The
 * singletons it calls, such as Preloader, AudioManager, CurrencyManager and SceneLoader, are used
 * without null checks, so they must exist before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuScript : MonoBehaviour
{
    public GameObject[] soundButtons;

    public InputField nameField;
    public GameObject wagerPanel, sparkGo;
    public GameObject gatchaPanel, rewardCoinsPanel, rewardSuperPanel, coinsWarning, superWarning;

    public Button gatchaAccessButton, FacebookButton, SoundButton;

    public static MainMenuScript instance;

    float timeSinceLastTick;
    bool firstTime;
    /// <summary>
    /// Flips as soon as a drawer slide starts, not when it ends.
    /// </summary>
    bool drawerClosed;
    /// <summary>
    /// Mirrors the SoundState pref; only Start and ToggleSound change it.
    /// </summary>
    bool soundState;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

        // Connects game services at most once while Preloader's flag stays set. The flag is set
        // before connecting, whether or not the connection succeeds.
        if (!Preloader.instance.couldConnect)
        {
            Debug.Log("tried co");
            Preloader.instance.couldConnect = true;
            GameServicesManager.instance.Connect();
        }

        CurrencyTextManager.instance.UpdateText();

        if (!PlayerPrefs.HasKey("PlayerName"))
        {
            // Range(1, 10000) gives 1 to 9999, and "00000" pads to five digits: 42 becomes
            // Guest00042.
            PlayerPrefs.SetString("PlayerName", "Guest" + Random.Range(1, 10000).ToString("00000"));
        }

        
        // A missing key is saved as 1 with sound on, a stored 0 mutes, and any other stored value
        // counts as on.
        if (!PlayerPrefs.HasKey("SoundState"))
        {
            PlayerPrefs.SetInt("SoundState", 1);
            soundState = true;
            AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.soundAndMusic);

        }
        else if (PlayerPrefs.GetInt("SoundState") == 0)
        {
            soundState = false;
            AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.muted);
        }
        else
        {
            soundState = true;
            AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.soundAndMusic);
        }

        // Only the presence of this key matters here; the stored 0 is never read.
        if (!PlayerPrefs.HasKey("FirstTime"))
        {
            PlayerPrefs.SetInt("FirstTime", 0);
            firstTime = true;
        }
        else
        {
            firstTime = false;
        }


        // The interstitial is skipped on the very first launch and otherwise shown at most once
        // while displayedStartupAd stays set.
        if (!Preloader.instance.displayedStartupAd && !firstTime)
        {
            Preloader.instance.ShowInterstitial("launch_game_interstitial");
            Preloader.instance.displayedStartupAd = true;
        }

        nameField.text = PlayerPrefs.GetString("PlayerName");
        if(rewardCoinsPanel != null)
            CurrencyManager.instance.rewardCoinsPanel = rewardCoinsPanel;
        if(rewardSuperPanel != null)
            CurrencyManager.instance.rewardSuperPanel = rewardSuperPanel;

        drawerClosed = true;
        // Invoke finds methods by name, so renaming ReadyGatcha or LocalShowBanner stops these
        // calls without a compile error. The banner is hidden now and shown again after 1 s.
        Invoke("ReadyGatcha", 0.25f);

        Preloader.instance.HideBanner();
        Invoke("LocalShowBanner", 1f);

        Preloader.instance.CheckIfAdAvailable("double_free_coins");
        Preloader.instance.CheckIfAdAvailable("free_supercube");
        Preloader.instance.CheckIfAdAvailable("out_of_coins_video");
        Preloader.instance.CheckIfAdAvailable("new_spin_gacha");

        AskForNotificationPermission();

    }

    void LocalShowBanner()
    {
        Preloader.instance.ShowBanner("main_menu_banner");
    }

    // Update is called once per frame
    void Update()
    {

        // Toggles once a second, so the spark shows for one second and hides for the next.
        if (Time.time - timeSinceLastTick > 1f)
        {
            timeSinceLastTick = Time.time;

            if (!sparkGo.activeSelf)
            {
                sparkGo.SetActive(true);
            }
            else
            {
                sparkGo.SetActive(false);
            }
        }

        // Quit game
        if (Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            // Only on Android, and only on key release.
            Application.Quit();
        }
    }

    void AuthenticateUser()
    {
        // The callback may run later. It sets Preloader's loginSuccessful only on success; a
        // failure is only logged.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Preloader.instance.loginSuccessful = true;
                Debug.Log("sucess");
            }
            else
            {
                Debug.Log("unsuccesful");
            }
        });
    }

    public void Play()
    {
        AudioManager.instance.PlayUIBackForward(1);

        if (PlayerPrefsX.GetBool("PlayedTutorial", false))
        {
            // Needs at least 10 coins. With 9 or fewer, the out-of-coins panel moves down and the
            // name is not saved.
            if (CurrencyManager.instance.GetNumCoins() > 9)
            {
                PlayerPrefs.SetString("PlayerName", nameField.text);
                SceneLoader.instance.GoToGame();
            }
            else
            {
                OutOfCoinsPanelScript.instance.MoveDown();
            }
        }
        else
        {
            // Players who have not done the tutorial skip the coin check.
            PlayerPrefs.SetString("PlayerName", nameField.text);
            SceneLoader.instance.GoToTutorial();
            PlayerPrefs.SetString("PlayerName", nameField.text);
            SceneLoader.instance.GoToGame();
        }


    }

    public void TriggerFTUE()
    {
        PlayerPrefs.SetString("PlayerName", nameField.text);
        SceneLoader.instance.GoToTutorial();
        PlayerPrefs.SetString("PlayerName", nameField.text);
        SceneLoader.instance.GoToGame();
    }

    public void OpenTutorial()
    {
        PlayerPrefs.SetString("PlayerName", nameField.text);
        AudioManager.instance.PlayUIBackForward(1);
        SceneLoader.instance.GoToTutorial();
    }

    public void OpenShop()
    {
        PlayerPrefs.SetString("PlayerName", nameField.text);
        AudioManager.instance.PlayUIBackForward(1);
        SceneLoader.instance.GoToShop();
    }

    public void Leaderboards()
    {
        AudioManager.instance.PlayUIBackForward(1);
        Preloader.instance.ShowLeaderboard();
    }

    /// <summary>
    /// Sets sound and music on and shows the second button. Neither this nor PressSoundOn writes
    /// soundState or the SoundState pref, so ToggleSound and the next Start do not see the change.
    /// </summary>
    public void PressSoundOff()
    {
        AudioManager.instance.PlayUIBackForward(1);

        AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.soundAndMusic);

        soundButtons[0].SetActive(false);
        soundButtons[1].SetActive(true);

    }

    public void PressSoundOn()
    {
        AudioManager.instance.PlayUIBackForward(0);

        AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.muted);

        soundButtons[0].SetActive(true);
        soundButtons[1].SetActive(false);
    }

    public void ResetPlayerPrefs()
    {
        // Deletes every PlayerPrefs key, so the next Start treats the player as new: a new guest
        // name, first launch and sound on.
        PlayerPrefs.DeleteAll();
    }

    public void GiveMoney()
    {
        CurrencyManager.instance.AddRemoveCurrency(20);
        CurrencyManager.instance.AddRemoveSuper(0);
    }

    public void GoToCyveTra()
    {
        AudioManager.instance.PlayUIBackForward(1);
        Application.OpenURL("https://www.facebook.com/ExampleStudioPage/");
    }

    public void OpenGatcha()
    {
        AudioManager.instance.PlayUIBackForward(1);
        gatchaPanel.SetActive(true);
        // Slides to y = -5 with a bounce over 1 s; GatchaScript's exit and OK slide it back to 600
        // and deactivate it.
        gatchaPanel.GetComponent<RectTransform>().DOAnchorPosY(-5, 1f, false).SetEase(Ease.OutBounce);
    }

    void ReadyGatcha()
    {
        if (gatchaPanel != null)
        {
            gatchaPanel.GetComponent<GatchaScript>().ReadyGatcha();
        }
    }

    public void GiveReward(int amount)
    {
        CurrencyManager.instance.AddRemoveCurrency(amount);
    }

    void AskForNotificationPermission() {
        SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.RequestNotificationPermissions();
    }

    /// <summary>
    /// State 0 opens the drawer, 1 closes it, and other values do nothing. Opening activates the
    /// buttons before sliding and makes each one interactable when its slide ends. Closing disables
    /// interaction first and deactivates each button after its slide.
    /// </summary>
    void OpenDrawer(int state)
    {
        switch (state)
        {
            case 0:
                FacebookButton.gameObject.SetActive(true);
                SoundButton.gameObject.SetActive(true);

                FacebookButton.GetComponent<RectTransform>().DOAnchorPosY(120f, 0.15f, false).OnComplete(() =>
                {
                    FacebookButton.interactable = true;
                });
                SoundButton.GetComponent<RectTransform>().DOAnchorPosY(58f, 0.15f, false).OnComplete(() =>
                {
                    SoundButton.interactable = true;
                });

                drawerClosed = false;
                break;
            case 1:
                FacebookButton.interactable = false;
                SoundButton.interactable = false;

                FacebookButton.GetComponent<RectTransform>().DOAnchorPosY(-0.8f, 0.15f, false).OnComplete(() =>
                {
                    FacebookButton.gameObject.SetActive(false);
                });
                SoundButton.GetComponent<RectTransform>().DOAnchorPosY(-0.8f, 0.15f, false).OnComplete(() =>
                {
                    SoundButton.gameObject.SetActive(false);
                });

                drawerClosed = true;
                break;
        }
    }

    public void ClickCogWheel()
    {
        // Chooses open or close from drawerClosed, which flips at once, so a second click during a
        // slide reverses it.
        if (drawerClosed)
            OpenDrawer(0);
        else
            OpenDrawer(1);
    }

    /// <summary>
    /// Unlike the PressSound handlers, this saves the choice, so the next Start restores it.
    /// </summary>
    public void ToggleSound()
    {
        if (soundState)
        {
            AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.muted);
            PlayerPrefs.SetInt("SoundState", 0);
            soundState = false;
        }
        else
        {
            AudioManager.instance.SetSoundState((int)AudioManager.SoundStates.soundAndMusic);
            PlayerPrefs.SetInt("SoundState", 1);
            soundState = true;
        }
    }
}
