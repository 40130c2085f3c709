// The menu scenes: Intro, MainMenu and Shop, with the objects their scripts look up and the fields a scene file sets.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Background prices by carousel slot: the default and the night mode are free.
    static readonly int[] backgroundPrices = { 0, 0, 100, 200, 300, 500 };

    /// <summary>
    /// Builds the intro scene: the camera basics, a canvas whose Start button calls
    /// IntroScript.GoToMainMenu, and a separate node holding the usernames filter.
    /// </summary>
    static void Intro()
    {
        // All three menu builders pass the same camera position and size.
        SceneKit.Essentials(new Vector3(0f, 0f, -10f), 5f);
        GameObject canvas = SceneKit.Canvas("IntroCanvas");
        // The script is added before the button is made, so intro.GoToMainMenu exists to be handed
        // over as the button's callback.
        IntroScript intro = canvas.AddComponent<IntroScript>();
        SceneKit.Label("Title", canvas.transform, "Cube tower", 0f, 200f);
        SceneKit.PushButton("Start", canvas.transform, intro.GoToMainMenu, 0f, -300f);

        // Takes the first TextAsset under the Resources folder Usernames. If that folder holds
        // none, LoadAll returns an empty array and the [0] index throws, which stops the scene
        // build.
        SceneKit.Node("UsernamesFilter", null).AddComponent<FilterUsernamesList>().theFile = Resources.LoadAll<TextAsset>("Usernames")[0];
    }

    /// <summary>
    /// Builds the main menu on one canvas and wires its buttons to methods of MainMenuScript,
    /// RewardUnlockScript, MoreGamesScript and SetNumCubesScript. The gatcha and out-of-coins
    /// panels are built last, so they are the last children of the canvas.
    /// </summary>
    static void MainMenu()
    {
        SceneKit.Essentials(new Vector3(0f, 0f, -10f), 5f);
        GameObject canvas = SceneKit.Canvas("MainMenuCanvas");
        Transform ui = canvas.transform;

        // The six cloud pictures are placed relative to this node, which sits at (0, 300).
        GameObject clouds = SceneKit.Node("Clouds", ui, 0f, 300f);
        string[] cloudNames = { "BackCloud1", "BackCloud2", "MiddleCloud", "FrontCloud1", "FrontCloud2", "FrontCloud3" };
        float[] cloudX = { -150f, 120f, 0f, -200f, 250f, 80f };
        float[] cloudY = { 80f, 60f, 30f, 0f, -10f, -30f };
        // cloudNames, cloudX and cloudY are parallel arrays read with the same index, so all three
        // must keep the same length. For example, BackCloud1 lands at (-150, 80) inside the Clouds
        // node.
        for (int i = 0; i < cloudNames.Length; i++)
            SceneKit.Picture(cloudNames[i], clouds.transform, cloudX[i], cloudY[i]).sprite = SceneKit.BlankSprite("cloud");
        // Holds one speed per cloud, six entries to match the six pictures, and all of them are
        // zero here.
        clouds.AddComponent<CloudAnimation>().speeds = new List<float> { 0f, 0f, 0f, 0f, 0f, 0f };

        // currency and flyCoins are kept for the gatcha panel at the end, which takes the
        // flying-coins effect and the coin icon.
        CurrencyTextManager currency = SceneKit.CurrencyCounter(ui, 0f, 440f);
        FlyCoinsScript flyCoins = SceneKit.FlyCoins(ui);
        // This component is created here because the name field, the buttons and the panels below
        // all store into it or call it.
        MainMenuScript menu = canvas.AddComponent<MainMenuScript>();

        SceneKit.Label("NameLabel", ui, "Your name", 0f, 120f);
        // The caret child and the text label are created before the InputField is added to the
        // node.
        GameObject nameField = SceneKit.Node("NameField", ui, 0f, 80f);
        SceneKit.Node("Caret", nameField.transform);
        SceneKit.Label("NameText", nameField.transform, "");
        // The InputField is stored on the menu so MainMenuScript can reach the typed name.
        menu.nameField = nameField.AddComponent<InputField>();
        nameField.AddComponent<CorrectCaret>().newpivot = new Vector2(0f, 0.5f);

        SceneKit.PushButton("Play", ui, menu.Play, 0f, -20f);
        SceneKit.PushButton("Shop", ui, menu.OpenShop, -150f, -140f);
        SceneKit.PushButton("Tutorial", ui, menu.OpenTutorial, 0f, -140f);
        SceneKit.PushButton("Leaderboard", ui, menu.Leaderboards, 150f, -140f);

        // The glow starts hidden. The glow and the spark are children of the button, so they move
        // with it, and the spark is also stored on the menu.
        Button gatchaButton = SceneKit.PushButton("GatchaButton", ui, menu.OpenGatcha, 0f, -260f);
        SceneKit.Picture("GatchaGlow", gatchaButton.transform).gameObject.SetActive(false);
        menu.sparkGo = SceneKit.Picture("Spark", gatchaButton.transform, 40f, 40f).gameObject;
        menu.gatchaAccessButton = gatchaButton;

        // Both sound buttons sit at (-200, -380). Hiding SoundOff leaves SoundOn as the only one
        // visible at start, and soundButtons keeps them in the order off, on.
        Button soundOff = SceneKit.PushButton("SoundOff", ui, menu.PressSoundOff, -200f, -380f);
        Button soundOn = SceneKit.PushButton("SoundOn", ui, menu.PressSoundOn, -200f, -380f);
        soundOff.gameObject.SetActive(false);
        menu.soundButtons = new GameObject[] { soundOff.gameObject, soundOn.gameObject };

        // The drawer's buttons sit under the cog wheel and slide up out of it.
        Button cogWheel = SceneKit.PushButton("CogWheel", ui, menu.ClickCogWheel, 200f, -440f);
        // Both drawer buttons start at the same small offset under the cog wheel and are its
        // children, so they move with it. Each one is made non-interactable and hidden below.
        menu.FacebookButton = SceneKit.PushButton("StudioPage", cogWheel.transform, menu.GoToCyveTra, 0f, -0.8f);
        menu.SoundButton = SceneKit.PushButton("Sound", cogWheel.transform, menu.ToggleSound, 0f, -0.8f);
        foreach (Button drawerButton in new Button[] { menu.FacebookButton, menu.SoundButton })
        {
            drawerButton.interactable = false;
            drawerButton.gameObject.SetActive(false);
        }

        // MoreGamesScript is added before its button so PressMoreGames can be passed in.
        // moreSprites holds two sprites, with more_games at index 0 and more_games_new at index 1.
        GameObject moreGames = SceneKit.Node("MoreGamesHolder", ui, -200f, -260f);
        MoreGamesScript moreGamesScript = moreGames.AddComponent<MoreGamesScript>();
        moreGamesScript.moreGamesButton = SceneKit.PushButton("MoreGames", moreGames.transform, moreGamesScript.PressMoreGames);
        moreGamesScript.moreSprites = new Sprite[] { SceneKit.BlankSprite("more_games"), SceneKit.BlankSprite("more_games_new") };

        SceneKit.PushButton("GiveMoney", ui, menu.GiveMoney, -200f, 300f);
        // GiveReward takes an amount, so the lambda binds 1000 and the button gets a call with no
        // arguments.
        SceneKit.PushButton("GiveReward", ui, () => menu.GiveReward(1000), 0f, 300f);
        SceneKit.PushButton("ResetPlayerPrefs", ui, menu.ResetPlayerPrefs, 200f, 300f);

        // Both reward panels sit at y 200, one left at x -150 and one right at x 150, and each
        // carries its own ad location.
        menu.rewardCoinsPanel = RewardPanel(ui, "RewardCoins", "double_free_coins", "WatchCoinsVideo", "Double free coins", -150f);
        menu.rewardSuperPanel = RewardPanel(ui, "RewardSupercubes", "free_supercube", "WatchSupercubeVideo", "Free supercube", 150f);

        GameObject numCubes = SceneKit.Node("NumCubes", ui, 0f, -450f);
        SceneKit.Label("NumCubesLabel", numCubes.transform, "");
        // The slider spans 4 to 24. On every change, UpdateText is called and the new value is
        // dropped, and the NumCubesPlay button beside it at (150, -450) calls setNumCubes.Play.
        Slider slider = numCubes.AddComponent<Slider>();
        slider.minValue = 4f;
        slider.maxValue = 24f;
        SetNumCubesScript setNumCubes = numCubes.AddComponent<SetNumCubesScript>();
        slider.onValueChanged.AddListener(value => setNumCubes.UpdateText());
        SceneKit.PushButton("NumCubesPlay", ui, setNumCubes.Play, 150f, -450f);

        // The panel is stored as a GameObject and shares the gatchaButton, flyCoins and coin icon
        // made above.
        menu.gatchaPanel = SceneKit.GatchaPanel(ui, gatchaButton, flyCoins, SceneKit.CoinIcon(currency), null).gameObject;
        SceneKit.OutOfCoinsPanel(ui);
    }

    // A free-reward panel: its button plays the rewarded video of its ad location once one is ready.
    static GameObject RewardPanel(Transform parent, string name, string adLocation, string buttonName, string text, float x)
    {
        // The panel's height is fixed at y 200, and only x varies between the two calls.
        GameObject panel = SceneKit.Node(name, parent, x, 200f);
        RewardUnlockScript reward = panel.AddComponent<RewardUnlockScript>();
        reward.adLocation = adLocation;
        // Each panel's base reward is 25 coins, and CollectDoubleCoins pays twice that, so 50.
        reward.freeCoins = 25;
        SceneKit.Label(name + "Text", panel.transform, text, 0f, 30f);
        // The button calls WatchVideo, which plays the video only when rewardVideoReady is set and
        // otherwise shows the network warning.
        SceneKit.PushButton(buttonName, panel.transform, reward.WatchVideo, 0f, -30f);
        return panel;
    }

    /// <summary>
    /// Builds the shop: the currency counter, both sub-shop panels, then a ShopPanel with the
    /// buttons that open them or go home, and last a SkinManager node.
    /// </summary>
    static void Shop()
    {
        SceneKit.Essentials(new Vector3(0f, 0f, -10f), 5f);
        GameObject canvas = SceneKit.Canvas("ShopCanvas");
        Transform ui = canvas.transform;
        CurrencyTextManager currency = SceneKit.CurrencyCounter(ui, 0f, 440f);
        FlyCoinsScript flyCoins = SceneKit.FlyCoins(ui);

        // The sub-shops start before ShopScript, which then hides them until their buttons open them.
        GameObject cubeShopPanel = CubeShop(ui, flyCoins, SceneKit.CoinIcon(currency));
        GameObject backgroundShopPanel = BackgroundShop(ui);

        GameObject shopPanel = SceneKit.Node("ShopPanel", ui);
        ShopScript shop = canvas.AddComponent<ShopScript>();
        shop.shopPanel = shopPanel;
        shop.cubeShopPanel = cubeShopPanel;
        shop.backgroundShopPanel = backgroundShopPanel;
        // Reaches into the currency counter by position. Its fourth child must carry the Text, or
        // GetChild throws, or GetComponent returns null.
        shop.coinsNumText = currency.transform.GetChild(3).GetComponent<Text>();
        // The same array object goes to ShopScript here and to BackgroundShopScript as bgPrices,
        // so both read the same six prices and a write through one is seen by the other.
        shop.unlockPrice = backgroundPrices;
        SceneKit.PushButton("CubeShop", shopPanel.transform, shop.OpenCubeShop, 0f, 100f);
        SceneKit.PushButton("BackgroundShop", shopPanel.transform, shop.OpenBackgroundShop, 0f, -100f);
        SceneKit.PushButton("ShopHome", shopPanel.transform, shop.BackToMainMenu, -200f, 380f);

        SceneKit.Node("SkinManager", ui).AddComponent<SkinManager>();
    }

    // Child 0 scrolls the skins (copies of the shop image prefab: a spinning cube), child 1 marks the centre.
    static GameObject CubeShop(Transform ui, FlyCoinsScript flyCoins, GameObject coinIcon)
    {
        // The two empty children are created first, so their order stays 0 for the scroll and 1
        // for the centre.
        GameObject panel = SceneKit.Node("CubeShopPanel", ui);
        SceneKit.Node("CubeScroll", panel.transform);
        SceneKit.Node("CubeCenter", panel.transform);
        CubeShopScript cubeShop = panel.AddComponent<CubeShopScript>();
        cubeShop.allSkinPlaceholders = new List<GameObject>();
        cubeShop.allSkinNames = new List<string>();
        // One slot for each name that SkinNames returns.
        cubeShop.numSkins = SceneKit.SkinNames().Length;
        // The prefab is built once through the lambda: a ShopIdentifier on the image, plus a child
        // Cube with a MeshRenderer and a SpinObject at speed 45.
        cubeShop.shopImagePrefab = SceneKit.Prefab("CubeShopImage", image =>
        {
            image.AddComponent<ShopIdentifier>();
            GameObject cube = SceneKit.Node("Cube", image.transform);
            cube.AddComponent<MeshRenderer>();
            cube.AddComponent<SpinObject>().speed = 45f;
        });
        cubeShop.skinNameText = SceneKit.Label("CubeSkinName", panel.transform, "", 0f, 200f);
        SceneKit.PushButton("CubeLeft", panel.transform, cubeShop.MoveLeft, -200f, 0f);
        SceneKit.PushButton("CubeRight", panel.transform, cubeShop.MoveRight, 200f, 0f);
        // There are five action buttons. Play, rate and select all sit at (0, -200), on top of
        // each other, between the coin button at x -100 and the money button at x 100, and their
        // GameObjects are stored rather than their Buttons.
        cubeShop.coinBuyButton = SceneKit.PushButton("BuyCubeWithCoins", panel.transform, cubeShop.BuyWithCoins, -100f, -200f).gameObject;
        cubeShop.moneyBuyButton = SceneKit.PushButton("BuyCubeWithMoney", panel.transform, cubeShop.BuyWithIAP, 100f, -200f).gameObject;
        cubeShop.playButton = SceneKit.PushButton("PlayWithCube", panel.transform, cubeShop.PlayWithCube, 0f, -200f).gameObject;
        cubeShop.rateButton = SceneKit.PushButton("RateForCube", panel.transform, cubeShop.RateForSkin, 0f, -200f).gameObject;
        cubeShop.selectButton = SceneKit.PushButton("SelectCube", panel.transform, cubeShop.SelectCube, 0f, -200f).gameObject;
        SceneKit.PushButton("CubeShopBack", panel.transform, cubeShop.GoBack, -200f, 380f);
        Button gatchaButton = SceneKit.PushButton("CubeShopGatcha", panel.transform, cubeShop.LaunchGatcha, 0f, -380f);
        SceneKit.Picture("CubeShopGatchaGlow", gatchaButton.transform).gameObject.SetActive(false);
        // The gatcha panel is parented to the canvas ui, not to this panel, so hiding the cube
        // shop panel leaves the gatcha panel as it is.
        cubeShop.gatchaPanel = SceneKit.GatchaPanel(ui, gatchaButton, flyCoins, coinIcon, null).gameObject;
        return panel;
    }

    // Child 0 scrolls the backgrounds (copies of the shop image prefab), child 1 marks the centre.
    static GameObject BackgroundShop(Transform ui)
    {
        // As in CubeShop, the scroll node must stay child 0 and the centre node child 1.
        GameObject panel = SceneKit.Node("BackgroundShopPanel", ui);
        SceneKit.Node("BackgroundScroll", panel.transform);
        SceneKit.Node("BackgroundCenter", panel.transform);
        BackgroundShopScript backgroundShop = panel.AddComponent<BackgroundShopScript>();
        backgroundShop.allSkinPlaceholders = new List<GameObject>();
        backgroundShop.allSkinNames = new List<string>();
        // There are six slots, one per price, and slots 0 and 1 cost nothing.
        backgroundShop.numSkins = backgroundPrices.Length;
        backgroundShop.bgPrices = backgroundPrices;
        backgroundShop.shopImagePrefab = SceneKit.Prefab("BackgroundShopImage", image =>
        {
            image.AddComponent<Image>();
            image.AddComponent<ShopIdentifier>();
        });
        // Only slots 2 to 5 have buy sprites, so each array has 6 − 2 = 4 entries and slot i uses
        // index i − 2. For example, slot 2 costs 100 and gets buy_100_up and buy_100_down at index
        // 0.
        backgroundShop.buySpritesUp = new Sprite[backgroundPrices.Length - 2];
        backgroundShop.buySpritesDw = new Sprite[backgroundPrices.Length - 2];
        for (int i = 2; i < backgroundPrices.Length; i++)
        {
            backgroundShop.buySpritesUp[i - 2] = SceneKit.BlankSprite("buy_" + backgroundPrices[i] + "_up");
            backgroundShop.buySpritesDw[i - 2] = SceneKit.BlankSprite("buy_" + backgroundPrices[i] + "_down");
        }
        backgroundShop.skinNameText = SceneKit.Label("BackgroundName", panel.transform, "", 0f, 200f);
        SceneKit.PushButton("BackgroundLeft", panel.transform, backgroundShop.MoveLeft, -200f, 0f);
        SceneKit.PushButton("BackgroundRight", panel.transform, backgroundShop.MoveRight, 200f, 0f);
        // Uses the same five-button layout as the cube shop, with the background script's
        // handlers.
        backgroundShop.coinBuyButton = SceneKit.PushButton("BuyBackgroundWithCoins", panel.transform, backgroundShop.BuyWithCoins, -100f, -200f).gameObject;
        backgroundShop.moneyBuyButton = SceneKit.PushButton("BuyBackgroundWithMoney", panel.transform, backgroundShop.BuyWithIAP, 100f, -200f).gameObject;
        backgroundShop.playButton = SceneKit.PushButton("PlayWithBackground", panel.transform, backgroundShop.PlayWithBackground, 0f, -200f).gameObject;
        backgroundShop.rateButton = SceneKit.PushButton("RateForBackground", panel.transform, backgroundShop.RateForSkin, 0f, -200f).gameObject;
        backgroundShop.selectButton = SceneKit.PushButton("SelectBackground", panel.transform, backgroundShop.SelectBackground, 0f, -200f).gameObject;
        // The back button sits at the top left (-200, 380), the same place as ShopHome on the main
        // shop panel.
        SceneKit.PushButton("BackgroundShopBack", panel.transform, backgroundShop.GoBack, -200f, 380f);
        return panel;
    }
}
