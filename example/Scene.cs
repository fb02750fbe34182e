// The example's Unity part: builds in code what the game's scene and its assets hold (config and theme assets,
// prefabs, the scene's objects and the inspector's wiring), with blank placeholder art.
using SnakeColorRun;
using TouchScript.Gestures.TransformGestures;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the objects Program drives or inspects: the UI and its screens, the snake and its gesture,
/// the settings menu and the two start-screen markers.
/// </summary>
public sealed class Scene
{
    /// <summary>
    /// The same array becomes the config's colorTags and, index by index, the theme's blockColors,
    /// so every tag the config names has a colour.
    /// </summary>
    public static readonly string[] ColorTags = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };

    public GamePlayConfig config;
    public ThemeConfig theme;
    public GameManager game;
    public SnakeController snake;
    public ScreenTransformGesture gesture;
    public Camera camera;
    public GameUI ui;
    public SettingMenu settings;
    public GameObject noAdsOffer, premiumMark;

    /// <summary>Call after Host.Reset; the next Host.Frame loads the scene.</summary>
    public static Scene Build()
    {
        var s = new Scene();
        s.config = BuildConfig();
        s.theme = BuildTheme(s.config);

        // Tagged MainCamera so tag lookups find it; it stands 10 units back along z from the
        // origin.
        var cameraGo = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraGo.transform.position = new Vector3(0, 0, -10);
        s.camera = cameraGo.AddComponent<Camera>();
        cameraGo.AddComponent<MainCamera>();
        // Left unreferenced here; Program.Show finds it by this name to count the snake's nodes,
        // so it must exist and stay active.
        new GameObject(SnakeController.SnakeNodesHolder);
        var player = new GameObject("Player") { tag = "Player" };
        s.snake = player.AddComponent<SnakeController>();
        // The gesture sits on the player object; Program's steer command drags it.
        s.gesture = player.AddComponent<ScreenTransformGesture>();

        var controller = new GameObject("GameController") { tag = "GameController" };
        s.game = controller.AddComponent<GameManager>();
        // One entry per mode, each with its own level prefab: ClassicGame for Breaker,
        // SurvivalGame for Survivor.
        s.game.gameModeGenerators = new[]
        {
            new GameManager.GameModeGenerator { mode = GameMode.Breaker, levelPrefab = Level<ClassicGame>("ClassicGame", s.config) },
            new GameManager.GameModeGenerator { mode = GameMode.Survivor, levelPrefab = Level<SurvivalGame>("SurvivalGame", s.config) },
        };
        s.game.themeManager = controller.AddComponent<ThemeManager>();
        s.game.themeManager.themeSettings = new[] { new ThemeManager.ThemeSetting { theme = s.theme } };
        s.game.leaderboardManager = controller.AddComponent<LeaderboardManager>();
        // Each mode gets its own Android leaderboard id; both submission scales are 1.
        s.game.leaderboardManager.leaderboards = new[]
        {
            new LeaderboardManager.LeaderboardSetting { gameMode = GameMode.Breaker, androidLeaderboardId = "breaker_board", androidScoreSubmissionScale = 1, iOSScoreSubmissionScale = 1 },
            new LeaderboardManager.LeaderboardSetting { gameMode = GameMode.Survivor, androidLeaderboardId = "survivor_board", androidScoreSubmissionScale = 1, iOSScoreSubmissionScale = 1 },
        };
        s.game.adsManager = controller.AddComponent<AdsManager>();
        s.game.iapManager = controller.AddComponent<IAPManager>();
        s.game.socialManager = controller.AddComponent<SocialManager>();
        controller.AddComponent<PaperPlaneTools.RateBoxPrefabScript>();

        BuildUI(s);
        return s;
    }

    static GamePlayConfig BuildConfig()
    {
        var c = ScriptableObject.CreateInstance<GamePlayConfig>();
        c.name = "GamePlayConfig";
        c.numRunningLanes = 5;
        c.numColors = 4;
        c.colorTags = ColorTags;
        // Every GameState value gets a running-time range and item weights; Normal, for example,
        // runs 3 to 5 with Food and Block weighted 3 and 2.
        c.stateSettings = new[]
        {
            State(GameState.Normal, 3, 5, Weight(ItemType.Food, 3), Weight(ItemType.Block, 2)),
            State(GameState.Barrier, 3, 4, Weight(ItemType.Block, 2), Weight(ItemType.Line, 1)),
            State(GameState.PreTunel, 1, 2, Weight(ItemType.Food, 1), Weight(ItemType.Block, 1)),
            State(GameState.Tunnel, 2, 3, Weight(ItemType.Food, 1), Weight(ItemType.Block, 1)),
            State(GameState.PosTunnel, 1, 2, Weight(ItemType.Food, 1), Weight(ItemType.Block, 1)),
        };
        c.bossTimePeriod = 2;
        c.initialSnakeLength = 4;
        c.speedUpPeriod = 5;
        c.speedMultiplier = 1.2f;
        c.blockBreakScore = 1;
        c.rainbowFoodProbability = 0.1f;
        c.itemDensity = 0.3f;
        c.itemDensityUpPeriod = 5;
        c.itemDensityMultiplier = 1.05f;
        return c;
    }

    /// <summary>
    /// The params weights array becomes itemWeights as is, so a call with no weights gives an empty
    /// array, not null.
    /// </summary>
    static GamePlayConfig.StateSetting State(GameState state, float min, float max, params GamePlayConfig.ItemWeight[] weights)
    {
        return new GamePlayConfig.StateSetting { state = state, minRunningTime = min, maxRunningTime = max, itemWeights = weights };
    }

    static GamePlayConfig.ItemWeight Weight(ItemType item, int weight)
    {
        return new GamePlayConfig.ItemWeight { item = item, weight = weight };
    }

    static ThemeConfig BuildTheme(GamePlayConfig config)
    {
        var t = ScriptableObject.CreateInstance<ThemeConfig>();
        t.name = "Classic";
        t.blockColors = new ColorTag[ColorTags.Length];
        // Placeholder colours come from the index alone: red is 1 for even i, green 0.25 or 0.75
        // by (i / 2) % 2 with integer division, blue i / 5; so i = 0 gives (1, 0.25, 0), i = 3
        // gives (0, 0.75, 0.6) and i = 5 gives (0, 0.25, 1).
        for (int i = 0; i < ColorTags.Length; i++)
            t.blockColors[i] = new ColorTag { tag = ColorTags[i], color = new Color((i + 1) % 2, (i / 2) % 2 * 0.5f + 0.25f, i / 5f) };
        t.backgroundPrefab = Background();
        t.snakeNodePrefab = SnakeNode();
        t.gameSoundPrefab = GameSound();
        // Line items reuse the block builder with unbreakable set, which changes the prefab's
        // name, tag and sprite layout.
        t.itemSetting = new[]
        {
            new ThemeConfig.ItemSetting { item = ItemType.Food, prefab = Food() },
            new ThemeConfig.ItemSetting { item = ItemType.Block, prefab = Block("Block", false) },
            new ThemeConfig.ItemSetting { item = ItemType.Line, prefab = Block("Line", true) },
        };
        // One tunnel prefab serves both modes; its prefabHeight of 4 matches the itemHeight of 4
        // that Tunnel gives its ItemAutoDestroy.
        var tunnel = Tunnel();
        t.modeSetting = new[]
        {
            new ThemeConfig.GameModeStateSetting { mode = GameMode.Breaker, stateSetting = new[] { new ThemeConfig.StateSetting { state = GameState.Tunnel, prefab = tunnel, prefabHeight = 4 } } },
            new ThemeConfig.GameModeStateSetting { mode = GameMode.Survivor, stateSetting = new[] { new ThemeConfig.StateSetting { state = GameState.Tunnel, prefab = tunnel, prefabHeight = 4 } } },
        };
        return t;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // worldPositionStays false keeps the new object's local position at zero, so it sits at
        // its parent's position; true would keep it at the world origin instead.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Level<T>(string name, GamePlayConfig config) where T : LevelGenerator
    {
        var level = Host.Prefab(name);
        var generator = level.AddComponent<T>();
        generator.config = config;
        // Generated items go under the level's Items child, and generation starts at an offset of
        // -6.
        generator.itemParent = Child(level, "Items").transform;
        generator.initialGeneratingOffset = -6;
        return level;
    }

    static GameObject Background()
    {
        var bg = Host.Prefab("Background");
        // Three layers scroll at their own speeds: the root at 0.5 with 10-unit tiles, Stars at
        // 0.1, Strip at 1 with 2-unit tiles.
        var scroller = bg.AddComponent<BackgroundScroller>();
        scroller.scrollSpeed = 0.5f;
        scroller.tileSizeZ = 10;
        var stars = Child(bg, "Stars");
        // Each renderer gets its own new Material rather than a shared one.
        stars.AddComponent<SpriteRenderer>().sharedMaterial = new Material();
        stars.AddComponent<OffsetScroller>().scrollSpeed = 0.1f;
        var strip = Child(bg, "Strip");
        strip.AddComponent<SpriteRenderer>().sharedMaterial = new Material();
        var stripScroller = strip.AddComponent<StripScroller>();
        stripScroller.scrollSpeed = 1;
        stripScroller.tileSizeZ = 2;
        return bg;
    }

    static ColorSprite Sprite(GameObject go)
    {
        var colorSprite = go.AddComponent<ColorSprite>();
        // Adds the renderer and wires it into the ColorSprite; the rainbow sprite is a blank named
        // placeholder.
        colorSprite.spriteRenderer = go.AddComponent<SpriteRenderer>();
        colorSprite.rainbowSprite = new Sprite { name = "Rainbow" };
        return colorSprite;
    }

    static GameObject Effect(string name)
    {
        var effect = Host.Prefab(name);
        var particles = effect.AddComponent<ColorParticles>();
        // The particle system lives on a Particles child and is the only entry ColorParticles
        // gets.
        particles.particleSystems = new[] { Child(effect, "Particles").AddComponent<ParticleSystem>() };
        return effect;
    }

    static GameObject SnakeNode()
    {
        var node = Host.Prefab("SnakeNode");
        node.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        var colorSprite = Sprite(node);
        node.AddComponent<CircleCollider2D>();
        node.AddComponent<Rigidbody2D>();
        var snakeNode = node.AddComponent<SnakeNode>();
        snakeNode.colorSprite = colorSprite;
        // Effect builds a new prefab on every call, so each node and block prefab gets its own
        // copy of its effects.
        snakeNode.destroyEffect = Effect("NodeEffect");
        return node;
    }

    static GameObject Food()
    {
        var food = Host.Prefab("Food");
        food.AddComponent<ColorFood>().colorSprite = Sprite(food);
        var collider = food.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = 0.3f;
        food.AddComponent<ItemAutoDestroy>().itemHeight = 1;
        return food;
    }

    static GameObject Block(string name, bool unbreakable)
    {
        var block = Host.Prefab(name);
        var colorBlock = block.AddComponent<ColorBlock>();
        // An unbreakable block is tagged Unbreakable on its root and draws its sprite on an Avatar
        // child; a breakable one draws on itself.
        if (unbreakable) block.tag = "Unbreakable";
        colorBlock.colorSprite = Sprite(unbreakable ? Child(block, "Avatar") : block);
        colorBlock.destroyEffect = Effect("BlockEffect");
        colorBlock.destroyEffectRainbow = RainbowEffect();
        block.AddComponent<CircleCollider2D>().isTrigger = true;
        block.AddComponent<ItemAutoDestroy>().itemHeight = 1;
        return block;
    }

    /// <summary>Sparks thrown out at random, gone after a second.</summary>
    static GameObject RainbowEffect()
    {
        var spark = Host.Prefab("Spark");
        spark.AddComponent<SpriteRenderer>();
        spark.AddComponent<Rigidbody2D>();
        spark.AddComponent<RandomColor>().altColors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        var force = spark.AddComponent<RandomForce>();
        // Each spark gets an impulse of 1 to 3 at any angle up to 360, a scale of 0.2 to 0.4 and
        // one of three pure colours, and is destroyed after 1 second.
        force.minValue = 1;
        force.maxValue = 3;
        force.maxAngle = 360;
        force.forceMode = ForceMode2D.Impulse;
        var scale = spark.AddComponent<RandomScale>();
        scale.minValue = 0.2f;
        scale.maxValue = 0.4f;
        spark.AddComponent<AutoDestroy>().destroyDelay = 1;

        var effect = Host.Prefab("RainbowEffect");
        var sparks = effect.AddComponent<RandomInstances>();
        sparks.prefab = spark;
        // The effect spawns 3 to 6 sparks and destroys itself after 1 second too.
        sparks.minValue = 3;
        sparks.maxValue = 6;
        effect.AddComponent<AutoDestroy>().destroyDelay = 1;
        return effect;
    }

    static GameObject Tunnel()
    {
        var tunnel = Host.Prefab("Tunnel");
        // Two trigger walls, 5 units apart at local x -0.5 and 4.5, sit at y 2, half the tunnel's
        // height of 4; each carries SnakeNodeDestroyer.
        foreach (var x in new[] { -0.5f, 4.5f })
        {
            var wall = Child(tunnel, "Wall");
            wall.transform.localPosition = new Vector3(x, 2, 0);
            wall.AddComponent<CircleCollider2D>().isTrigger = true;
            wall.AddComponent<SnakeNodeDestroyer>();
        }
        tunnel.AddComponent<ItemAutoDestroy>().itemHeight = 4;
        return tunnel;
    }

    static GameObject GameSound()
    {
        var sound = Host.Prefab("GameSound");
        var manager = sound.AddComponent<SoundManager>();
        manager.foodCollectSound = Audio<RandomAudio>(sound, "FoodCollect");
        manager.rainbowCollectSound = Audio<RandomAudio>(sound, "RainbowCollect");
        manager.blockSuccessSound = Audio<RandomAudio>(sound, "BlockSuccess");
        manager.blockFailedSound = Audio<RandomAudio>(sound, "BlockFailed");
        // This runs before Music, SnakeSound, GameOver and ReviveSound are added, so only the four
        // collect and block sounds get two alternate clips and a pitch range of 0.9 to 1.1.
        foreach (var random in sound.GetComponentsInChildren<RandomAudio>())
        {
            random.altClips = new[] { new AudioClip { name = random.name + "1" }, new AudioClip { name = random.name + "2" } };
            random.minPitch = 0.9f;
            random.maxPitch = 1.1f;
        }
        manager.backgroundMusic = Audio<AudioSource>(sound, "Music");
        manager.snakeSound = Audio<SnakeRunningSound>(sound, "SnakeSound");
        manager.snakeSound.pitchBySpeedScale = 20;
        manager.gameOverSound = Audio<AudioSource>(sound, "GameOver");
        manager.gameReviveSound = Audio<AudioSource>(sound, "ReviveSound");
        return sound;
    }

    static T Audio<T>(GameObject parent, string name) where T : Component
    {
        var go = Child(parent, name);
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = name };
        // Every child first gets an AudioSource with a clip named after it; when T is AudioSource,
        // GetComponent returns that source, otherwise T is added beside it.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static AnimatedButton Button(GameObject parent, string name, UnityAction onClick)
    {
        return Button(Child(parent, name), onClick);
    }

    static AnimatedButton Button(GameObject go, UnityAction onClick)
    {
        // Each button gets an Image and an Animator next to its AnimatedButton; the click handler
        // is added as a listener.
        go.AddComponent<Image>();
        go.AddComponent<Animator>();
        var button = go.AddComponent<AnimatedButton>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>The mode's name with its best score and rank, redrawn each time the mode is shown.</summary>
    static GameObject ModeIndicator(GameObject parent, string mode)
    {
        // The indicator is a label showing the mode's name, with a BestScore child showing the
        // best score and a Rank child under that for the rank.
        var indicator = Label(parent, mode + "Mode", mode).gameObject;
        var best = Label(indicator, "BestScore", "");
        var bestScore = best.gameObject.AddComponent<ScoreText>();
        bestScore.showBestScore = true;
        bestScore.rankText = Label(best.gameObject, "Rank", "");
        return indicator;
    }

    static void BuildUI(Scene s)
    {
        var canvas = new GameObject("Canvas");
        var ui = s.ui = canvas.AddComponent<GameUI>();
        var start = ui.gameStartUI = Child(canvas, "StartScreen");
        var play = ui.gamePlayUI = Child(canvas, "PlayScreen");
        var over = ui.gameOverUI = Child(canvas, "GameOverScreen");
        // Only the start screen is active at first; Program.Show and FindButton rely on the hidden
        // screens being inactive.
        play.SetActive(false);
        over.SetActive(false);
        // What's new is a prefab, not a child of the canvas; its destroyer schedules itself and
        // fires after a delay of 3.
        var whatsNew = ui.whatsNewUI = Host.Prefab("WhatsNew");
        Label(whatsNew, "Notice", "What's new: Survivor mode and leaderboards");
        var closer = whatsNew.AddComponent<GameObjectDestroyer>();
        closer.autoSchedule = true;
        closer.destroyDelay = 3;

        // start screen
        var startPlay = Button(start, "Play", ui.OnTapped);
        // The Play button swaps between white and mid-grey through ColorSwapper.
        var swapper = startPlay.gameObject.AddComponent<ColorSwapper>();
        swapper.enabledColor = Color.white;
        swapper.disabledColor = new Color(0.5f, 0.5f, 0.5f);
        var modes = Child(start, "GameMode").AddComponent<GameModeUI>();
        modes.gameModeIndicators = new[]
        {
            new GameModeUI.GameModeText { mode = GameMode.Breaker, indicator = ModeIndicator(modes.gameObject, "Breaker") },
            new GameModeUI.GameModeText { mode = GameMode.Survivor, indicator = ModeIndicator(modes.gameObject, "Survivor") },
        };
        // The Mode button cycles the GameModeUI to its next mode.
        Button(modes.gameObject, "Mode", modes.SwitchNextMode);
        Button(start, "Leaderboard", ui.ShowTopScores);
        Button(start, "Rate", ui.RateNow);
        Button(start, "Invite", () => ui.ShareNow("Ask"));
        var noAds = s.noAdsOffer = Child(start, "NoAdsOffer");
        noAds.AddComponent<Animator>();
        // NoAdsPurchase sits on the offer object itself, and its Purchase is the NoAds button's
        // handler.
        Button(noAds, "NoAds", noAds.AddComponent<NoAdsPurchase>().Purchase);
        s.premiumMark = Child(start, "Premium");
        s.premiumMark.AddComponent<Animator>();
        s.premiumMark.AddComponent<PremiumVersionUI>();
        var menu = Child(start, "Settings");
        menu.AddComponent<Animator>();
        s.settings = menu.AddComponent<SettingMenu>();
        // The Menu button is on the start screen, not inside the menu, and toggles SettingMenu,
        // whose Animator state Program prints.
        Button(start, "Menu", s.settings.ToggleMenu);
        var sound = Child(menu, "Sound");
        // The Sound object is itself the button, with SoundToggler beside it and an empty Label
        // child.
        Button(sound, sound.AddComponent<SoundToggler>().ToggleSound);
        Label(sound, "Label", "");
        var restore = Button(menu, "Restore", s.settings.RestorePurchase);
        // Restore is limited to the iPhone and macOS players through PlatformDependentUI.
        restore.gameObject.AddComponent<PlatformDependentUI>().supportPlatforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.OSXPlayer };

        // play screen
        Label(play, "Score", "").gameObject.AddComponent<ScoreText>();
        // The revive offer holds a panel with the Revive button and a countdown, plus a Loading
        // label outside the panel.
        var revive = Child(play, "ReviveOffer").AddComponent<GameReviveUI>();
        revive.revivePanel = Child(revive.gameObject, "RevivePanel");
        revive.loadingIndicator = Label(revive.gameObject, "Loading", "Loading...").gameObject;
        Button(revive.revivePanel, "Revive", revive.OnRevive);
        revive.timerCountDown = Child(revive.revivePanel, "Countdown").AddComponent<CountDown>();
        revive.timerCountDown.counterText = Label(revive.timerCountDown.gameObject, "Counter", "");

        // game-over screen
        var results = over.AddComponent<GameOverUI>();
        // Score, best score and the New best! mark are plain children of the game-over screen,
        // wired to GameOverUI.
        results.scoreText = Label(over, "Score", "");
        results.bestScoreText = Label(over, "Best", "");
        results.newBestScoreIndicator = Label(over, "NewBest", "New best!").gameObject;
        var again = Button(over, "Play", ui.OnTapped);
        // The second Play button swaps sprites, PlayOn and PlayOff, rather than colours.
        var spriteSwapper = again.gameObject.AddComponent<SpriteSwapper>();
        spriteSwapper.enabledSprite = new Sprite { name = "PlayOn" };
        spriteSwapper.disabledSprite = new Sprite { name = "PlayOff" };
        // Each share button passes the network name as a string; the start screen's Invite passes
        // Ask.
        Button(over, "Facebook", () => ui.ShareNow("Facebook"));
        Button(over, "Twitter", () => ui.ShareNow("Twitter"));
        Button(over, "Share", () => ui.ShareNow("Other"));
    }

    /// <summary>The active button of that name, or null when none is on screen.</summary>
    public AnimatedButton FindButton(string name)
    {
        // Only the active part of the UI is searched and the first match wins: Play exists on both
        // the start and game-over screens, but only the one on the visible screen is found.
        foreach (var button in ui.GetComponentsInChildren<AnimatedButton>())
            if (button.name == name) return button;
        return null;
    }
}
