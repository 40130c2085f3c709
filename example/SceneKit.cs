// The example's scene-building helpers: what every scene holds (camera, preloader check, scene loader), the
// panels several scenes share (currency counter, fly coins, gatcha, out of coins) and small factories.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    // Prefabs live outside the scenes; they are made once and made again after EngineHost.Reset destroys them.
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    // The main camera (tag MainCamera, orthographic), CheckForPreloader with the preloader prefab, and a SceneLoader.
    public static Camera Essentials(Vector3 cameraPosition, float orthographicSize)
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = cameraPosition;
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = orthographicSize;

        new GameObject("CheckForPreloader").AddComponent<CheckForPreloader>().PreloaderPrefab = Prefab("PreloaderPrefab", FillPreloader);
        new GameObject("SceneLoader").AddComponent<SceneLoader>();
        return camera;
    }

    // The root of a scene's UI: a hundredth of a world unit per UI unit, so a 1000-unit-tall panel fills the camera.
    public static GameObject Canvas(string name)
    {
        GameObject canvas = new GameObject(name);
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        return canvas;
    }

    public static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject node = new GameObject(name);
        if (parent != null) node.transform.SetParent(parent, false);
        node.transform.localPosition = new Vector3(x, y, 0f);
        return node;
    }

    public static Text Label(string name, Transform parent, string text, float x = 0f, float y = 0f)
    {
        Text label = Node(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // An image showing a blank sprite named after the object.
    public static Image Picture(string name, Transform parent, float x = 0f, float y = 0f)
    {
        Image image = Node(name, parent, x, y).AddComponent<Image>();
        image.sprite = BlankSprite(name.ToLowerInvariant());
        return image;
    }

    // A button (with its image) whose onClick calls the handler.
    public static Button PushButton(string name, Transform parent, UnityAction onClick, float x = 0f, float y = 0f)
    {
        Button button = Picture(name, parent, x, y).gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    public static Sprite BlankSprite(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    public static Material BlankMaterial(string name)
    {
        Material material = new Material();
        material.name = name;
        return material;
    }

    public static AudioClip BlankClip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    static AudioClip[] BlankClips(params string[] names)
    {
        AudioClip[] clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++) clips[i] = BlankClip(names[i]);
        return clips;
    }

    // A prefab made once (by fill) and kept out of the scenes.
    public static GameObject Prefab(string name, System.Action<GameObject> fill)
    {
        GameObject prefab;
        if (prefabs.TryGetValue(name, out prefab) && prefab != null) return prefab;
        prefab = EngineHost.CreatePrefab(name);
        fill(prefab);
        prefabs[name] = prefab;
        return prefab;
    }

    // The cube skins' names, from the sixth material of each CubeMaterials folder ("<skin>_locked"), as the shop reads them.
    public static string[] SkinNames()
    {
        List<string> names = new List<string>();
        for (int i = 0; Resources.LoadAll<Material>("CubeMaterials/" + i).Length > 5; i++)
            names.Add(Resources.LoadAll<Material>("CubeMaterials/" + i)[5].name.Split('_')[0]);
        return names.ToArray();
    }

    // Preloader, CurrencyManager, AudioManager (effects and random-cube sources) and GameServicesManager on the root;
    // CrossFader on a child with its own music source, since it fades and removes the sources of its object.
    static void FillPreloader(GameObject prefab)
    {
        prefab.AddComponent<Preloader>().noNetworkPrefab = Prefab("NoNetwork", warning => FillWarning(warning, "No network connection"));
        prefab.AddComponent<CurrencyManager>().loadingPrefab = Prefab("Loading", warning => FillWarning(warning, "Loading..."));
        AudioManager audio = prefab.AddComponent<AudioManager>();
        audio.effectsSource = prefab.AddComponent<AudioSource>();
        audio.randomCubeSource = prefab.AddComponent<AudioSource>();
        audio.uiBackForwardClips = BlankClips("ui_back", "ui_forward", "ui_confirm");
        audio.towerSpawnClip = BlankClip("tower_spawn");
        audio.pickupClip = BlankClip("pickup");
        audio.cubePopClip = BlankClip("cube_pop");
        audio.match2Clip = BlankClip("match_2");
        audio.match3Clip = BlankClip("match_3");
        audio.scMatchClips = BlankClips("super_match_0", "super_match_1", "super_match_2", "super_match_3");
        audio.randomClips = BlankClips("random_0", "random_1", "random_2", "random_3");
        audio.loseWinClips = BlankClips("lose", "win");
        audio.vsClip = BlankClip("versus");
        prefab.AddComponent<GameServicesManager>();

        GameObject music = Node("Music", prefab.transform);
        AudioSource musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = BlankClip("menu_music");
        musicSource.loop = true;
        musicSource.Play();
        music.AddComponent<CrossFader>().musicSource = musicSource;
    }

    // The no-network and loading notices: an image (child 0, which the game fades) and a line, gone after a while.
    static void FillWarning(GameObject warning, string text)
    {
        Picture(warning.name + "Image", warning.transform);
        Label(warning.name + "Text", warning.transform, text);
        warning.AddComponent<DestroyAfter>().time = 2f;
    }

    // Children 1 (supercubes) and 3 (coins) hold the texts CurrencyTextManager reads; the coin icon under the coins
    // is where fly coins land; the reward text shows "+N" for a while.
    public static CurrencyTextManager CurrencyCounter(Transform parent, float x, float y)
    {
        GameObject counter = Node("Currency", parent, x, y);
        Picture("SupercubeIcon", counter.transform, -200f, 0f);
        Label("Supercubes", counter.transform, "0", -150f, 0f);
        Picture("CoinsFrame", counter.transform, 100f, 0f);
        Text coins = Label("Coins", counter.transform, "00000", 150f, 0f);
        Picture("CoinIcon", coins.transform, -40f, 0f);
        Text reward = Label("RewardText", counter.transform, "", 150f, -60f);
        reward.gameObject.SetActive(false);
        CurrencyTextManager manager = counter.AddComponent<CurrencyTextManager>();
        manager.rewardText = reward.gameObject;
        return manager;
    }

    // The coin icon of a counter made by CurrencyCounter.
    public static GameObject CoinIcon(CurrencyTextManager counter)
    {
        return counter.transform.GetChild(3).GetChild(0).gameObject;
    }

    // Coins that fly from origin to target (set by the caller) and vanish; each spins on its way.
    public static FlyCoinsScript FlyCoins(Transform parent)
    {
        GameObject holder = Node("FlyCoins", parent);
        FlyCoinsScript flyCoins = holder.AddComponent<FlyCoinsScript>();
        flyCoins.origin = Node("FlyCoinsOrigin", holder.transform);
        flyCoins.target = Node("FlyCoinsTarget", holder.transform);
        flyCoins.coinPrefab = Prefab("FlyCoin", coin =>
        {
            coin.AddComponent<MeshRenderer>().material = BlankMaterial("coin");
            coin.AddComponent<FlyCoinSpin>();
        });
        return flyCoins;
    }

    // The gatcha panel, active and out of view (y 600) until a button drops it in. Child 1 (the cube image) is where
    // Preloader puts the loading notice of a spin-again video. accessButton's child 0 is the glow the gatcha turns on
    // with 200+ coins; flyCoins and currencyCoin make coins fly to the counter; notEnoughCoins is the end panel's warning.
    public static GatchaScript GatchaPanel(Transform parent, Button accessButton, FlyCoinsScript flyCoins, GameObject currencyCoin, GameObject notEnoughCoins)
    {
        GameObject panel = Node("GatchaPanel", parent, 0f, 600f);
        GatchaScript gatcha = panel.AddComponent<GatchaScript>();
        gatcha.spinBeam = Picture("SpinBeam", panel.transform).gameObject;
        gatcha.cubeImage = Picture("CubeImage", panel.transform, 0f, 80f);
        gatcha.winText = Label("WinText", panel.transform, "You win", 0f, 250f);
        GameObject bonus = Picture("BonusCoins", panel.transform, 0f, -60f).gameObject;
        Label("BonusCoinsText", bonus.transform, "");
        bonus.SetActive(false);
        gatcha.variableGo = bonus;

        gatcha.launchButton = PushButton("GatchaLaunch", panel.transform, gatcha.PressLaunchGatcha, 0f, -180f);
        gatcha.gatchaButton = PushButton("GatchaStop", panel.transform, gatcha.PressGatch, 0f, -180f);
        gatcha.okButton = PushButton("GatchaOk", panel.transform, gatcha.PressOk, 80f, -180f);
        gatcha.spinAgainButton = PushButton("GatchaSpinAgain", panel.transform, gatcha.PressSpinAgain, -80f, -180f);
        gatcha.backButton = PushButton("GatchaExit", panel.transform, gatcha.PressExit, 200f, 250f);
        gatcha.gatchaButton.gameObject.SetActive(false);
        gatcha.okButton.gameObject.SetActive(false);
        gatcha.spinAgainButton.gameObject.SetActive(false);

        gatcha.particleEFX = Prefab("GatchaParticles", particles => particles.AddComponent<DestroyAfter>().time = 1f);
        gatcha.flyCoinGo = flyCoins == null ? null : flyCoins.gameObject;
        gatcha.currencyCoin = currencyCoin;
        gatcha.notEnoughCoins = notEnoughCoins;
        gatcha.gatchaAccessButton = accessButton;
        gatcha.colorArr = new Color[]
        {
            ColorConverter.RGBToFloat(223, 98, 117), ColorConverter.RGBToFloat(240, 170, 90), ColorConverter.RGBToFloat(245, 225, 110),
            ColorConverter.RGBToFloat(140, 210, 130), ColorConverter.RGBToFloat(131, 194, 231)
        };
        gatcha.skinNamesArr = SkinNames();
        gatcha.cubeSprites = new Sprite[gatcha.skinNamesArr.Length];
        for (int i = 0; i < gatcha.cubeSprites.Length; i++) gatcha.cubeSprites[i] = BlankSprite(gatcha.skinNamesArr[i] + "_cube");
        gatcha.unkownSprite = BlankSprite("unknown_cube");
        return gatcha;
    }

    // The out-of-coins panel, above the view (local y 650) until it drops in.
    public static OutOfCoinsPanelScript OutOfCoinsPanel(Transform parent)
    {
        GameObject panel = Node("OutOfCoinsPanel", parent, 0f, 650f);
        OutOfCoinsPanelScript outOfCoins = panel.AddComponent<OutOfCoinsPanelScript>();
        Label("OutOfCoinsTitle", panel.transform, "Out of coins", 0f, 150f);
        PushButton("WatchVideo", panel.transform, outOfCoins.WatchVideo, 0f, 50f);
        PushButton("BuyCoins", panel.transform, outOfCoins.BuyCoins, 0f, -50f);
        PushButton("OutOfCoinsCancel", panel.transform, outOfCoins.Cancel, -100f, -150f);
        PushButton("OutOfCoinsHome", panel.transform, outOfCoins.GoHome, 100f, -150f);
        outOfCoins.comingSoonMessage = Label("ComingSoon", panel.transform, "Coming soon", 0f, -100f).gameObject;
        outOfCoins.comingSoonMessage.SetActive(false);
        return outOfCoins;
    }
}
