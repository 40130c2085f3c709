// The small components where the menus hold them, SkinManager and the helpers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives a scene with Play commands or EngineHost mouse steps and then reads the objects
/// back by name, so the names given to GameObject.Find and Play.TextOf must match the scene's
/// objects.
/// </summary>
public class ComponentTests
{
    [Fact]
    public void CloudsDriftAtTheirSpeedsAndWrap()
    {
        Play.Start("MainMenu");
        Transform clouds = GameObject.Find("Clouds").transform;
        float[] before = Enumerable.Range(0, 6).Select(i => clouds.GetChild(i).localPosition.x).ToArray();
        // Sign of travel for each cloud, indexed like the children: clouds 0, 2 and 3 go left and
        // 1, 4 and 5 go right, so after one second each x has changed by its sign times its speed
        // from CloudAnimation.
        int[] directions = { -1, 1, -1, -1, 1, 1 };
        Play.Do("wait 1");
        List<float> speeds = CloudAnimation.instance.speeds;
        // Cloud 4 is left out of this check because it is expected to wrap within the next 1.5
        // seconds.
        foreach (int i in new[] { 0, 1, 2, 3, 5 })
            Assert.Equal(before[i] + directions[i] * speeds[i], clouds.GetChild(i).localPosition.x, 1);
        Play.Do("wait 1.5");
        // Cloud 4 travels right yet ends below zero after 2.5 seconds in all, which only holds if
        // it has wrapped back to the left.
        Assert.True(clouds.GetChild(4).localPosition.x < 0f);
    }

    [Fact]
    public void ObjectsSpinAndEffectsGoAway()
    {
        Play.Start("MainMenu", coins: 1000);
        // Buying a gatcha with enough coins leaves a flying coin and a particle effect in the
        // scene.
        Play.Do("click GatchaButton", "wait 1", "click GatchaLaunch", "click GatchaStop");
        Transform coin = GameObject.Find("FlyCoin(Clone)").transform;
        float turn = coin.localEulerAngles.y;
        Assert.NotNull(GameObject.Find("GatchaParticles(Clone)"));
        Play.Do("wait 1");
        Assert.Null(GameObject.Find("GatchaParticles(Clone)"));
        Assert.NotEqual(turn, coin.localEulerAngles.y);

        Play.Start("Shop");
        Play.Do("click CubeShop", "wait 1");
        Transform cube = CubeShopScript.instance.allSkinPlaceholders[1].transform.GetChild(0);
        float angle = cube.localEulerAngles.y;
        Play.Do("wait 0.5");
        // 22.5 degrees in half a second is 45 degrees per second; adding 360 before the modulo
        // keeps the difference positive when the angle passes from 359 back to 0.
        Assert.Equal(22.5f, (cube.localEulerAngles.y - angle + 360f) % 360f, 1);
    }

    [Fact]
    public void CoinsFlyToTheCounterAndVanish()
    {
        Play.Start("MainMenu", coins: 1000);
        Play.Do("click GatchaButton", "wait 1", "click GatchaLaunch", "click GatchaStop");
        Vector3 target = FlyCoinsScript.instance.target.transform.position;
        Transform coin = GameObject.Find("FlyCoin(Clone)").transform;
        // The flight starts at the x of the gatcha OK button.
        Assert.Equal(GatchaScript.instance.okButton.transform.position.x, FlyCoinsScript.instance.origin.transform.position.x, 3);
        // By 1.9 seconds the coin has reached the counter's x, and by 2.5 seconds it has been
        // destroyed.
        Play.Do("wait 1.9");
        Assert.Equal(target.x, coin.position.x, 1);
        Play.Do("wait 0.6");
        Assert.Null(GameObject.Find("FlyCoin(Clone)"));
    }

    [Fact]
    public void TheGameTimerShowsMinutesAndSeconds()
    {
        Play.Start("MainMenu");
        Play.Do("click Play", "wait 2");
        // Two seconds read as 0:02: minutes unpadded, seconds in two digits.
        Assert.Equal("0:02", Play.TextOf("GameTimer"));
    }

    [Fact]
    public void TheNameFieldFixesItsCaretOnTheFirstSelection()
    {
        Play.Start("MainMenu");
        RectTransform caret = (RectTransform)GameObject.Find("Caret").transform;
        Play.Do("type NameField Bob");
        // The first typing sets the caret pivot to (0, 0.5); after the test moves it to (1, 1), a
        // second typing leaves it there, so the change happens only once.
        Assert.Equal(new Vector2(0f, 0.5f), caret.pivot);
        caret.pivot = new Vector2(1f, 1f);
        Play.Do("type NameField Eve");
        Assert.Equal(new Vector2(1f, 1f), caret.pivot);
    }

    [Fact]
    public void CubeCountSliderShowsAndSavesItsValue()
    {
        Play.Start("MainMenu");
        Assert.Equal("10", Play.TextOf("NumCubesLabel"));
        Play.Do("type NumCubes 15");
        Assert.Equal("15", Play.TextOf("NumCubesLabel"));
        Play.Do("click NumCubesPlay");
        // The value is saved under numCubes by the play button, which also loads GameScene.
        Assert.Equal(15, PlayerPrefs.GetInt("numCubes"));
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void IntroPrintsTheNamesFile()
    {
        // Play.Start with no scene returns the intro's log, which must hold the whole Usernames
        // text.
        string log = Play.Start();
        Assert.Contains(Resources.LoadAll<TextAsset>("Usernames")[0].text, log);
    }

    [Fact]
    public void SkinManagerNamesSkinsByPriceAndAnimatesWithoutRepeats()
    {
        Play.Start("Shop");
        SkinManager skins = SkinManager.instance;
        skins.GetAllSkins();
        // Six skins are named by price, the first two free.
        Assert.Equal(new[] { "0", "0", "100", "200", "300", "500" }, skins.allSkinNames);
        Material last = null;
        // Thirty draws check that Animate never returns material 0 and never the same material
        // twice running.
        for (int i = 0; i < 30; i++)
        {
            Material material = skins.Animate();
            Assert.NotSame(skins.allSkinMaterials[0], material);
            Assert.NotSame(last, material);
            last = material;
        }
        Image preview = new GameObject("Preview").AddComponent<Image>();
        skins.Randomizer(preview);
        Assert.Contains(preview.material, skins.allSkinLockedMaterials);
    }

    [Fact]
    public void TheMouseIsATouchAndSwipesPrint()
    {
        Play.Start("MainMenu");
        EngineHost.SetMouse(new Vector3(100f, 200f, 0f), true);
        EngineHost.Step();
        // A held mouse counts as one touch: Began on the first step, Moved with delta (130 − 100,
        // 260 − 200) = (30, 60) on the next, Ended on the step after release and no touch on the
        // step after that.
        Touch touch = Assert.Single(InputHelper.GetTouches());
        Assert.Equal(TouchPhase.Began, touch.phase);
        EngineHost.SetMouse(new Vector3(130f, 260f, 0f), true);
        EngineHost.Step();
        touch = Assert.Single(InputHelper.GetTouches());
        Assert.Equal(TouchPhase.Moved, touch.phase);
        Assert.Equal(new Vector2(30f, 60f), touch.deltaPosition);
        EngineHost.SetMouse(new Vector3(130f, 260f, 0f), false);
        EngineHost.Step();
        Assert.Equal(TouchPhase.Ended, Assert.Single(InputHelper.GetTouches()).phase);
        EngineHost.Step();
        Assert.Empty(InputHelper.GetTouches());

        SwipeAction swipe = new SwipeAction { direction = SwipeDirection.Up, startPosition = new Vector2(1f, 2f), endPosition = new Vector2(1f, 5f), rawDirection = new Vector2(0f, 3f), duration = 0.456f };
        // Vectors print with one decimal and the duration with two, so 0.456 becomes 0.46s.
        Assert.Equal("[SwipeAction: Up, From (1.0, 2.0), To (1.0, 5.0), Delta (0.0, 3.0), Time 0.46s]", swipe.ToString());
    }
}
