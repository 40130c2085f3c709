// The tutorial, driven with the example's commands from a first run's Intro.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Returns the colour index of each cube and skips the one tagged TopCube.
    /// </summary>
    static int[] Colours(System.Collections.Generic.IEnumerable<GameObject> cubes)
    {
        return cubes.Where(cube => cube.tag != "TopCube").Select(cube => cube.GetComponent<CubeScript>().matInd).ToArray();
    }

    /// <summary>
    /// Reads the colour of the cube held as the first child of each inventory slot.
    /// </summary>
    static int[] Slots(Transform[] slots) { return Colours(slots.Select(slot => slot.GetChild(0).gameObject)); }

    [Fact]
    public void FirstRunTutorialGoesThroughItsStepsToDoneAndIntoAMatch()
    {
        Play.Start(returning: false);
        Play.Do("click Start", "wait 0.1");
        Assert.Equal("Tutorial", EngineHost.ActiveSceneName);
        Assert.NotNull(GameObject.Find("PromptPanel"));
        // The policy, terms and EULA buttons each open a URL, and Accept closes the prompt.
        string log = Play.Do("click PrivacyPolicy", "click TermsOfService", "click Eula", "click Accept");
        Assert.Contains("OpenURL: https://www.publisher.example/en/pp/", log);
        Assert.Contains("OpenURL: https://www.publisher.example/en/eula/", log);
        Assert.Null(GameObject.Find("PromptPanel"));
        Play.Do("wait 2.5");
        // About 2.5 s later the versus panel is in place, showing You against Tutorial.
        Assert.Equal(0f, GameObject.Find("TutorialVsPanel").transform.localPosition.y);
        Assert.Equal("You", Play.TextOf("VsPlayerName"));
        Assert.Equal("Tutorial", Play.TextOf("VsOpponentName"));
        Play.Do("wait 3");
        Assert.Equal(0f, GameObject.Find("IntroImage").transform.localPosition.y);

        Play.Do("click IntroImage", "click OnePointImage", "wait 1");
        // The stack's colours from bottom to top, with the player holding colours 0 and 4 and the
        // opponent holding two 0s.
        Assert.Equal(new[] { 1, 3, 1, 3, 0, 2, 4, 3, 0 }, Colours(CubeManager.instance.gameCubesList));
        Assert.Equal(new[] { 0, 4 }, Slots(PlayerController.instance.inventoryParents));
        Assert.Equal(new[] { 0, 0 }, Slots(OpponentController.instance.inventoryParents));
        // The drag's four numbers are world coordinates, from below the board up to the stack.
        Play.Do("drag -3 -3.6 -1.5 2.5", "wait 7");
        // The two colour-1 cubes have left the stack, each side has 1 point, and the three-point
        // step is showing.
        Assert.Equal(new[] { 3, 3, 0, 2, 4, 3, 0 }, Colours(CubeManager.instance.gameCubesList));
        Assert.Equal(new[] { 1, 1 }, ScoreManager.instance.scores);
        Assert.Equal(0f, GameObject.Find("ThreePointImage").transform.localPosition.y);

        Play.Do("click ThreePointImage", "wait 1", "drag -1.5 -3.6 -1.5 2.5", "wait 6");
        // The second drag brings the player to 5 points, which ends the tutorial and saves
        // PlayedTutorial.
        Assert.Equal(5, ScoreManager.instance.scores[0]);
        Assert.Equal(0f, GameObject.Find("DoneImage").transform.localPosition.y);
        Assert.True(PlayerPrefsX.GetBool("PlayedTutorial", false));
        Play.Do("click PlayGame");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);

        // Opening Tutorial directly from a returning run also offers GoHome back to the main menu.
        Play.Start("Tutorial");
        Play.Do("click GoHome");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
    }
}
