// The match and the rules it rests on, driven with the example's commands in the example's GameScene.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests build a known position with Arrange, drop the player's slot-1 cube with Drop, then
/// wait long enough for lifts, splits and turn changes before reading the tower with Tower.
/// </summary>
public class MatchTests
{
    // A match at the player's first turn with the tower's colours (bottom first, under the top cube) and the
    // colours of the player's cubes (slot 0 at x -3, slot 1 at x -1.5) and, if given, of the opponent's.
    static void Arrange(int[] tower, int[] player, int[] opponent = null, int coins = -1)
    {
        // The coins argument is passed on as given; with the default -1, later tests see 90 coins
        // once the ten-coin stake is taken, e.g. 82 after an 8-coin purchase.
        Play.Start("GameScene", coins: coins);
        Play.Do("click WagerOk");
        // Set after the wager and before the intro's wait ends, so the tower is built with
        // tower.Length cubes plus the top cube, e.g. 8 cubes give a list of 9.
        CubeManager.instance.numCubes = tower.Length;
        Play.Do("wait 4.8");
        // On turn 1 the opponent has drawn the first move: its coroutines are stopped before it
        // can act and the turn is passed, so every arranged match reaches the player's turn 0.
        if (GameManager.instance.turn == 1)
        {
            OpponentController.instance.StopAllCoroutines();
            GameManager.instance.NextTurn();
        }
        Play.Do("wait 2");
        // Recolouring comes after the two-second wait, once the tower and slots exist; the top
        // cube sits last in the list, so indices below tower.Length skip it.
        for (int i = 0; i < tower.Length; i++) Cube(CubeManager.instance.gameCubesList[i]).matInd = tower[i];
        for (int i = 0; i < 2; i++) Cube(PlayerController.instance.inventoryParents[i].GetChild(0).gameObject).matInd = player[i];
        for (int i = 0; opponent != null && i < 2; i++) Cube(OpponentController.instance.inventoryParents[i].GetChild(0).gameObject).matInd = opponent[i];
    }

    static CubeScript Cube(GameObject cube) { return cube.GetComponent<CubeScript>(); }

    // The tower's colours, bottom first, without the top cube.
    static int[] Tower()
    {
        // Filtering on the tag rather than on position works at any height, and an emptied tower
        // yields an empty array.
        return CubeManager.instance.gameCubesList.Where(cube => cube.tag != "TopCube").Select(cube => Cube(cube).matInd).ToArray();
    }

    // Drags the player's cube in slot 1 to the middle of the tower's slot at that height and lets it go.
    static string Drop(int height)
    {
        // The invariant culture keeps the decimal point a dot. Cube centres sit at 0.5, 1.5, 2.5
        // and so on, so Drop(1) releases at 1.5 and the carried cube goes in at index 1, under the
        // cube that was there.
        return Play.Do(string.Format(CultureInfo.InvariantCulture, "drag -1.5 -3.6 -1.5 {0}", height + 0.5f));
    }

    static GameObject SlotCube(int slot) { return PlayerController.instance.inventoryParents[slot].GetChild(0).gameObject; }

    [Fact]
    public void WagerStakesTenStepsAndOkStartsTheVersusIntro()
    {
        Play.Start("GameScene");
        // A fresh GameScene shows the minimum stake of 10, and the counter, padded to five digits,
        // already stands 10 below the balance of 100.
        Assert.Equal("10", Play.TextOf("WagerValue"));
        Assert.Equal("00090", Play.TextOf("Coins"));
        // Randomize before the wager is confirmed spends nothing.
        Play.Do("click Randomize");
        Assert.Equal(90, PlayerPrefs.GetInt("Coins"));
        // The stake goes 10 → 20 → 30 → 20; OK saves it and takes it from 100, leaving 80.
        Play.Do("click WagerUp", "click WagerUp", "click WagerDown", "click WagerOk");
        Assert.Equal(20, PlayerPrefs.GetInt("Wager"));
        Assert.Equal(80, PlayerPrefs.GetInt("Coins"));
        Play.Do("wait 2.2");
        Assert.Equal(0f, GameObject.Find("VsPanel").transform.localPosition.y);

        // Nine coins are below the minimum stake: the out-of-coins panel slides in, and neither it
        // nor Escape changes the balance.
        Play.Start("GameScene", coins: 9);
        Play.Do("wait 0.6");
        Assert.Equal(0f, GameObject.Find("OutOfCoinsPanel").transform.localPosition.y);
        Assert.Equal(9, PlayerPrefs.GetInt("Coins"));
        Play.Do("key Escape");
        Assert.Equal(9, PlayerPrefs.GetInt("Coins"));

        Play.Start("GameScene", coins: 10);
        // Cancelling returns the stake, so the balance is back at 10.
        Play.Do("click WagerCancel");
        Assert.Equal(10, PlayerPrefs.GetInt("Coins"));

        Play.Start("GameScene");
        // Leaving by cancel or by Escape goes to the main menu with the full 100 back, even after
        // the stake was raised.
        Play.Do("click WagerUp", "click WagerCancel");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Play.Start("GameScene");
        Play.Do("key Escape");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
    }

    /// <summary>
    /// Each row lists the stake shown before each WagerUp click: the steps run 10, 20, 30, 50 but
    /// stop at the highest the balance covers, and the last click changes nothing. With 45 coins
    /// the stake shows 10, 20, 30 and again 30, leaving 15.
    /// </summary>
    [Theory]
    [InlineData(100, new[] { "10", "20", "30", "50", "50" }, 50, "50")]
    [InlineData(45, new[] { "10", "20", "30", "30" }, 15, "30")]
    [InlineData(25, new[] { "10", "20", "20" }, 5, "20")]
    [InlineData(15, new[] { "10", "10" }, 5, "10")]
    public void WagerStepsAsTheBalanceAllowsAndMaxStakesTheMost(int coins, string[] steps, int left, string max)
    {
        Play.Start("GameScene", coins: coins);
        foreach (string step in steps)
        {
            Assert.Equal(step, Play.TextOf("WagerValue"));
            Play.Do("click WagerUp");
        }
        // At the top the up button is disabled and the balance holds the rest, e.g. 100 − 50 = 50.
        Assert.False(WagerSystem.instance.upButton.interactable);
        Assert.Equal(left, PlayerPrefs.GetInt("Coins"));
        Play.Do("click WagerDown");
        // One step down enables the up button again only when the balance allows a stake of 20.
        Assert.Equal(coins >= 20, WagerSystem.instance.upButton.interactable);
        Play.Do("click WagerDown", "click WagerMax");
        // Max jumps back to the top stake, and the balance ends as it did there.
        Assert.Equal(max, Play.TextOf("WagerValue"));
        Assert.Equal(left, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void MatchStartsWithBothNamesATowerAndTwoCubesEach()
    {
        Play.Start("MainMenu");
        // The typed name appears on the versus panel.
        Play.Do("type NameField Alice", "click Play", "wait 0.1", "click WagerOk");
        Assert.Equal("Alice", Play.TextOf("VsPlayerName"));
        string opponent = Play.TextOf("VsOpponentName");
        // The opponent's name is one trimmed line of the Usernames file.
        Assert.Contains(opponent, Resources.LoadAll<TextAsset>("Usernames")[0].text.Split('\n').Select(line => line.Trim()));
        Play.Do("wait 4.8");
        Assert.Equal(opponent, Play.TextOf("OpponentName"));
        // With default settings the list holds 24 cubes plus the top cube at its end.
        Assert.Equal(25, CubeManager.instance.gameCubesList.Count);
        Assert.Equal("TopCube", CubeManager.instance.gameCubesList[24].tag);
        int[] tower = Tower();
        // No cube has the same colour as the cube below it or the next colour after it, e.g. no 0
        // directly above a 4, so the dealt tower has no split ready.
        for (int i = 1; i < tower.Length; i++)
            Assert.DoesNotContain(tower[i], new[] { tower[i - 1], (tower[i - 1] + 1) % 5 });
        Assert.All(PlayerController.instance.inventoryParents.Concat(OpponentController.instance.inventoryParents), slot => Assert.Equal(1, slot.childCount));
        Play.Do("wait 0.3");
        // Whichever side drew the first turn, only the player's own turn lets the player drag and
        // randomize, and shows the player's inventory at full scale instead of half.
        bool playerFirst = GameManager.instance.turn == 0;
        Assert.Equal(playerFirst, PlayerController.instance.canDrag);
        Assert.Equal(playerFirst, PlayerController.instance.randomizeButton.interactable);
        Assert.Equal(playerFirst ? 1f : 0.5f, PlayerController.instance.inventoryParents[0].parent.localScale.x, 3);
        // gameNum counts matches and reads 1 after the first.
        Assert.Equal(1, Preloader.instance.gameNum);
    }

    [Fact]
    public void PlayerDragLiftsTheTowerAndInsertsTheCubeWhereReleased()
    {
        Arrange(new[] { 0, 2, 4, 1, 3, 0, 2, 4 }, new[] { 0, 2 });
        GameObject cube = SlotCube(1);
        Camera camera = Camera.main;
        // Thirty-one mouse steps raise the cube from y −3.6 to 3.5 in steps of 7.1 / 30, so it
        // passes each slot on the way, as a real drag would.
        for (int i = 0; i <= 30; i++)
        {
            EngineHost.SetMouse(camera.WorldToScreenPoint(new Vector3(-1.5f, -3.6f + 7.1f * i / 30f, 0f)), true);
            EngineHost.Step();
        }
        Play.Do("wait 0.3");
        // Held at 3.5, the tower opens a gap at index 3: cubes 0 to 2 stay at 0.5, 1.5 and 2.5
        // while cubes 3 and 4 rise by one to 4.5 and 5.5.
        Assert.Equal(3, CubeManager.instance.bottomCubeIndex);
        Assert.Equal(new[] { 0.5f, 1.5f, 2.5f, 4.5f, 5.5f }, CubeManager.instance.gameCubesList.Take(5).Select(tower => tower.transform.position.y));
        EngineHost.SetMouse(camera.WorldToScreenPoint(new Vector3(-1.5f, 3.5f, 0f)), false);
        Play.Do("wait 1");
        // Released there, the cube is inserted at index 3 and slot 1 receives a new cube.
        Assert.Equal(3, CubeManager.instance.gameCubesList.IndexOf(cube));
        Assert.Equal(1, PlayerController.instance.inventoryParents[1].childCount);
        Assert.NotEqual(cube, SlotCube(1));

        Arrange(new[] { 0, 2, 4, 1, 3, 0, 2, 4 }, new[] { 2, 0 });
        cube = SlotCube(0);
        // Released at −0.5, below the lowest centre at 0.5, the cube returns to slot 0 at y −3.6
        // and the tower is not lifted.
        Play.Do("drag -3 -3.6 -1.5 -0.5", "wait 0.5");
        Assert.Equal(cube, SlotCube(0));
        Assert.Equal(-3.6f, cube.transform.position.y, 3);
        Assert.False(CubeManager.instance.lifting);
        // A drag that ends where it began inserts nothing: the list stays at 8 cubes plus the top
        // cube, and the turn stays with the player.
        Play.Do("drag -3 -3.6 -3 -3.6", "wait 0.5");
        Assert.Equal(cube, SlotCube(0));
        Assert.Equal(9, CubeManager.instance.gameCubesList.Count);
        Assert.Equal(0, GameManager.instance.turn);
    }

    // A tower cube's new move (lift, drop or snap, as the carried cube passes) replaces the one under way.
    [Fact]
    public void ATowerCubeEndsWhereItsLatestMoveTakesIt()
    {
        Arrange(new[] { 0, 2, 4, 1, 3 }, new[] { 0, 0 });
        CubeScript cube = Cube(CubeManager.instance.gameCubesList[2]);
        // Move's first argument is the target y. The second move starts 0.1 seconds into the first
        // and wins, so the cube rests at 3.5, not 2.5.
        cube.Move(2.5f, 0.5f);
        Play.Do("wait 0.1");
        cube.Move(3.5f, 0.25f);
        Play.Do("wait 1");
        Assert.Equal(3.5f, cube.transform.position.y, 3);
        cube.Move(4.5f, 0.25f);
        Play.Do("wait 0.1");
        // MoveToEndPosNow likewise overrides a move under way.
        cube.MoveToEndPosNow(2.5f);
        Play.Do("wait 1");
        Assert.Equal(2.5f, cube.transform.position.y, 3);
    }

    [Fact]
    public void SplitsScoreWithFeedbackAndCountTheSplits()
    {
        // Worked chain: the 0 goes in at index 1, giving 3, 0, 1, 4, 2, 0, 3; the 0 under the 1
        // splits, which leaves the 3 right under the 4, which splits too. So 2, 0, 3 remain, and
        // the score, the splits counted and the longest combo are all 2.
        Arrange(new[] { 3, 1, 4, 2, 0, 3 }, new[] { 2, 0 });
        Drop(1);
        string shown = Play.Do("wait 2", "show");
        Assert.Equal(new[] { 2, 0, 3 }, Tower());
        // Each split shows +1 feedback and one of the three pop-ups.
        Assert.Contains("text PlayerFeedbackText(Clone): +1", shown);
        Assert.Matches("image (Nice|Great|Awesome)PopUp\\(Clone\\)", shown);
        Assert.Equal("02", Play.TextOf("PlayerScore"));
        Assert.Equal("02", Play.TextOf("PlayerScoreUnderline"));
        // The tower text puts the height inside a size tag on its own line.
        Assert.Equal("Tower: \n <size=60>3</size> ", Play.TextOf("TowerHeight"));
        Assert.Equal(2, GameManager.instance.splitsThisGame);
        Assert.Equal(2, CurrencyManager.instance.totalSplits);
        Assert.Equal(2, PlayerPrefs.GetInt("LongestCombo"));
    }

    // Neighbours in colour order (n below n + 1, 4 below 0) split: a pair for 1, a cube between both for 3 (the chain
    // of new pairs that meet is in SplitsScoreWithFeedbackAndCountTheSplits).
    [Theory]
    [InlineData(new[] { 2, 1, 0, 3 }, 0, 1, new[] { 2, 0, 3 }, 1)]        // pair with the cube above
    [InlineData(new[] { 1, 2, 0, 4 }, 3, 2, new[] { 1, 0, 4 }, 1)]        // pair with the cube below
    [InlineData(new[] { 1, 0, 3, 1 }, 4, 1, new[] { 1, 3, 1 }, 1)]        // 4 below 0
    [InlineData(new[] { 0, 4, 2, 1 }, 0, 2, new[] { 0, 2, 1 }, 1)]        // 0 above 4
    [InlineData(new[] { 1, 3, 0, 2 }, 2, 1, new[] { 0, 2 }, 3)]           // between both neighbours
    [InlineData(new[] { 2, 0, 2, 4, 1 }, 3, 2, new[] { 2, 0, 3, 2, 4, 1 }, 0)] // no neighbour in order: no split
    public void NeighboursInColourOrderSplit(int[] tower, int colour, int height, int[] left, int score)
    {
        // The tested colour goes in slot 1, the one Drop carries. First row: a 0 at index 1 gives
        // 2, 0, 1, 0, 3; the 0 under the 1 leaves 2, 0, 3 for 1 point. Fifth row: 1, 2, 3, 0, 2
        // loses the 1, 2 and 3 together for 3 points.
        Arrange(tower, new[] { 0, colour });
        Drop(height);
        Play.Do("wait 2.5");
        Assert.Equal(left, Tower());
        Assert.Equal("Tower: \n <size=60>" + left.Length + "</size> ", Play.TextOf("TowerHeight"));
        Assert.Equal(score, ScoreManager.instance.scores[0]);
        // Cubes remain, so the match goes on.
        Assert.False(GameManager.instance.gameOver);
    }

    // A super cube splits with its neighbours whatever their colours, for 3 points; with the last cubes it ends the match.
    [Theory]
    [InlineData(new[] { 0, 2, 4, 3, 1 }, 2, new[] { 0, 3, 1 })]
    [InlineData(new[] { 0, 2, 4, 3, 1 }, 0, new[] { 2, 4, 3, 1 })]
    [InlineData(new[] { 1, 3 }, 1, new int[0])]
    [InlineData(new[] { 2 }, 0, new int[0])]
    public void SuperCubeSplitsWithItsNeighbours(int[] tower, int height, int[] left)
    {
        Arrange(tower, new[] { 0, 0 });
        // Randomize followed by a tap on slot 1, a drag that ends where it starts, makes that cube
        // super.
        Play.Do("click Randomize", "drag -1.5 -3.6 -1.5 -3.6");
        Assert.True(Cube(SlotCube(1)).super);
        // First row: inserted at index 2 between the 2 and the 4, it takes both with it, leaving
        // 0, 3, 1. At height 0 it has only the cube above it to take. A tower of one or two cubes
        // empties.
        Drop(height);
        Play.Do("wait 2.5");
        Assert.Equal(left, Tower());
        Assert.Equal(3, ScoreManager.instance.scores[0]);
        Assert.Equal(left.Length == 0, GameManager.instance.gameOver);
    }

    [Fact]
    public void RandomizeSpendsCoinsAndTheTappedCubeBecomesTheSuperCube()
    {
        Arrange(new[] { 0, 2, 4, 1, 3 }, new[] { 0, 1 });
        // With no stored super cube, the first purchase costs 8 coins, 90 → 82, and both slot
        // cubes leave scale 50 while the player chooses.
        Play.Do("click Randomize", "wait 0.2");
        Assert.Equal(82, PlayerPrefs.GetInt("Coins"));
        Assert.NotEqual(50f, SlotCube(0).transform.localScale.x);
        Assert.NotEqual(50f, SlotCube(1).transform.localScale.x);
        Play.Do("drag -3 -3.6 -3 -3.6");
        Assert.True(Cube(SlotCube(0)).super);
        Assert.False(Cube(SlotCube(1)).super);
        // The chosen cube takes the super_cube material and shows its particle object, while the
        // other cube returns to scale 50.
        Assert.Equal("super_cube", Cube(SlotCube(0)).model.GetComponent<Renderer>().material.name);
        Assert.True(Cube(SlotCube(0)).magicPS.activeSelf);
        Assert.Equal(50f, SlotCube(1).transform.localScale.x);
    }

    // Stored supercubes first (nine is the most stored), then 8, 16 and 32 coins, then max for the rest of the match;
    // too few coins flash the counter.
    [Fact]
    public void SuperCubePricesDoubleUpToMax()
    {
        Arrange(new[] { 0, 2, 4, 1, 3 }, new[] { 0, 1 });
        // With one stored super cube, the first round uses it and spends no coins.
        CurrencyManager.instance.AddRemoveSuper(1);
        PlayerController player = PlayerController.instance;
        // Balances after each round: 90 for the stored cube, then 8, 16 and 32 coins spent; each
        // time the sprite shows the next price.
        int[] coins = { 90, 82, 66, 34 };
        string[] sprites = { "buy_8", "buy_16", "buy_32", "buy_max" };
        for (int i = 0; i < 4; i++)
        {
            Play.Do("click Randomize", "drag -3 -3.6 -3 -3.6");
            Assert.Equal(0, CurrencyManager.instance.numSuper);
            Assert.Equal(coins[i], PlayerPrefs.GetInt("Coins"));
            Assert.Equal(sprites[i], player.randomizeButton.image.overrideSprite.name);
            // Two turn changes, with the opponent's coroutines stopped between them, give the turn
            // back to the player without an opponent move.
            GameManager.instance.NextTurn();
            OpponentController.instance.StopAllCoroutines();
            GameManager.instance.NextTurn();
        }
        // After max, the button stays disabled for the rest of the match.
        Assert.False(player.randomizeButton.interactable);

        Arrange(new[] { 0, 2, 4, 1, 3 }, new[] { 0, 1 });
        // With nine stored, one click takes one from the saved count and no coins.
        CurrencyManager.instance.AddRemoveSuper(9);
        Play.Do("click Randomize");
        Assert.Equal(8, PlayerPrefs.GetInt("SuperCubes"));
        Assert.Equal(90, PlayerPrefs.GetInt("Coins"));

        Arrange(new[] { 0, 2, 4, 1, 3 }, new[] { 0, 1 }, coins: 15);
        // Fifteen coins less the stake leave 5, short of 8: nothing is spent, the counter changes
        // colour and slot 1 stays at scale 50, so no choice begins.
        Play.Do("click Randomize", "wait 0.2");
        Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
        Assert.NotEqual(Color.white, GameObject.Find("Coins").GetComponent<UnityEngine.UI.Text>().color);
        Assert.Equal(50f, SlotCube(1).transform.localScale.x);
    }

    [Fact]
    public void OpponentCarriesItsCubeIntoTheTowerThenItIsThePlayersTurn()
    {
        // Worked move: the opponent's 3 goes in at index 1, giving 2, 3, 0, 3, 1, 4, 2; the 2
        // under the 3 splits, leaving 0, 3, 1, 4, 2 and 1 point.
        Arrange(new[] { 2, 0, 3, 1, 4, 2 }, new[] { 0, 0 }, new[] { 1, 3 });
        GameObject cube = OpponentController.instance.inventoryParents[1].GetChild(0).gameObject;
        GameManager.instance.NextTurn();
        // Timing: no cube is carried at 0.9 s; by 1.35 s the slot-1 cube is carried with the tower
        // lifted; by 1.55 s it is inserted, by 3.05 s scored, and by 3.55 s the turn is back with
        // the player and the slot refilled.
        Play.Do("wait 0.9");
        Assert.Null(OpponentController.instance.draggingObject);
        Play.Do("wait 0.45");
        Assert.Equal(cube, OpponentController.instance.draggingObject);
        Assert.True(CubeManager.instance.lifting);
        Play.Do("wait 0.2");
        Assert.Equal(1, CubeManager.instance.gameCubesList.IndexOf(cube));
        Play.Do("wait 1.5");
        Assert.Equal(new[] { 0, 3, 1, 4, 2 }, Tower());
        Assert.Equal(1, ScoreManager.instance.scores[1]);
        Assert.Equal("+1", Play.TextOf("OpponentFeedbackText(Clone)"));
        Play.Do("wait 0.5");
        Assert.Equal(0, GameManager.instance.turn);
        Assert.True(PlayerController.instance.canDrag);
        Assert.Equal(1, OpponentController.instance.inventoryParents[1].childCount);
    }

    // The opponent takes the cube and spot between both neighbours, else next to one (as in
    // OpponentCarriesItsCubeIntoTheTowerThenItIsThePlayersTurn), else its first cube to a low spot.
    [Theory]
    [InlineData(new[] { 2, 1, 3, 0, 4 }, new[] { 4, 2 }, new[] { 2, 0, 4 }, 3)]
    [InlineData(new[] { 0, 2, 0, 3, 0, 2 }, new[] { 0, 0 }, null, 0)]
    public void OpponentChoosesTheCubeThatConnectsBest(int[] tower, int[] opponent, int[] left, int score)
    {
        // First row: the 2 goes between the 1 and the 3 at index 2, giving 2, 1, 2, 3, 0, 4, and
        // all three split for 3 points. In the second row no spot gives a 0 a split, so the first
        // cube lands at index 1 to 3 and scores nothing.
        Arrange(tower, new[] { 0, 0 }, opponent);
        GameObject first = OpponentController.instance.inventoryParents[0].GetChild(0).gameObject;
        GameManager.instance.NextTurn();
        Play.Do("wait 4");
        Assert.Equal(score, ScoreManager.instance.scores[1]);
        if (left != null) Assert.Equal(left, Tower());
        else Assert.InRange(CubeManager.instance.gameCubesList.IndexOf(first), 1, 3);
    }

    [Fact]
    public void TurnTimerShowsTheClockAfter19SecondsAndPassesTheTurnAt30()
    {
        // No spot gives a 0 a split in this tower, so only the timer moves the turns.
        Arrange(new[] { 0, 2, 0, 3, 0, 2, 0, 3 }, new[] { 0, 0 }, new[] { 0, 0 });
        Play.Do("wait 16.5");
        // The clock is still hidden at 16.5 s and shown by 18 s.
        Assert.Null(GameObject.Find("Clock"));
        Play.Do("wait 1.5");
        Assert.NotNull(GameObject.Find("Clock"));
        Assert.Equal(0, GameManager.instance.turn);
        Play.Do("wait 12.3");
        // At 30.3 s the turn passes to the opponent and the clock goes away.
        Assert.Equal(1, GameManager.instance.turn);
        Assert.Null(GameObject.Find("Clock"));
        Play.Do("wait 4");
        Assert.Equal(0, GameManager.instance.turn);
        // Four seconds later the opponent has placed a cube, giving 8 + top + 1 = 10, and the
        // player's turn time has started again.
        Assert.Equal(10, CubeManager.instance.gameCubesList.Count);
        Assert.True(GameManager.instance.turnTime < 2f);
    }

    [Fact]
    public void ExitPanelForfeitsTheWagerOrClosesAgain()
    {
        Arrange(new[] { 0, 2, 4, 1, 3 }, new[] { 0, 0 });
        // The panel slides to y 0 within 0.6 s and the exit button is hidden; cancel slides it
        // back to 600, and Escape opens it again.
        Play.Do("click ExitButton", "wait 0.6");
        Assert.Equal(0f, GameObject.Find("ExitPanel").transform.localPosition.y);
        Assert.Null(GameObject.Find("ExitButton"));
        Play.Do("click ExitCancel", "wait 0.6");
        Assert.Equal(600f, GameObject.Find("ExitPanel").transform.localPosition.y);
        Assert.NotNull(GameObject.Find("ExitButton"));
        Play.Do("key Escape", "wait 0.6");
        Assert.Equal(0f, GameObject.Find("ExitPanel").transform.localPosition.y);
        Play.Do("click ExitOk");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
        // Confirming leaves the match with the stake lost, 100 − 10 = 90.
        Assert.Equal(90, PlayerPrefs.GetInt("Coins"));
    }

    // The last split of the tower ends the match: a win pays twice the stake less a tenth twice, a draw refunds it,
    // a loss keeps it; the bonus is a quarter of the player's score (1 coin on a loss).
    [Theory]
    [InlineData(5, 0, "PLAYER WON", "Bet +18", "Bonus +2", 110)]
    [InlineData(4, 7, "DRAW", "Bet + 0", "Bonus +1", 101)]
    [InlineData(0, 9, "OPPONENT WON", "Bet -10", "Bonus +1", 91)]
    public void LastSplitEndsTheMatchAndSettlesTheWager(int player, int opponent, string result, string bet, string bonus, int coins)
    {
        // The 2 goes between the 1 and the 3, and all three split, adding 3 to the preset score.
        // Win: 8 against 0 pays +18 and a bonus of 8 / 4 = 2, so 90 + 18 + 2 = 110. Draw: 7
        // against 7 gives the 10 back plus 1, 101. Loss: 3 against 9 gives 90 + 1 = 91.
        Arrange(new[] { 1, 3 }, new[] { 0, 2 });
        ScoreManager.instance.scores = new[] { player, opponent };
        Drop(1);
        Play.Do("wait 3");
        Assert.True(GameManager.instance.gameOver);
        Assert.Empty(Tower());
        Assert.Equal(result, Play.TextOf("WhoWon"));
        Assert.Equal(bet, Play.TextOf("Bet"));
        Assert.Equal(bonus, Play.TextOf("Bonus"));
        Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void GameEndShowsTheEndPanelAndReportsTheResult()
    {
        Arrange(new[] { 1 }, new[] { 0, 0 });
        Preloader.instance.gameNum = 2;
        // The 0 and the 1 split for 1 point; the log reports that score, the two cubes split and
        // an achievement step of 2.
        string log = Drop(0) + Play.Do("wait 3");
        Assert.Contains("Score submitted: highscores 1", log);
        Assert.Contains("Score submitted: totalcubessplit 2", log);
        Assert.Contains("Achievement incremented: YOUR_ACHIEVEMENT_ID_1 +2", log);
        // With gameNum at 2 before the match, the end resets it to 0 and asks for a video.
        Assert.Equal(0, Preloader.instance.gameNum);
        Assert.True(Preloader.instance.mustShowVideo);
        Assert.Equal(0f, GameObject.Find("EndGamePanel").transform.localPosition.y);
        Assert.Equal("you_win", GameObject.Find("EndTop").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(PlayerController.instance.nameText.text, Play.TextOf("EndPlayerName"));
        Assert.Equal("01", Play.TextOf("EndPlayerScore"));
        Assert.StartsWith("Did you know?", Play.TextOf("Trivia"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalWins"));
        // The player's inventory is gone once the end panel shows.
        Assert.Null(GameObject.Find("PlayerInventory"));
        // hasRated reads 1 after this match, and clicking RATED saves 0.
        Assert.Equal(1, PlayerPrefs.GetInt("hasRated"));
        Play.Do("click RATED");
        Assert.Equal(0, PlayerPrefs.GetInt("hasRated"));

        Arrange(new[] { 1 }, new[] { 0, 0 });
        // With hasRated at 1 before the match, the end saves 2.
        EndGamePanelScript.instance.hasRated = 1;
        Drop(0);
        Play.Do("wait 3");
        Assert.Equal(2, PlayerPrefs.GetInt("hasRated"));
    }

    [Fact]
    public void EndPanelVideoDoublesTheWinningsAndItsButtonsLeave()
    {
        Arrange(new[] { 1 }, new[] { 0, 0 });
        Drop(0);
        Play.Do("wait 3");
        // The 1–0 win pays 18, 90 → 108, and the video offers the same 18.
        Assert.Equal(108, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("18", Play.TextOf("VideoAmount"));
        string shown = Play.Do("click VideoButton", "wait 0.2", "show");
        // Watching adds another 18, making 126, and disables the button, so the video pays only
        // once.
        Assert.Equal(126, PlayerPrefs.GetInt("Coins"));
        Assert.Contains("text RewardFeedbackText(Clone): +18", shown);
        Assert.False(GameObject.Find("VideoButton").GetComponent<UnityEngine.UI.Button>().interactable);
        Play.Do("click EndGatcha", "wait 1");
        // The gatcha panel slides in to y −5.
        Assert.Equal(-5f, GameObject.Find("GatchaPanel").transform.localPosition.y, 3);
        // Replay reloads GameScene, where cancelling the new wager goes back to the menu.
        Play.Do("click Replay");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
        Play.Do("click WagerCancel");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);

        Arrange(new[] { 1 }, new[] { 0, 0 });
        // A 1–5 loss leaves 91, the stake lost plus a 1-coin bonus; the video then adds
        // refundAmount, which lies between 5 and 10.
        ScoreManager.instance.scores[1] = 5;
        Drop(0);
        Play.Do("wait 3", "click VideoButton", "wait 0.2");
        Assert.Equal(91 + EndGamePanelScript.instance.refundAmount, PlayerPrefs.GetInt("Coins"));
        Assert.InRange(EndGamePanelScript.instance.refundAmount, 5, 10);
        Play.Do("click Home");
        Assert.Equal("MainMenu", EngineHost.ActiveSceneName);
    }
}
