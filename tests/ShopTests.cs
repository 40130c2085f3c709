// The gatcha and the shop, driven with the example's commands, and their rules on too few coins.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void GatchaPaysTwoHundredShowsASkinAndOkUnlocksIt()
    {
        Play.Start("MainMenu", coins: 1000);
        Play.Do("click GatchaButton", "wait 1");
        // After one second the gatcha panel has settled at y -5.
        Assert.Equal(-5f, GatchaScript.instance.transform.localPosition.y, 3);
        Play.Do("click GatchaLaunch", "wait 0.5", "click GatchaStop");
        // Launching a spin costs 200, so the balance goes from 1000 to 800.
        Assert.Equal("00800", Play.TextOf("Coins"));
        // The won skin's name is taken from the cube sprite's name with the "_cube" suffix
        // removed.
        string skin = GatchaScript.instance.cubeImage.sprite.name.Replace("_cube", "");
        int bonus = int.Parse(Play.TextOf("BonusCoinsText"));
        Play.Do("click GatchaOk", "wait 0.6");
        // OK makes the won skin active by its index in the skin-name list and saves it after the
        // default wavy skin, with names joined by "|".
        Assert.Equal(System.Array.IndexOf(SceneKit.SkinNames(), skin), PlayerPrefs.GetInt("ActiveCube"));
        Assert.Equal("wavy|" + skin, PlayerPrefs.GetString("UnlockedCubeNames"));
        // OK also pays the bonus shown in the panel on top of the 800 left after the spin.
        Assert.Equal((800 + bonus).ToString("00000"), Play.TextOf("Coins"));
        Assert.False(GatchaScript.instance.gameObject.activeSelf);

        // Exit closes the gatcha panel without a spin, within the same 0.6 s.
        Play.Do("click GatchaButton", "wait 1", "click GatchaExit", "wait 0.6");
        Assert.False(GatchaScript.instance.gameObject.activeSelf);
    }

    [Fact]
    public void SpinAgainRefundsThroughAVideoOnlyWhenOneIsReady()
    {
        Play.Start("MainMenu", coins: 1000);
        // The first Spin Again is refunded through a ready video, so the balance is back to 1000
        // and a new spin is running.
        Play.Do("click GatchaButton", "wait 1", "click GatchaLaunch", "click GatchaStop", "click GatchaSpinAgain", "wait 0.2");
        Assert.Equal("01000", Play.TextOf("Coins"));
        Assert.NotNull(GameObject.Find("GatchaStop"));
        // The second Spin Again finds no video, so the balance ends 200 below the start and the
        // no-network prompt is spawned.
        Play.Do("click GatchaStop", "click GatchaSpinAgain");
        Assert.Equal("00800", Play.TextOf("Coins"));
        Assert.NotNull(GameObject.Find("NoNetwork(Clone)"));

        // The same sequence is run again from the Shop scene, where the gatcha is opened from the
        // cube shop.
        Play.Start("Shop", coins: 1000);
        EndGamePanelScript.instance = null; // as in a run that has had no match yet
        string log = Play.Do("click CubeShop", "wait 1", "click CubeShopGatcha", "wait 1", "click GatchaLaunch", "click GatchaStop", "click GatchaSpinAgain", "wait 0.2");
        // With no end-game panel, Spin Again is disabled after use and the 200 is still refunded.
        Assert.False(GatchaScript.instance.spinAgainButton.interactable);
        Assert.Equal("01000", Play.TextOf("Coins"));
        log += Play.Do("click GatchaStop", "click GatchaSpinAgain");
        Assert.False(GatchaScript.instance.spinAgainButton.interactable);
        Assert.NotNull(GameObject.Find("NoNetwork(Clone)"));
        // None of these paths may log an exception, even though the end-game panel instance is
        // null.
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void GatchaWithTooFewCoinsFlashesTheCounterRed()
    {
        Play.Start("MainMenu");
        // With only 100 coins a launch fails, and 0.28 s later no spin has started and the balance
        // is unchanged.
        Play.Do("click GatchaButton", "wait 1", "click GatchaLaunch", "wait 0.28");
        Assert.Null(GameObject.Find("GatchaStop"));
        Assert.Equal("00100", Play.TextOf("Coins"));
        Color red = GameObject.Find("Coins").GetComponent<Text>().color;
        // The red flash is checked channel by channel against the RGB triple converted to floats,
        // to four decimal places.
        Color expected = ColorConverter.RGBToFloat(223, 98, 117);
        Assert.Equal(expected.r, red.r, 4);
        Assert.Equal(expected.g, red.g, 4);
        Assert.Equal(expected.b, red.b, 4);
        // About 0.68 s after the launch the green channel is back to white's value.
        Play.Do("wait 0.4");
        Assert.Equal(Color.white.g, GameObject.Find("Coins").GetComponent<Text>().color.g);
    }

    [Fact]
    public void ShopOpensEachSectionOnTheActiveSkinAndGoesBack()
    {
        Play.Start("MainMenu");
        Play.Do("click Shop");
        Assert.Equal("Shop", EngineHost.ActiveSceneName);
        // The cube shop panel stays hidden until its section is opened.
        Assert.Null(GameObject.Find("CubeShopPanel"));
        // These saved indices decide which skin each section is centred on when it opens: cube 4
        // shows MARBLE and background 3 shows OCEAN.
        PlayerPrefs.SetInt("ActiveCube", 4);
        PlayerPrefs.SetInt("ActiveBackground", 3);
        Play.Do("click CubeShop", "wait 1");
        Assert.Equal("MARBLE", Play.TextOf("CubeSkinName"));
        // Opening the section only shows the active skin and leaves the saved index unchanged.
        Assert.Equal(4, PlayerPrefs.GetInt("ActiveCube"));
        Play.Do("click CubeShopBack", "click BackgroundShop", "wait 1");
        Assert.Equal("OCEAN", Play.TextOf("BackgroundName"));
        Play.Do("click BackgroundShopBack", "click ShopHome");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void CubeShopBuysSelectsRatesAndPlays()
    {
        Play.Start("Shop", coins: 1100);
        // One step right from the default cube, index 1, shows DOTTED, which is index 2.
        Play.Do("click CubeShop", "wait 1", "click CubeRight", "wait 0.5");
        Assert.Equal("DOTTED", Play.TextOf("CubeSkinName"));
        Play.Do("click BuyCubeWithCoins");
        // Buying costs 1000, leaving 100 of 1100. The skin becomes active and is saved after wavy.
        Assert.Equal("00100", Play.TextOf("Coins"));
        Assert.Equal(2, PlayerPrefs.GetInt("ActiveCube"));
        Assert.Equal("wavy|dotted", PlayerPrefs.GetString("UnlockedCubeNames"));
        Play.Do("click CubeLeft", "wait 0.5", "click SelectCube");
        Assert.Equal(1, PlayerPrefs.GetInt("ActiveCube"));
        // Index 0 is unlocked by rating: the button opens a URL, and about 3 s later ActiveCube is
        // 0.
        string log = Play.Do("click CubeLeft", "wait 0.5", "click RateForCube", "wait 3.1");
        Assert.Contains("OpenURL:", log);
        Assert.Equal(0, PlayerPrefs.GetInt("ActiveCube"));
        Play.Do("click CubeShopGatcha", "wait 1");
        // The cube shop's gatcha button opens the same gatcha panel, which settles at y -5.
        Assert.Equal(-5f, GatchaScript.instance.transform.localPosition.y, 3);
        Play.Do("click PlayWithCube");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
        // After leaving the game and reopening the cube shop, the rated skin LIGHT at index 0 is
        // still active.
        Play.Do("click WagerCancel", "click Shop", "click CubeShop", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("ActiveCube"));
        Assert.Equal("LIGHT", Play.TextOf("CubeSkinName"));

        // Skins won and bought in one visit are all kept, whichever comes first.
        Play.Start("Shop", coins: 2400);
        Play.Do("click CubeShop", "wait 1");
        string first = WinInCubeShop();
        Play.Do("click CubeRight", "wait 0.5");
        // If the first win was DOTTED, one more step right is taken so the bought skin differs
        // from the won one.
        if (first == "dotted") Play.Do("click CubeRight", "wait 0.5");
        string bought = Play.TextOf("CubeSkinName").ToLowerInvariant();
        Play.Do("click BuyCubeWithCoins");
        string second = WinInCubeShop();
        // Distinct allows for the second spin repeating a skin: the saved list holds each unlocked
        // skin once, in the order they were unlocked.
        Assert.Equal(string.Join("|", new[] { "wavy", first, bought, second }.Distinct()), PlayerPrefs.GetString("UnlockedCubeNames"));
    }

    /// <summary>
    /// Runs a full spin from the cube shop, accepts the prize and returns the won skin's lower-case
    /// name.
    /// </summary>
    static string WinInCubeShop()
    {
        Play.Do("click CubeShopGatcha", "wait 1", "click GatchaLaunch", "wait 0.5", "click GatchaStop");
        string skin = GatchaScript.instance.cubeImage.sprite.name.Replace("_cube", "");
        Play.Do("click GatchaOk", "wait 0.6");
        return skin;
    }

    [Fact]
    public void BackgroundShopSelectsBuysAndPlays()
    {
        Play.Start("Shop", coins: 1000);
        Play.Do("click BackgroundShop", "wait 1", "click BackgroundRight", "wait 0.5");
        // One step right from background 0 shows NIGHT, which is index 1.
        Assert.Equal("NIGHT", Play.TextOf("BackgroundName"));
        // The carousel is endless both ways: every skin lies within half the strip (3 of 6 slots) of the centre.
        BackgroundShopScript shop = BackgroundShopScript.instance;
        float centre = GameObject.Find("BackgroundCenter").transform.position.x;
        // The 15-unit bound is three slots of 5 units, with 0.01 added to absorb float rounding.
        Assert.All(shop.allSkinPlaceholders, skin => Assert.InRange(skin.transform.position.x - centre, -15.01f, 15.01f));
        Play.Do("click SelectBackground");
        Assert.Equal(1, PlayerPrefs.GetInt("ActiveBackground"));
        string log = Play.Do("click BackgroundRight", "wait 0.5", "click BuyBackgroundWithCoins");
        Assert.Contains("Achievement incremented", log);
        // A background costs 100, so 1000 falls to 900, and the bought SUNSET at index 2 becomes
        // active.
        Assert.Equal("00900", Play.TextOf("Coins"));
        Assert.Equal(2, PlayerPrefs.GetInt("ActiveBackground"));
        Assert.EndsWith("sunset", PlayerPrefs.GetString("UnlockedBackgroundNames"));
        Image sunset = shop.allSkinPlaceholders[2].GetComponent<Image>();
        // Once bought, the sunset placeholder uses its Image's default material again.
        Assert.Same(sunset.defaultMaterial, sunset.material);
        Play.Do("click PlayWithBackground");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void BuyingWithTooFewCoinsSavesNothing()
    {
        Play.Start("Shop");
        // With the default 100 coins the DOTTED purchase fails: no unlock list is written and cube
        // 1 stays active.
        Play.Do("click CubeShop", "wait 1", "click CubeRight", "wait 0.5", "click BuyCubeWithCoins");
        Assert.False(PlayerPrefs.HasKey("UnlockedCubeNames"));
        Assert.Equal(1, PlayerPrefs.GetInt("ActiveCube"));
        Play.Do("click CubeShopBack", "click BackgroundShop", "wait 1", "click BackgroundLeft", "wait 0.5");
        string unlocked = PlayerPrefs.GetString("UnlockedBackgroundNames");
        // One step left from background 0 wraps around the endless strip to another skin, and
        // buying it also fails.
        Play.Do("click BuyBackgroundWithCoins");
        Assert.Equal(unlocked, PlayerPrefs.GetString("UnlockedBackgroundNames"));
        Assert.Equal(0, PlayerPrefs.GetInt("ActiveBackground"));
        // Neither failed purchase changes the balance of 100.
        Assert.Equal("00100", Play.TextOf("Coins"));
    }
}
