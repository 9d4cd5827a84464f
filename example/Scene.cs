// The game's scene, built in code as the Unity scene would hold it: the objects the scripts find by
// name or are handed in their fields, with their tags, components and wiring. Art is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Every UI object gets a RectTransform ahead of its other components; with worldPositionStays
    /// false, a child keeps its local position under the parent rather than its world position.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, params Type[] types)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A panel is an Image sized to the whole screen, shown or hidden only after all its components
    /// have been added.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active, params Type[] types)
    {
        var go = Ui(name, parent, new[] { typeof(Image) }.Concat(types).ToArray());
        ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Listeners run in the order given, so PlayButton below hides the menu and shows the game
    /// panel before gui.Play runs.
    /// </summary>
    static Button Click(string name, GameObject parent, params UnityEngine.Events.UnityAction[] actions)
    {
        var b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (var a in actions) b.onClick.AddListener(a);
        return b;
    }

    static GameObject World(string name, string tag, Vector3 position, params Type[] types)
    {
        var go = new GameObject(name, types) { tag = tag };
        go.transform.position = position;
        return go;
    }

    public static void Build()
    {
        var camera = World("Main Camera", "MainCamera", new Vector3(0, 0, -10), typeof(Camera));
        var controllerObject = new GameObject("GameController", typeof(GameControllerScript));
        var controller = controllerObject.GetComponent<GameControllerScript>();
        new GameObject("EventManager", typeof(EventManager));

        // Sound
        var soundObject = new GameObject("SoundManager", typeof(SoundManager), typeof(SoundManagerComponent));
        // Each source object is named after its clip, and SoundManager finds sources by object
        // name, so these names are what PlayMusic and PlaySoundByObject must be given.
        AudioSource Source(string n)
        {
            var s = new GameObject(n, typeof(AudioSource)).GetComponent<AudioSource>();
            s.transform.SetParent(soundObject.transform);
            s.clip = new AudioClip { name = n };
            return s;
        }
        var sound = soundObject.GetComponent<SoundManager>();
        sound.Music = new[] { Source("BackgroundMusic") };
        sound.Sounds = new[] { Source("Cube Up - ScoreUp"), Source("Cube Up - ExplosionShip") };
        var icons = soundObject.GetComponent<SoundManagerComponent>();
        icons.MusicOn = new Sprite { name = "MusicOn" };
        icons.MusicOff = new Sprite { name = "MusicOff" };
        icons.SoundOn = new Sprite { name = "SoundOn" };
        icons.SoundOff = new Sprite { name = "SoundOff" };
        // These unit ids are what AdManager.Start passes when it creates and loads its adverts.
        var ads = new GameObject("AdManager", typeof(AdManager)).GetComponent<AdManager>();
        ads.InterstitialUnitId = "interstitial-unit";
        ads.VideoUnitId = "video-unit";

        // World
        // Small distances: the ship's speed (Speed times its distance) must leave the pull of -10 the
        // stronger, so that it falls when the finger is lifted.
        var planet = World("Planet", "Untagged", Vector3.zero, typeof(GravityAttractor), typeof(CircleCollider2D)).GetComponent<GravityAttractor>();
        // The planet's surface at radius 0.1, the Orbit ring at 0.27 and the player starting at
        // height 0.2 put the ship between the two.
        planet.GetComponent<CircleCollider2D>().radius = 0.1f;
        var orbit = World("Orbit", "Orbit", Vector3.zero, typeof(InvertCircleCollider));
        orbit.GetComponent<InvertCircleCollider>().Radius = 0.27f;
        // Kinematic, so this body never moves under gravity or contacts.
        orbit.GetComponent<Rigidbody2D>().isKinematic = true;
        var player = World("Player", "Player", new Vector3(0, 0.2f, 0), typeof(Rigidbody2D), typeof(CircleCollider2D),
            typeof(PlayerController), typeof(GravityBody), typeof(CollisionWithThorn));
        var pc = player.GetComponent<PlayerController>();
        pc.Attractor = planet;
        // Ship i takes type i, costs[i] and lives[i]: the third ship, index 2, costs 300 and has 3
        // lives.
        int[] costs = { 0, 100, 300, 600, 1000 }, lives = { 2, 3, 3, 4, 5 };
        pc.Ships = Enumerable.Range(0, 5).Select(i =>
        {
            var ship = ScriptableObject.CreateInstance<SpaceShipObject>();
            ship.SpaceShipName = (AnimatorController.TypeShip)i;
            ship.Coast = costs[i];
            ship.MaxLives = lives[i];
            return ship;
        }).ToArray();
        // The PlayerController and the GravityBody are handed the same planet.
        player.GetComponent<GravityBody>().attractor = planet;
        // CollisionWithThorn gets the player's own circle collider.
        player.GetComponent<CollisionWithThorn>().Collider = player.GetComponent<CircleCollider2D>();
        // Two rocks tagged Crag sit below the planet, at heights -0.2 and -0.3.
        foreach (var (n, y) in new[] { ("Rock", -0.2f), ("Rock2", -0.3f) })
            World(n, "Crag", new Vector3(0, y, 0), typeof(PolygonCollider2D), typeof(SpriteRenderer), typeof(ObstacleController));
        // The gate and the Destroyer sit on either side of the planet, 0.25 out along the x axis.
        World("Gate", "Untagged", new Vector3(0.25f, 0, 0), typeof(CircleCollider2D), typeof(LevelUp));
        World("Destroyer", "Destroyer", new Vector3(-0.25f, 0, 0), typeof(CircleCollider2D));
        var cometPath = World("CometPath", "Untagged", Vector3.zero);
        // The comet's path object is turned 45 degrees about z; the comet gets it as its Parent,
        // along with its flight size and speed.
        cometPath.transform.eulerAngles = new Vector3(0, 0, 45);
        var comet = World("Comet", "Untagged", Vector3.zero, typeof(Animator), typeof(CircleCollider2D), typeof(CometController)).GetComponent<CometController>();
        comet.Parent = cometPath;
        comet.FlyDirection = 1;
        comet.Width = 0.6f;
        comet.Height = 0.45f;
        comet.Speed = 20;
        // The menu ships sit near height 8, well away from the planet, and each is attracted to
        // MenuShips rather than to the planet.
        var menuShips = World("MenuShips", "Untagged", new Vector3(0, 8, 0), typeof(TopShips)).GetComponent<TopShips>();
        foreach (var (n, x, y) in new[] { ("MenuShip1", 1f, 8.5f), ("MenuShip2", -1f, 7.5f) })
            World(n, "Untagged", new Vector3(x, y, 0), typeof(ShipScriptTop)).GetComponent<ShipScriptTop>().attractor = menuShips;

        // UI
        var canvas = Ui("Canvas", null);
        var gui = new GameObject("GUI", typeof(GUIController)).GetComponent<GUIController>();
        gui.MessageForShare = " points in my last run! My best: ";
        var menu = Panel("MainMenuPanel", canvas, true, typeof(PanelAnimation));
        // GamePanel and DeathPanel are also built active and carry InGameSleep, like the shop
        // panels.
        var game = Panel("GamePanel", canvas, true, typeof(ScoreUpAnimation), typeof(PanelAnimation), typeof(InGameSleep));
        var scoreUp = game.GetComponent<ScoreUpAnimation>();
        scoreUp.ScoreTextTransform = (RectTransform)Label("ScoreText", game, "0").transform;
        scoreUp.ScoreTextCornerTransform = (RectTransform)Label("CornerScoreText", game, "0").transform;
        // Both score labels start at 0; the corner copy sits at (150, 290) from its anchor.
        scoreUp.ScoreTextCornerTransform.anchoredPosition = new Vector2(150, 290);
        var livesGroup = Ui("LivesGroup", game);
        // The life icon template has no parent and is inactive; GameControllerScript is handed it
        // as LivePrefab, alongside the empty LivesGroup made just above.
        var livePrefab = Ui("LiveIcon", null, typeof(Image));
        livePrefab.SetActive(false);
        var death = Panel("DeathPanel", canvas, true, typeof(PanelAnimation), typeof(InGameSleep));
        Label("FinalScore", death);
        Label("HighScore", death);
        Label("DeathCoin", death);
        Click("RetryButton", death, gui.Retry);
        Click("ShareButton", death, gui.ShareButton);
        // Builds one hidden sound panel; settings and pause each get their own copy, both wired to
        // the same SoundManagerComponent, so a slider or button in either changes the same volumes
        // and mutes.
        GameObject SoundCanvas(string n)
        {
            var c = Panel(n, canvas, false, typeof(PanelAnimation));
            Click("MusicButton", c, icons.MuteMusic);
            Click("SoundButton", c, icons.MuteSound);
            Ui("MusicSlider", c, typeof(Slider)).GetComponent<Slider>().onValueChanged.AddListener(icons.SetMusicVolume);
            Ui("SoundSlider", c, typeof(Slider)).GetComponent<Slider>().onValueChanged.AddListener(icons.SetSoundVolume);
            return c;
        }
        var settings = SoundCanvas("CanvasBackgroundFromSetting");
        Click("CloseSettingsButton", settings, () => settings.SetActive(false));
        var pause = SoundCanvas("CanvasBackgroundFromPause");
        // Continue hides the pause panel before gui.ContinueGame runs; Pause calls gui.PauseGame
        // before showing it.
        Click("ContinueButton", pause, () => pause.SetActive(false), gui.ContinueGame);
        Click("PauseButton", game, gui.PauseGame, () => pause.SetActive(true));

        // Shop
        // The shop panels run their Awake and Start at launch, then hide (InGameSleep).
        var shopPanel = Panel("ShopPanel", canvas, true, typeof(PanelAnimation), typeof(ShopController), typeof(ToggleGroup), typeof(InGameSleep));
        shopPanel.GetComponent<PanelAnimation>().isShopPanel = true;
        var shop = shopPanel.GetComponent<ShopController>();
        shop.Coins = Label("Coins", shopPanel).gameObject;
        shop.CoinsTextByCoinsPanel = Label("CoinsByCoinsPanel", Ui("CoinsPanel", shopPanel));
        var buyCoins = Panel("BuyCoinsPanel", canvas, true, typeof(PanelAnimation), typeof(InGameSleep));
        shop.BuyCoinsPanel = buyCoins.transform;
        shop.CoinsTextByBuyCoinsPanel = Label("CoinsByBuyCoinsPanel", buyCoins);
        // Makes a toggle carrying a ShopSpaceShip for the given ship index, with a child checkmark
        // whose ToggleSpriteSwap is handed the toggle, the checkmark and a new cost label; the
        // checkmark comes back through the out parameter.
        Toggle ShopToggle(string n, GameObject parent, int ship, out GameObject checkmark)
        {
            var go = Ui(n, parent, typeof(Image), typeof(Toggle), typeof(ShopSpaceShip));
            go.GetComponent<ShopSpaceShip>().Ship = ship;
            checkmark = Ui(n + "Checkmark", go, typeof(Image));
            var swap = checkmark.AddComponent<ToggleSpriteSwap>();
            swap.TargetToggle = go.GetComponent<Toggle>();
            swap.Checkmark = checkmark;
            swap.CostText = Label(n + "Cost", go);
            return swap.TargetToggle;
        }
        // Ship1 to Ship5 hold ship indices 0 to 4 and share the shop's ToggleGroup; each card
        // reuses the cost label ShopToggle made and gets its own lives label, and the first
        // checkmark becomes ClickedChekmark.
        shop.Toggles = Enumerable.Range(0, 5).Select(i =>
        {
            var toggle = ShopToggle("Ship" + (i + 1), shopPanel, i, out var checkmark);
            toggle.group = shopPanel.GetComponent<ToggleGroup>();
            var card = toggle.GetComponent<ShopSpaceShip>();
            card.Cost = checkmark.GetComponent<ToggleSpriteSwap>().CostText;
            card.Lives = Label("Ship" + (i + 1) + "Lives", toggle.gameObject);
            if (i == 0) shop.ClickedChekmark = checkmark;
            return toggle;
        }).ToArray();
        // BuyButton and BuyCoinsButton both call shop.Buy; only the first is kept as
        // shop.BuyButton.
        shop.BuyButton = Click("BuyButton", shopPanel, shop.Buy);
        Click("SelectButton", shopPanel, shop.SelectShip);
        Click("CloseShopButton", shopPanel, () => shopPanel.SetActive(false), () => menu.SetActive(true));
        // The coin pack reuses ShopToggle with ship index 0 but joins neither shop.Toggles nor the
        // ToggleGroup; its checkmark also carries the Purchaser, whose cost label starts as Price.
        ShopToggle("CoinPack", buyCoins, 0, out var packCheckmark);
        var purchaser = packCheckmark.AddComponent<Purchaser>();
        purchaser.Cost = Label("Cost", packCheckmark, "Price");
        Click("BuyCoinsButton", buyCoins, shop.Buy);
        Click("RestoreButton", buyCoins, purchaser.RestorePurchases);
        Click("CloseBuyCoinsButton", buyCoins, () => buyCoins.SetActive(false));

        // Menu
        Click("PlayButton", menu, () => menu.SetActive(false), () => game.SetActive(true), gui.Play);
        Click("ShopButton", menu, () => menu.SetActive(false), () => shopPanel.SetActive(true));
        Click("SettingsButton", menu, () => settings.SetActive(true));
        Click("ArtistButton", menu, gui.ArtistButton);
        Click("FeedbackButton", menu, gui.FeedbackButton);

        // These references are set last, once every panel they name exists.
        gui.CanvasBackgroundFromSetting = settings;
        gui.CanvasBackgroundFromPause = pause;
        gui.DeathPanel = death.transform;
        gui.GamePanel = game.transform;
        controller.MainMenuPanel = menu;
        controller.GamePanel = game;
        controller.LivesGroup = livesGroup;
        controller.LivePrefab = livePrefab;
    }
}
