// The start and the main menu and the services they use, driven with the example's commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroSpawnsOnePreloaderAndGoesToTheTutorialFirstThenTheMainMenu()
    {
        // With returning false the PlayedTutorial flag is never set, so this run is a first-run
        // player starting from Intro.
        Play.Start(returning: false);
        Assert.NotNull(Preloader.instance.sdk);
        // Pressing Escape in Intro sends a player who has not played the tutorial to the Tutorial
        // scene, not the main menu.
        Play.Do("key Escape");
        Assert.Equal("Tutorial", EngineHost.ActiveSceneName);

        // The default returning run has PlayedTutorial set, so Start from Intro leads to MainMenu
        // instead.
        Play.Start();
        Play.Do("click Start");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
        // After Intro and MainMenu have both loaded, exactly one object named PreloaderPrefab is
        // in the scene.
        Assert.Single(EngineHost.SceneObjects(), gameObject => gameObject.name == "PreloaderPrefab");
    }

    [Fact]
    public void MainMenuOpensWithAGuestNameTheBalanceAndTheServices()
    {
        Play.Start();
        string log = Play.Do("click Start");
        string guest = PlayerPrefs.GetString("PlayerName");
        // A new player gets a generated name of Guest plus exactly five digits, and it is saved
        // under PlayerName.
        Assert.Matches("^Guest[0-9]{5}$", guest);
        Assert.Equal(guest, MainMenuScript.instance.nameField.text);
        // With no saved balance the counter shows 100, zero-padded to five digits as 00100.
        Assert.Equal("00100", Play.TextOf("Coins"));
        Assert.Equal("0", Play.TextOf("Supercubes"));
        // A first start stores SoundState as 3, and the sound tests treat 3 as sound on.
        Assert.Equal(3, PlayerPrefs.GetInt("SoundState"));
        Assert.Contains("Player Connected", log);
        Assert.Contains("Notification permissions requested", log);
        // With the default 100 coins the gatcha glow is absent; with 200 at the end of this test
        // it appears, matching the 200-coin spin in the shop tests.
        Assert.Null(GameObject.Find("GatchaGlow"));
        bool spark = MainMenuScript.instance.sparkGo.activeSelf;
        // Waiting just over a second must flip the spark object's active state at least once.
        Play.Do("wait 1.05");
        Assert.NotEqual(spark, MainMenuScript.instance.sparkGo.activeSelf);
        Play.Do("click Shop", "click ShopHome");
        // A round trip through the shop keeps the guest name instead of generating a new one.
        Assert.Equal(guest, PlayerPrefs.GetString("PlayerName"));

        Play.Start("MainMenu", coins: 200);
        Play.Do("wait 0.3");
        Assert.NotNull(GameObject.Find("GatchaGlow"));
    }

    [Fact]
    public void PlaySavesTheNameAndOpensTheGame()
    {
        Play.Start("MainMenu");
        // The name typed into the field is saved only when Play is pressed.
        Play.Do("type NameField Alice", "click Play");
        Assert.Equal("Alice", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void MenuButtonsReachTheirServices()
    {
        Play.Start("MainMenu");
        // Leaderboard prints the achievement list, CogWheel opens the settings in 0.2 s so
        // StudioPage can be clicked, and Sound sets SoundState to 0.
        string log = Play.Do("click Leaderboard", "click CogWheel", "wait 0.2", "click StudioPage", "click Sound");
        Assert.Contains("Achievements:", log);
        Assert.Contains("OpenURL: https://www.facebook.com/ExampleStudioPage/", log);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundState"));
        // SoundOn leaves SoundState at 0.
        Play.Do("click SoundOn");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundState"));
        // SoundOff sets SoundState back to 3, and the second CogWheel click hides the settings,
        // which removes StudioPage.
        Play.Do("click SoundOff", "click CogWheel", "wait 0.2");
        Assert.Equal(3, PlayerPrefs.GetInt("SoundState"));
        Assert.Null(GameObject.Find("StudioPage"));

        Play.Do("click GiveMoney", "click GiveReward", "click MoreGames");
        // These clicks raise the balance from 100 to 1120.
        Assert.Equal("01120", Play.TextOf("Coins"));
        Assert.Equal("more_games", GameObject.Find("MoreGames").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
        Play.Do("click ResetPlayerPrefs");
        // ResetPlayerPrefs deletes the saved Coins key.
        Assert.False(PlayerPrefs.HasKey("Coins"));
        Play.Do("click Tutorial");
        Assert.Equal("Tutorial", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void OutOfCoinsPanelDropsInAndItsVideoGivesTwentyCoins()
    {
        Play.Start("MainMenu", coins: 5);
        // With 5 coins, Play opens the out-of-coins panel, which slides to y 0 within half a
        // second.
        Play.Do("click Play", "wait 0.5");
        Transform panel = OutOfCoinsPanelScript.instance.transform;
        Assert.Equal(0f, panel.localPosition.y, 3);
        Play.Do("click WatchVideo", "wait 0.5");
        // The video adds 20 coins: 5 + 20 = 25, shown as 00025 with +20 in the reward text.
        Assert.Equal("00025", Play.TextOf("Coins"));
        Assert.Equal("+20", Play.TextOf("RewardText"));
        // After the reward the panel moves back up to y 650.
        Assert.Equal(650f, panel.localPosition.y, 3);
        Play.Do("click OutOfCoinsHome");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // detect, so this checks that the panel was destroyed when the scene changed.
        Assert.True(panel == null);
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void RewardPanelsGiveDoubledFreeCoinsAndASupercube()
    {
        Play.Start("MainMenu");
        Play.Do("click WatchCoinsVideo", "click WatchSupercubeVideo");
        // Starting from 100, the two reward videos add 50 coins in total and one supercube.
        Assert.Equal("00150", Play.TextOf("Coins"));
        Assert.Equal("1", Play.TextOf("Supercubes"));
    }

    [Fact]
    public void SoundEffectsPlayUnlessMutedAndMusicCrossfades()
    {
        Play.Start("MainMenu");
        AudioSource effects = AudioManager.instance.effectsSource;
        Play.Do("click Leaderboard");
        // A menu click plays the ui_forward clip on the effects source.
        Assert.Equal("ui_forward", effects.clip.name);
        Assert.True(effects.isPlaying);
        // SoundOn mutes the effects, so the Leaderboard click after the manual Stop leaves the
        // source silent.
        Play.Do("click SoundOn");
        effects.Stop();
        Play.Do("click Leaderboard");
        Assert.False(effects.isPlaying);

        Play.Do("click SoundOff");
        AudioClip track = SceneKit.BlankClip("game_music");
        // The track fades in to volume 0.8. The wait of 1.1 s is just past the 1 passed as the
        // last argument.
        CrossFader.Crossfade(track, 0.8f, 1f);
        Play.Do("wait 1.1");
        // After the fade only one AudioSource remains on the fader, holding the new track.
        AudioSource music = Assert.Single(CrossFader.Instance.GetComponents<AudioSource>());
        Assert.Same(track, music.clip);
        Assert.Equal(0.8f, music.volume, 3);

        // A mute is kept by the next starts of the main menu.
        Play.Do("click SoundOn", "click Shop", "click ShopHome", "click Shop", "click ShopHome");
        // The effects source is stopped first, so isPlaying can only become true again if the
        // click plays a sound.
        effects.Stop();
        Play.Do("click Leaderboard");
        Assert.False(effects.isPlaying);
    }

    [Fact]
    public void TheFirstOfTwoSceneRequestsWins()
    {
        // This player has not played the tutorial, so both the tutorial and the game can be asked
        // for when Play is clicked.
        Play.Start("MainMenu", returning: false);
        Play.Do("click Play");
        // The tutorial, the first request, is the scene that ends up loaded.
        Assert.Equal("Tutorial", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void AchievementsAreCountedAndShown()
    {
        Play.Start("MainMenu", coins: 1000);
        string log = Play.Do("click GatchaButton", "wait 1", "click GatchaLaunch", "click GatchaStop", "click Leaderboard");
        // A completed spin increments this achievement id by 2, and the increment is printed to
        // the log.
        Assert.Contains("Achievement incremented: CgkIgYug340FEAIQBw +2", log);
        // Only the text after "Achievements:", printed by the Leaderboard click, is searched, so
        // the id must appear in the shown list.
        Assert.Contains("CgkIgYug340FEAIQBw", log.Substring(log.IndexOf("Achievements:")));
    }

    [Fact]
    public void AdAvailabilityTurnsTheVideoButtonsOn()
    {
        Play.Start("MainMenu");
        // Both reward panels and the out-of-coins panel must see a rewarded video as ready as soon
        // as the main menu opens.
        Assert.True(GameObject.Find("RewardCoins").GetComponent<RewardUnlockScript>().rewardVideoReady);
        Assert.True(GameObject.Find("RewardSupercubes").GetComponent<RewardUnlockScript>().rewardVideoReady);
        Assert.True(OutOfCoinsPanelScript.instance.rewardedVideoAvailable);
    }
}
