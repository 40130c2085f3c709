// The match scenes: GameScene and Tutorial, the board (tower, cube prefab, drag plane, both players' spheres and
// slots) and the panels their scripts look up, with the fields a scene file sets.
//
// The board's geometry: the camera at (0, 5, -10), half height 13, shows world y -8 to 18 and x -7.3 to 7.3 (the
// turn clock sits at x -6.5 and slides out to -9.5, as GameManager moves it), so the lowest 30% of the screen, where
// a released cube goes back to its slot, is below y -0.2 (where PlayerController stops following the pointer's x
// and holds the cube at x -1.5), and the lowest 20% below y -2.8. The tower stands at the origin, cube i centred at
// y i + 0.5; both players' slots are below it (y -3.6), so a carried cube always comes up from below. A cube's
// detector (a trigger under its model) spans the board and, in height, from 0.85 below the cube's centre to 0.05
// below it: a carried cube whose top reaches it lifts the tower from that cube, and the gap follows the cube up,
// so that a cube carried to the middle of slot h (y h + 0.5) is inserted at index h, by the player's drag (the
// tower has time to lift) and by the opponent's carry (its last trigger step sees the cube a frame short).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    const int DragPlaneLayer = 9;
    const float SlotY = -3.6f;

    static partial void RegisterMatchScenes()
    {
        EngineHost.RegisterScene("GameScene", BuildGameScene);
        EngineHost.RegisterScene("Tutorial", BuildTutorial);
    }

    // What both scenes hold, made by Board; the scene builders set the fields that differ.
    class Match
    {
        public GameObject gamePanel;
        public GameManager game;
        public PlayerController player;
        public OpponentController opponent;
        public ScoreManager score;
        public CubeManager cubes;
        public Text playerName;
        public Text opponentName;
    }

    public static void BuildGameScene()
    {
        Transform ui = MatchCanvas("GameCanvas");

        // Made before the players, whose Awake hands their names to it.
        GameObject vsObject = Panel("VsPanel", ui, 0f);
        VsPanelScript vs = vsObject.AddComponent<VsPanelScript>();
        vs.playerNamePanel = SceneKit.Picture("VsPlayerNamePanel", vsObject.transform, -360f, 60f).gameObject;
        SceneKit.Label("VsPlayerName", vs.playerNamePanel.transform, "");
        vs.opponentNamePanel = SceneKit.Picture("VsOpponentNamePanel", vsObject.transform, 360f, -60f).gameObject;
        SceneKit.Label("VsOpponentName", vs.opponentNamePanel.transform, "");
        SceneKit.Label("Versus", vsObject.transform, "VS");

        Match match = Board(ui);
        GameManager game = match.game;
        vs.gamePanel = match.gamePanel;

        Transform hud = match.gamePanel.transform;
        match.player.nameUnderline = SceneKit.Label("PlayerNameUnderline", hud, "", -180f, 455f);
        match.opponent.nameTextUnderline = SceneKit.Label("OpponentNameUnderline", hud, "", 180f, 455f);
        match.score.playerScoreUnderline = SceneKit.Label("PlayerScoreUnderline", hud, "", -180f, 405f);
        match.score.aiScoreUnderline = SceneKit.Label("OpponentScoreUnderline", hud, "", 180f, 405f);
        match.cubes.cubeHeightUnderline = SceneKit.Label("TowerHeightUnderline", hud, "", 0f, 455f);
        game.beamIMG = SceneKit.Picture("Beam", hud, 0f, -420f);
        game.timerText = SceneKit.Label("TurnCountdown", hud, "10", -250f, 300f);
        game.timerText.gameObject.SetActive(false);
        game.clockImg = SceneKit.Picture("Clock", hud, -250f, 300f);
        game.clockImg.gameObject.SetActive(false);
        game.redColor = ColorConverter.RGBToFloat(223, 98, 117);
        SceneKit.Label("GameTimer", hud, "", 0f, 490f).gameObject.AddComponent<GameTimerScript>();
        GameObject gameCoin = SceneKit.Picture("GameCoin", hud, 250f, 360f).gameObject;

        CurrencyTextManager currency = SceneKit.CurrencyCounter(ui, 0f, 360f);
        game.currencyText = currency.gameObject;
        FlyCoinsScript flyCoins = SceneKit.FlyCoins(ui);
        flyCoins.target.transform.position = SceneKit.CoinIcon(currency).transform.position;

        GameObject wagerObject = Panel("WagerPanel", ui, 0f);
        WagerSystem wager = wagerObject.AddComponent<WagerSystem>();
        Transform wagerPanel = wagerObject.transform;
        wager.titleObj = SceneKit.Label("WagerTitle", wagerPanel, "Place your bet", 0f, 250f).gameObject;
        wager.chestImage = SceneKit.Picture("Chest", wagerPanel, 0f, 120f);
        wager.chestSprites = new Sprite[] { SceneKit.BlankSprite("chest_10"), SceneKit.BlankSprite("chest_20"), SceneKit.BlankSprite("chest_30"), SceneKit.BlankSprite("chest_50") };
        wager.sparkle = SceneKit.Picture("Sparkle", wagerPanel, 0f, 180f).gameObject;
        wager.valueText = SceneKit.Label("WagerValue", wagerPanel, "", 0f, 0f);
        wager.max = SceneKit.Picture("MaxLabel", wagerPanel, 120f, -95f).gameObject;
        wager.upButton = SceneKit.PushButton("WagerUp", wagerPanel, () => wager.DecreaseIncrease(1), 120f, 0f);
        wager.downButton = SceneKit.PushButton("WagerDown", wagerPanel, () => wager.DecreaseIncrease(-1), -120f, 0f);
        wager.maxButton = SceneKit.PushButton("WagerMax", wagerPanel, wager.setWagerToMax, 200f, -200f);
        SceneKit.PushButton("WagerOk", wagerPanel, wager.Ok, 0f, -250f);
        SceneKit.PushButton("WagerCancel", wagerPanel, wager.Cancel, 0f, -350f);
        wager.handObj = SceneKit.Picture("WagerHand", wagerPanel, 120f, -40f).gameObject;
        wager.handObj.SetActive(false);

        GameObject endObject = Panel("EndGamePanel", ui, 600f);
        EndGamePanelScript end = endObject.AddComponent<EndGamePanelScript>();
        Transform endPanel = endObject.transform;
        end.endBeam = SceneKit.Picture("EndBeam", endPanel, 0f, 350f);
        end.endBeam.gameObject.SetActive(false);
        end.topImage = SceneKit.Picture("EndTop", endPanel, 0f, 350f);
        end.loseWinSprites = new Sprite[] { SceneKit.BlankSprite("you_lose"), SceneKit.BlankSprite("you_win"), SceneKit.BlankSprite("draw") };
        end.spark = SceneKit.Picture("EndSpark", endPanel, 0f, 420f).gameObject;
        end.spark.SetActive(false);
        end.playerNameText = SceneKit.Label("EndPlayerName", endPanel, "", -150f, 250f);
        end.opponentNameText = SceneKit.Label("EndOpponentName", endPanel, "", 150f, 250f);
        end.playerScoreText = SceneKit.Label("EndPlayerScore", endPanel, "", -150f, 200f);
        end.opponentScoreText = SceneKit.Label("EndOpponentScore", endPanel, "", 150f, 200f);
        end.BetValueText = SceneKit.Label("Bet", endPanel, "", 0f, 130f);
        end.BonusValueText = SceneKit.Label("Bonus", endPanel, "", 0f, 80f);
        end.coinsText = SceneKit.Label("EndCoins", endPanel, "", 0f, 20f);
        end.triviaText = SceneKit.Label("Trivia", endPanel, "", 0f, -60f);
        end.duration = 1f;
        end.videoButton = SceneKit.PushButton("VideoButton", endPanel, end.PressVideoWatch, 0f, -180f).gameObject;
        SceneKit.Label("VideoAmount", end.videoButton.transform, "");
        Button gatchaButton = SceneKit.PushButton("EndGatcha", endPanel, end.GoShop, 150f, -300f);
        SceneKit.Picture("EndGatchaGlow", gatchaButton.transform).gameObject.SetActive(false);
        end.gatchaButton = gatchaButton.gameObject;
        SceneKit.PushButton("Home", endPanel, end.GoHome, -150f, -300f);
        SceneKit.PushButton("Replay", endPanel, end.Replay, 0f, -300f);
        end.gameCoin = gameCoin;
        flyCoins.origin.transform.position = end.BetValueText.transform.position;
        RewardFeedback reward = endObject.AddComponent<RewardFeedback>();
        reward.rewardTextPrefab = FloatingText("RewardFeedbackText");
        reward.rewardFeedbackSpawns = new Transform[] { SceneKit.Node("RewardSpawn", endPanel, 0f, -120f).transform };

        GameObject notEnoughCoins = SceneKit.Prefab("NotEnoughCoins", warning =>
        {
            warning.AddComponent<Text>().text = "Not enough coins";
            SceneKit.Label("NotEnoughCoinsHint", warning.transform, "You need 200 coins", 0f, -40f);
        });
        end.gatchaPanel = SceneKit.GatchaPanel(ui, gatchaButton, flyCoins, SceneKit.CoinIcon(currency), notEnoughCoins).gameObject;
        SceneKit.OutOfCoinsPanel(ui);
    }

    public static void BuildTutorial()
    {
        Transform ui = MatchCanvas("TutorialCanvas");

        // Made before the players, whose Awake asks whether this is the tutorial.
        TutorialScript tutorial = SceneKit.Node("Tutorial", ui).AddComponent<TutorialScript>();
        Match match = Board(ui);
        tutorial.gamePanel = match.gamePanel;
        tutorial.playerNameText = match.playerName;
        tutorial.opponentNameText = match.opponentName;
        tutorial.superCubeButton = match.player.randomizeButton;

        GameObject vsObject = Panel("TutorialVsPanel", ui, 550f);
        tutorial.vsPanel = vsObject;
        tutorial.vsPanelplayerNamePanel = SceneKit.Picture("VsPlayerNamePanel", vsObject.transform, -360f, 60f).gameObject;
        SceneKit.Label("VsPlayerName", tutorial.vsPanelplayerNamePanel.transform, "");
        tutorial.vsPanelopponentNamePanel = SceneKit.Picture("VsOpponentNamePanel", vsObject.transform, 360f, -60f).gameObject;
        SceneKit.Label("VsOpponentName", tutorial.vsPanelopponentNamePanel.transform, "");

        tutorial.introImage = Step(ui, "IntroImage", "Split the tower: put cubes next to their neighbours in colour", tutorial.TapIntro);
        tutorial.onePointImage = Step(ui, "OnePointImage", "A cube next to the colour after it: 1 point", tutorial.TapOnePoint);
        tutorial.threePointImage = Step(ui, "ThreePointImage", "A cube between both its neighbours: 3 points", tutorial.TapThreePoint);
        tutorial.getCubeImage = Step(ui, "GetCubeImage", "Get a supercube", tutorial.tapSuperCube);
        tutorial.doneImage = Step(ui, "DoneImage", "Tutorial done!", null);
        SceneKit.PushButton("PlayGame", tutorial.doneImage.transform, tutorial.PlayActualGame, 100f, -100f);
        SceneKit.PushButton("GoHome", tutorial.doneImage.transform, tutorial.GoHome, -100f, -100f);
        SceneKit.PushButton("SkipSuperCube", tutorial.getCubeImage.transform, tutorial.SkipSuperTut, 0f, -100f);

        tutorial.niceImage = SceneKit.Picture("NiceImage", ui, 0f, 200f).gameObject;
        tutorial.welldoneImage = SceneKit.Picture("WellDoneImage", ui, 0f, 200f).gameObject;
        tutorial.HandImage = SceneKit.Picture("HandImage", ui, 250f, -200f).gameObject;
        tutorial.handSprites = new Sprite[] { SceneKit.BlankSprite("hand"), SceneKit.BlankSprite("hand_tap") };
        tutorial.TapIndicator = SceneKit.Picture("TapIndicator", tutorial.HandImage.transform).gameObject;
        tutorial.buy16Sprite = SceneKit.BlankSprite("buy_16");

        tutorial.promptPanel = SceneKit.Node("PromptPanel", ui);
        Transform prompt = tutorial.promptPanel.transform;
        SceneKit.Label("PromptText", prompt, "Please accept the privacy policy, the terms of service and the EULA", 0f, 150f);
        SceneKit.PushButton("PrivacyPolicy", prompt, tutorial.PressPrompt1, 0f, 50f);
        SceneKit.PushButton("TermsOfService", prompt, tutorial.PressPrompt2, 0f, -20f);
        SceneKit.PushButton("Eula", prompt, tutorial.PressPrompt3, 0f, -90f);
        SceneKit.PushButton("Accept", prompt, tutorial.PressAccept, 0f, -200f);
        tutorial.promptPanel.SetActive(false);

        // GameManager asks for the out-of-coins video here too; the answer goes to this panel.
        SceneKit.OutOfCoinsPanel(ui);
    }

    // The camera and the root of the UI: 0.026 world units per UI unit, so that the view is 1000 UI units tall and the
    // panels the scripts move to y 550-700 are out of it.
    static Transform MatchCanvas(string name)
    {
        SceneKit.Essentials(new Vector3(0f, 5f, -10f), 13f).gameObject.AddComponent<CameraController>();
        GameObject canvas = SceneKit.Canvas(name);
        canvas.transform.position = new Vector3(0f, 5f, 0f);
        canvas.transform.localScale = new Vector3(0.026f, 0.026f, 0.026f);
        return canvas.transform;
    }

    // The board and the panels of a match: camera, drag plane, tower, both players, scores, feedback, exit panel.
    static Match Board(Transform ui)
    {
        LayerMask.AddLayer("DragPlane", DragPlaneLayer);
        Match match = new Match();

        GameObject dragPlane = SceneKit.Node("DragPlane", null, 0f, 5f);
        dragPlane.layer = DragPlaneLayer;
        dragPlane.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 0.2f);

        GameObject board = SceneKit.Node("Board", null);
        CubeManager cubes = match.cubes = SceneKit.Node("Tower", board.transform).AddComponent<CubeManager>();
        GameObject platform = SceneKit.Node("Platform", board.transform, 0f, -0.25f);
        platform.transform.localScale = new Vector3(2f, 0.5f, 2f);
        platform.AddComponent<MeshRenderer>().material = SceneKit.BlankMaterial("platform");
        cubes.cubePrefab = SceneKit.Prefab("Cube", FillCube);
        cubes.blackMaterial = SceneKit.BlankMaterial("black");
        cubes.connectParticlePrefab = Particles("ConnectParticles");
        cubes.superParticlePrefab = Particles("SuperParticles");

        match.gamePanel = Panel("GamePanel", ui, 0f);
        Transform hud = match.gamePanel.transform;
        match.playerName = SceneKit.Label("PlayerName", hud, "", -180f, 460f);
        match.opponentName = SceneKit.Label("OpponentName", hud, "", 180f, 460f);
        cubes.cubeHeightText = SceneKit.Label("TowerHeight", hud, "", 0f, 460f);

        match.score = SceneKit.Node("ScoreManager", ui).AddComponent<ScoreManager>();
        match.score.scoreTexts = new Text[] { SceneKit.Label("PlayerScore", hud, "", -180f, 410f), SceneKit.Label("OpponentScore", hud, "", 180f, 410f) };
        match.score.whichPlayerWonText = SceneKit.Label("WhoWon", hud, "", 0f, 250f);
        match.score.victoryPS = SceneKit.Node("VictoryParticles", hud, 0f, 250f);
        match.score.victoryPS.SetActive(false);

        FeedbackScript feedback = SceneKit.Node("Feedback", ui).AddComponent<FeedbackScript>();
        feedback.playerFeedbackSpawn = SceneKit.Node("PlayerFeedbackSpawn", feedback.transform, -180f, 380f).transform;
        feedback.opponentFeedbackSpawn = SceneKit.Node("OpponentFeedbackSpawn", feedback.transform, 180f, 380f).transform;
        feedback.playerTextPrefab = FloatingText("PlayerFeedbackText");
        feedback.opponentTextPrefab = FloatingText("OpponentFeedbackText");
        string[] popUps = { "Nice", "Great", "Awesome" };
        feedback.randomPopUp = new GameObject[popUps.Length];
        for (int i = 0; i < popUps.Length; i++)
            feedback.randomPopUp[i] = SceneKit.Prefab(popUps[i] + "PopUp", popUp => popUp.AddComponent<Image>().sprite = SceneKit.BlankSprite(popUp.name.ToLowerInvariant()));

        match.player = SceneKit.Node("PlayerController", null).AddComponent<PlayerController>();
        PlayerController player = match.player;
        player.playerSphere = Sphere("PlayerSphere");
        player.layer = 1 << DragPlaneLayer;
        player.inventoryParents = Slots("Player", -2.25f);
        player.nameText = match.playerName;
        player.randomizeButton = SceneKit.PushButton("Randomize", hud, player.BuySuperCube, 0f, -420f);
        player.randomizeButton.interactable = false; // the wager and VS panels cover it until the player's first turn
        player.priceArr = new Sprite[] { SceneKit.BlankSprite("buy_8"), SceneKit.BlankSprite("buy_16"), SceneKit.BlankSprite("buy_32"), SceneKit.BlankSprite("buy_64") };
        player.randomizeButton.image.sprite = player.priceArr[0];
        player.maxSprite = SceneKit.BlankSprite("buy_max");
        player.freeSprite = SceneKit.BlankSprite("buy_free");
        player.superCubeMaterial = SceneKit.BlankMaterial("super_cube");
        player.scPS = Particles("SuperCubeParticles");
        player.beamSpin = SceneKit.Picture("BeamSpin", player.randomizeButton.transform).gameObject;
        player.beamSpin.SetActive(false);

        match.opponent = SceneKit.Node("OpponentController", null).AddComponent<OpponentController>();
        OpponentController opponent = match.opponent;
        opponent.opponentSphere = Sphere("OpponentSphere");
        opponent.layer = 1 << DragPlaneLayer;
        opponent.inventoryParents = Slots("Opponent", 2.25f);
        opponent.nameText = match.opponentName;
        opponent.namesFile = Resources.LoadAll<TextAsset>("Usernames")[0];

        match.game = SceneKit.Node("GameManager", null).AddComponent<GameManager>();
        match.game.exitButton = SceneKit.PushButton("ExitButton", hud, match.game.Exit, 250f, 480f).gameObject;

        GameObject exitObject = Panel("ExitPanel", ui, 600f);
        ExitScript exit = exitObject.AddComponent<ExitScript>();
        SceneKit.Label("ExitQuestion", exitObject.transform, "Leave the match? Your bet is lost.", 0f, 100f);
        SceneKit.PushButton("ExitOk", exitObject.transform, exit.Ok, -100f, -100f);
        SceneKit.PushButton("ExitCancel", exitObject.transform, exit.Cancel, 100f, -100f);
        GameScenePanelManager panels = ui.gameObject.AddComponent<GameScenePanelManager>();
        panels.GamePanel = match.gamePanel;
        panels.ExitPanel = exitObject;
        return match;
    }

    // The cube: CubeScript, rigidbody and box (a trigger until it is inserted); child 0 the model with its renderer
    // and, under it, the height detector; child 1 the magic particles of a super cube.
    static void FillCube(GameObject cube)
    {
        CubeScript script = cube.AddComponent<CubeScript>();
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<BoxCollider>().isTrigger = true;
        GameObject model = SceneKit.Node("Model", cube.transform);
        model.AddComponent<MeshRenderer>();
        GameObject detector = SceneKit.Node("Detector", model.transform);
        detector.layer = LayerMask.NameToLayer("Ignore Raycast");
        BoxCollider box = detector.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, -0.45f, 0f);
        box.size = new Vector3(8f, 0.8f, 4f);
        detector.AddComponent<CubeHeightDetector>();
        script.model = model.transform;
        script.detector = detector.transform;
        script.magicPS = SceneKit.Node("MagicParticles", cube.transform);
        script.magicPS.AddComponent<MeshRenderer>().material = SceneKit.BlankMaterial("magic_particles");
        script.magicPS.SetActive(false);
    }

    // A player's two slots (each with a placeholder that the controller's Awake removes) under the bar that the
    // score manager scales; the holder's scale makes a slot's cube (scale 50) one unit wide.
    static Transform[] Slots(string who, float x)
    {
        GameObject holder = SceneKit.Node(who + "InventoryHolder", null);
        holder.transform.localPosition = new Vector3(x, SlotY, -1f);
        holder.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
        GameObject bar = SceneKit.Node(who + "Inventory", holder.transform);
        Transform[] slots = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            slots[i] = SceneKit.Node(who + "Slot" + i, bar.transform, i == 0 ? -37.5f : 37.5f).transform;
            SceneKit.Node("Placeholder", slots[i]);
        }
        return slots;
    }

    // The point a player's cube hangs from while it is carried.
    static GameObject Sphere(string name)
    {
        GameObject sphere = SceneKit.Node(name, null);
        sphere.AddComponent<Rigidbody>().isKinematic = true;
        sphere.AddComponent<FixedJoint>();
        return sphere;
    }

    // A panel: a canvas group, at local y (600: out of view, above).
    static GameObject Panel(string name, Transform ui, float y)
    {
        GameObject panel = SceneKit.Node(name, ui, 0f, y);
        panel.AddComponent<CanvasGroup>();
        return panel;
    }

    // A tutorial step: an image out of view (y 550) with its text, tapped to go on.
    static GameObject Step(Transform ui, string name, string text, UnityEngine.Events.UnityAction onTap)
    {
        GameObject step = onTap == null ? SceneKit.Picture(name, ui, 0f, 550f).gameObject : SceneKit.PushButton(name, ui, onTap, 0f, 550f).gameObject;
        SceneKit.Label(name + "Text", step.transform, text);
        return step;
    }

    static GameObject FloatingText(string name)
    {
        return SceneKit.Prefab(name, text => text.AddComponent<Text>());
    }

    static GameObject Particles(string name)
    {
        return SceneKit.Prefab(name, particles => particles.AddComponent<DestroyAfter>().time = 1f);
    }
}
