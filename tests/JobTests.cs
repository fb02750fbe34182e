/*
 * Plays the game through the GameTest helpers the way a player would, one test per job, and checks
 * what results: which UI root is active, texts, node counts, sounds, saved files and the counters
 * of the ad, leaderboard, store, share and alert classes. Each test calls Start or StartEmpty
 * first, because the shortcut properties below read the scene that call builds. Time moves only
 * through Host.Frame, Host.Run and Until, so every timing assertion rests on how many frames or
 * seconds were run. Several tests drive the game from start screen through play and game over, so
 * a change to one screen's flow can break many of them.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using PaperPlaneTools;
using SnakeColorRun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of jobs.md (J18 is in SavedDataTests), started as a player starts it.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Each shortcut reads the current scene on every access instead of caching it, so it stays
    /// right after a test calls Start again.
    /// </summary>
    GameObject StartUI { get { return scene.ui.gameStartUI; } }
    GameObject PlayUI { get { return scene.ui.gamePlayUI; } }
    GameObject OverUI { get { return scene.ui.gameOverUI; } }
    SoundManager Sound { get { return scene.game.soundManager; } }
    Vector3 HeadAt { get { return scene.snake.Head.transform.position; } }

    /// <summary>
    /// True only while the AudioSource on that component's object is playing at the moment of the
    /// call, so a sound that has already finished counts as not playing.
    /// </summary>
    static bool Playing(Component sound) { return sound.GetComponent<AudioSource>().isPlaying; }

    /// <summary>
    /// Resets the host's data in dataDir, then saves a PlayerScores on which SetCurrent has been
    /// called for Survivor and then Breaker. J08 and J12 call it before WriteBoards and Start so
    /// that saved scores for both modes exist when the game loads.
    /// </summary>
    void SaveBothModes()
    {
        Host.Reset(dataDir, 1);
        var saved = new PlayerScores();
        saved.SetCurrent(GameMode.Survivor);
        saved.SetCurrent(GameMode.Breaker);
        saved.Save();
    }

    [Fact]
    public void J01_StartScreenWithNoticeOncePerVersionBannerAndSignedInBest()
    {
        // The Breaker board holds local 42 and one rival at 50, so the start screen is expected to
        // show best 42 and rank 2, with one score above the player's.
        WriteBoards("{\"breaker_board\":{\"local\":42,\"rival\":50}}");
        Start();
        Assert.True(StartUI.activeSelf && !PlayUI.activeSelf && !OverUI.activeSelf);
        Assert.NotNull(GameObject.Find("WhatsNew(Clone)"));
        Assert.True(Appodeal.BannerShown);
        Assert.Equal("42", Text(StartUI, "BestScore"));
        Assert.Equal("2", Text(StartUI, "Rank"));

        // A second start with the same saved data must not show the notice again, because it
        // appears only once per version.
        Start();
        Assert.Null(GameObject.Find("WhatsNew(Clone)"));
    }

    [Fact]
    public void J02_PlayStartsALevelOfTheModeWithTheConfiguredSnake()
    {
        Start();
        Tap("Play");
        Assert.True(PlayUI.activeSelf && !StartUI.activeSelf);
        Assert.Equal("0", Text(PlayUI, "Score"));
        Assert.Equal(4, Nodes);
        foreach (Transform node in GameObject.Find(SnakeController.SnakeNodesHolder).transform)
            Assert.Contains(node.tag, Scene.ColorTags.Take(4));
        // Expected size is 5 × 1920 / 1080 / 2 ≈ 4.444, compared to three decimal places.
        Assert.Equal(5 * 1920f / 1080 / 2, scene.camera.orthographicSize, 3);
        Assert.True(Playing(Sound.backgroundMusic) && Playing(Sound.snakeSound));
        Assert.IsType<ClassicGame>(Level);
    }

    [Fact]
    public void J03_SteeringMovesTheHeadInsideTheLanesWithBodyAndCameraFollowing()
    {
        StartEmpty();
        Tap("Play");
        // One frame passes after the drag before x is sampled, so the following frame shows
        // exactly one 0.05 step.
        scene.gesture.Drag(new Vector3(0.05f, 0, 0));
        Host.Frame();
        float x = HeadAt.x;
        Host.Frame();
        Assert.Equal(x + 0.05f, HeadAt.x, 3);

        Host.Run(2);
        // After two seconds of steady dragging the head is held at x 2.1, the lane edge, rather
        // than drifting further.
        Assert.Equal(2.1f, HeadAt.x, 3);
        var second = GameObject.Find(SnakeController.SnakeNodesHolder).transform.GetChild(1).position;
        // The second node follows at 0.79 to 0.9 units, and the camera trails at most 0.051 below
        // the head.
        Assert.InRange(Vector2.Distance(second, HeadAt), 0.79f, 0.9f);
        Assert.InRange(HeadAt.y - scene.camera.transform.position.y, 0, 0.051f);
    }

    [Fact]
    public void J04_EachPeriodSpeedsUpTheSnakeRaisesDensityAndThePitch()
    {
        // A tiny density keeps the road nearly empty, and ProbeLevel is swapped in so the test can
        // read the Density and State of the level.
        Start(before: s => { s.config.itemDensity = 0.001f; ProbeLevel.Use(s); });
        Tap("Play");
        var level = (ProbeLevel)Level;
        float y = HeadAt.y;
        Host.Frame();
        // At the start the head moves 0.05 per frame and the snake sound plays at pitch 1.
        Assert.Equal(0.05f, HeadAt.y - y, 4);
        var pitch = Sound.snakeSound.GetComponent<AudioSource>();
        Assert.Equal(1f, pitch.pitch, 3);

        // After five seconds one period has passed: speed 0.05 → 0.06 (+20%), pitch 1 → 1.2 and
        // density 0.001 → 0.00105 (×1.05).
        Host.Run(5);
        y = HeadAt.y;
        Host.Frame();
        Assert.Equal(0.06f, HeadAt.y - y, 4);
        Assert.Equal(1.2f, pitch.pitch, 3);
        Assert.Equal(0.00105f, level.Density, 6);
    }

    [Fact]
    public void J05_LevelGeneratesRowsByStateCyclesToTheTunnelAndDropsItemsBehind()
    {
        Start(before: s => s.config.itemDensity = 1);
        Tap("Play");
        var items = Level.itemParent;
        // With density 1 every slot holds an item: five per row across the six rows 6 to 11 ahead
        // of the rounded head, so 5 × 6 = 30.
        Assert.Equal(5 * 6, items.childCount);
        foreach (Transform item in items)
        {
            Assert.Contains(item.name, new[] { "Food(Clone)", "Block(Clone)" });
            Assert.InRange(item.position.y - Mathf.Round(HeadAt.y), 6, 11);
        }

        Start(before: s => { s.config.itemDensity = 0; ProbeLevel.Use(s); });
        Tap("Play");
        var level = (ProbeLevel)Level;
        var states = new System.Collections.Generic.List<GameState> { level.State };
        bool tunnelPlaced = false;
        // 1500 frames are run, each change of state is logged, and a Tunnel item counts only if it
        // is present while the state is Tunnel.
        for (int i = 0; i < 1500; i++)
        {
            Host.Frame();
            if (level.State != states[states.Count - 1]) states.Add(level.State);
            foreach (Transform item in level.itemParent)
                tunnelPlaced |= item.name == "Tunnel(Clone)" && level.State == GameState.Tunnel;
        }
        // Only the first seven logged states are compared, so further cycles after the second
        // Normal do not matter.
        Assert.Equal(new[] { GameState.Normal, GameState.Barrier, GameState.Normal, GameState.PreTunel, GameState.Tunnel, GameState.PosTunnel, GameState.Normal },
            states.Take(7));
        Assert.True(tunnelPlaced);

        // A food spawned 8 units behind the head must be gone after one frame; a destroyed Unity
        // object tests false.
        var behind = Object.Instantiate(scene.theme.ItemPrefab(ItemType.Food), HeadAt - new Vector3(0, 8, 0), Quaternion.identity, level.itemParent);
        Host.Frame();
        Assert.False(behind);
    }

    [Fact]
    public void J06_FoodAddsANodeOfItsColourWithItsSound()
    {
        StartEmpty();
        Tap("Play");
        // Two seconds of running are enough to reach an item placed with 3 here, and the new node
        // takes the food's colour tag.
        Place(ItemType.Food, 3, "Green");
        Host.Run(2);
        Assert.Equal(5, Nodes);
        Assert.Equal("Green", scene.snake.Tail.tag);
        Assert.True(Playing(Sound.foodCollectSound) && !Playing(Sound.rainbowCollectSound));

        // Rainbow food plays its own sound instead of the plain food sound.
        Place(ItemType.Food, 3, "Rainbow");
        Host.Run(2);
        Assert.Equal(6, Nodes);
        Assert.Equal("Rainbow", scene.snake.Tail.tag);
        Assert.True(Playing(Sound.rainbowCollectSound));
    }

    [Fact]
    public void J07_BlocksBreakOnTheirColourAndTakeTheHeadOtherwise()
    {
        StartEmpty();
        Tap("Play");
        string head = scene.snake.Head.tag;
        // A block of the head's colour breaks: the score becomes 1, the node count stays at 4 and
        // an effect and the success sound appear.
        var block = Place(ItemType.Block, 3, head);
        Until(() => !block);
        Assert.Equal("1", Text(PlayUI, "Score"));
        Assert.Equal(4, Nodes);
        Assert.Equal(head, scene.snake.Tail.tag);
        Assert.NotNull(GameObject.Find("BlockEffect(Clone)"));
        Assert.True(Playing(Sound.blockSuccessSound));

        // A block of any other colour takes a node (4 → 3), stays in place and leaves the score at
        // 1.
        block = Place(ItemType.Block, 3, Scene.ColorTags.First(t => t != scene.snake.Head.tag));
        Until(() => Nodes != 4);
        Assert.Equal(3, Nodes);
        Assert.True(block);
        Assert.True(Playing(Sound.blockFailedSound));
        Assert.Equal("1", Text(PlayUI, "Score"));

        // Steering aside for a second moves the head off the lane of the block that survived, then
        // steering stops so the next item lies straight ahead.
        scene.gesture.Drag(new Vector3(1, 0, 0));
        Host.Run(1);
        scene.gesture.Drag(new Vector3(0, 0, 0));
        // A line costs a node even when it has the head's colour, and the line itself stays.
        var line = Place(ItemType.Line, 3, scene.snake.Head.tag);
        Until(() => Nodes != 3);
        Assert.Equal(2, Nodes);
        Assert.True(line);
    }

    [Fact]
    public void J08_ModesFlipIndicatorAndBestAndSurvivorScoresSeconds()
    {
        SaveBothModes();
        // The Survivor best is in seconds: 75 is shown as 1:15, while Breaker shows the plain
        // count 7.
        WriteBoards("{\"breaker_board\":{\"local\":7},\"survivor_board\":{\"local\":75}}");
        Start(before: s => s.config.itemDensity = 0);
        Assert.Equal("7", Text(StartUI, "BestScore"));
        // Mode flips from Breaker to Survivor; only the indicator of the current mode may be
        // found.
        Tap("Mode");
        Assert.True(GameObject.Find("SurvivorMode") && !GameObject.Find("BreakerMode"));
        Assert.Equal("1:15", Text(StartUI, "BestScore"));

        Tap("Play");
        Assert.IsType<SurvivalGame>(Level);
        // In Survivor the score counts time, so three seconds of play read 0:03.
        Host.Run(3);
        Assert.Equal("0:03", Text(PlayUI, "Score"));
    }

    [Fact]
    public void J09_GameOverSavesABeatenBestEncryptedAndSwitchesSounds()
    {
        StartEmpty();
        Tap("Play");
        // Breaking a block of the head's colour gives a score of 1, which beats the empty saved
        // best.
        Place(ItemType.Block, 3, scene.snake.Head.tag);
        Host.Run(2);
        Die();
        Assert.False(Playing(Sound.backgroundMusic) || Playing(Sound.snakeSound));
        Assert.True(Playing(Sound.gameOverSound));
        Assert.True(scene.game.newBestScore);

        // The best score is read back through a fresh PlayerScores, while the key name never
        // appears in the file as written, which is how the test checks that the data is encrypted.
        var saved = new PlayerScores();
        saved.Load();
        Assert.Equal(1, saved[GameMode.Breaker].bestScore);
        Assert.DoesNotContain("bestScore", File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json")));
    }

    [Fact]
    public void J10_ReviveAfterTheVideoGivesOneRainbowNodeAheadAndClearsWhatIsBehind()
    {
        StartEmpty();
        Tap("Play");
        // Running into a red line ends this snake; one more frame is then needed before the revive
        // panel is found.
        var line = Place(ItemType.Line, 2, "Red");
        Until(() => !scene.snake.IsAlive);
        Host.Frame();
        Assert.True(GameObject.Find("RevivePanel"));
        Assert.Equal("5", Text(PlayUI, "Counter"));
        float cameraY = scene.camera.transform.position.y;

        // Reviving shows one rewarded video and restarts the snake with a single Rainbow node
        // placed 3 units ahead of where the camera stood.
        Host.Tap(scene.FindButton("Revive").gameObject);
        Until(() => scene.snake.IsAlive);
        Assert.Equal(1, Appodeal.RewardedVideosShown);
        Assert.Equal(1, Nodes);
        Assert.Equal("Rainbow", scene.snake.Head.tag);
        Assert.Equal(cameraY + 3, HeadAt.y, 3);
        // One frame after the revive the line behind the new head has been cleared.
        Host.Frame();
        Assert.False(line);
        Host.Run(1);
        Assert.True(PlayUI.activeSelf && scene.snake.IsAlive);

        // Only one revive is offered per game: a second death goes straight to results after 0.2
        // seconds.
        Die();
        Assert.False(GameObject.Find("RevivePanel"));
        Host.Run(0.2f);
        Assert.True(OverUI.activeSelf);
    }

    [Fact]
    public void J11_ResultsAfterTheWindowReportTheScoreAskForARatingAndPlayReturnsToStart()
    {
        StartEmpty();
        Tap("Play");
        Place(ItemType.Block, 3, scene.snake.Head.tag);
        Host.Run(2);
        Die();
        // Results wait out the window: not shown after 5 seconds, shown by 5.5.
        Host.Run(5);
        Assert.False(OverUI.activeSelf);
        Host.Run(0.5f);
        Assert.True(OverUI.activeSelf && !PlayUI.activeSelf);
        Assert.Equal("1", Text(OverUI, "Score"));
        Assert.Equal("1", Text(OverUI, "Best"));
        Assert.True(GameObject.Find("NewBest"));
        // The boards file gets the new local best written as "local": 1.
        Assert.Contains("\"local\": 1", File.ReadAllText(PlayGamesPlatform.BoardsFile));

        // Each extra game taps Play twice, once to leave results for the start screen and once to
        // start, then dies and waits out the window. The rating prompt must stay hidden until
        // RateBox.MinCustomEventsCount games have been played.
        for (int game = 2; game <= RateBox.MinCustomEventsCount; game++)
        {
            Assert.Null(Alert.Shown);
            Tap("Play");
            Tap("Play");
            Die();
            Host.Run(5.5f);
        }
        Assert.StartsWith("Rate", Alert.Shown.Title);
        // The later games score 0, which does not beat the best of 1, so no NewBest is shown.
        Assert.False(GameObject.Find("NewBest"));
        // The interstitial is shown only once its reload time has passed, which the long run of
        // games guarantees here.
        Assert.True(Time.time > scene.game.adsManager.interstitialReloadTime);
        Tap("Play");
        Assert.Equal(1, Appodeal.InterstitialsShown);
        Assert.True(StartUI.activeSelf);
        Assert.Null(Level);
    }

    [Fact]
    public void J12_BoardsGiveEachModesBestAndRankAndTheCurrentBoardIsShown()
    {
        SaveBothModes();
        // Survivor gets 1000 rivals at 100, all above the local 75, so the rank is too large and
        // shows 999+.
        var rivals = string.Join(",", Enumerable.Range(0, 1000).Select(i => "\"p" + i + "\":100"));
        WriteBoards("{\"breaker_board\":{\"local\":7,\"a\":8,\"b\":9,\"c\":10,\"d\":1},\"survivor_board\":{\"local\":75," + rivals + "}}");
        Start();
        Assert.Equal("7", Text(StartUI, "BestScore"));
        // Breaker: local 7 with rivals 8, 9 and 10 above and 1 below, so rank 4.
        Assert.Equal("4", Text(StartUI, "Rank"));
        Tap("Mode");
        Assert.Equal("1:15", Text(StartUI, "BestScore"));
        Assert.Equal("999+", Text(StartUI, "Rank"));
        Tap("Leaderboard");
        Assert.Equal("survivor_board", PlayGamesPlatform.Instance.ShownLeaderboard);

        // Here the saved bests (9 and 30) beat the board's 7 and the Survivor board is missing, so
        // the saved values are shown and the Survivor rank reads N/A.
        SaveBothModes();
        var saved = new PlayerScores();
        saved.Load();
        saved[GameMode.Survivor].bestScore = 30;
        saved[GameMode.Breaker].bestScore = 9;
        saved.Save();
        WriteBoards("{\"breaker_board\":{\"local\":7}}");
        Start();
        Assert.Equal("9", Text(StartUI, "BestScore"));
        Tap("Mode");
        Assert.Equal("0:30", Text(StartUI, "BestScore"));
        Assert.Equal("N/A", Text(StartUI, "Rank"));
    }

    [Fact]
    public void J13_RewardedVideoRevivesOnResumeAndHoldsBackTheInterstitial()
    {
        StartEmpty();
        Tap("Play");
        // Ten seconds of play come before the death so that the revive offer is shown.
        Host.Run(10);
        Die();
        Host.Tap(scene.FindButton("Revive").gameObject);
        Host.Run(0.2f);
        Assert.Equal(1, Appodeal.RewardedVideosShown);
        Assert.True(scene.snake.IsAlive);
        Die();
        Host.Run(0.2f);
        // Leaving results right after a rewarded video shows no interstitial, while the banner
        // stays up.
        Tap("Play");
        Assert.Equal(0, Appodeal.InterstitialsShown);
        Assert.True(Appodeal.BannerShown);

        // When the video is closed early the reward is not given: the video is still counted, the
        // snake stays dead and results are shown.
        Appodeal.VideosClosedEarly = true;
        Tap("Play");
        // Runs for the offer's reviveCoolingTime so this new game may offer a revive again.
        Host.Run(GameObject.Find("ReviveOffer").GetComponent<GameReviveUI>().reviveCoolingTime);
        Die();
        Tap("Revive");
        Assert.Equal(2, Appodeal.RewardedVideosShown);
        Assert.False(scene.snake.IsAlive);
        Assert.True(OverUI.activeSelf);
    }

    [Fact]
    public void J14_NoAdsFailsUnpaidAndOncePaidHidesAdsForGood()
    {
        Start();
        Tap("NoAds");
        // Before any payment the purchase fails with the declined message, which is dismissed.
        Assert.Equal("Your payment has been declined.", Alert.Shown.Message);
        Alert.Press("Dismiss");

        // Once paid, ads go at once, and a fresh Start keeps them off, so the purchase is kept
        // across starts.
        StandInStore.Pay("com.calvinia.snakecolorrun.noads");
        Assert.False(Appodeal.BannerShown);
        Assert.Equal("No Ads Premium", Alert.Shown.Title);
        Assert.Equal("Disappear", scene.noAdsOffer.GetComponent<Animator>().state);
        Assert.Equal("Appear", scene.premiumMark.GetComponent<Animator>().state);

        Start();
        Assert.False(Appodeal.BannerShown);
        Assert.Equal("Disappear", scene.noAdsOffer.GetComponent<Animator>().state);
        Assert.Equal("Appear", scene.premiumMark.GetComponent<Animator>().state);
        // The Restore button is not found under the default platform but is in the menu on
        // IPhonePlayer, where restoring shows no alert.
        Assert.Null(scene.FindButton("Restore"));

        Start(platform: RuntimePlatform.IPhonePlayer);
        Tap("Menu");
        Tap("Restore");
        Assert.Null(Alert.Shown);
    }

    [Fact]
    public void J15_SharesCarryNameUrlTagsAndScreenshotInviteAsksAndRateOpensTheStore()
    {
        const string url = "https://play.google.com/store/apps/details?id=com.calvinia.snakecolorrun";
        StartEmpty();
        Tap("Rate");
        // Rate opens exactly one URL, the store page.
        Assert.Equal(new[] { url }, Host.OpenedUrls);
        Tap("Invite");
        Assert.Equal(new[] { "Facebook", "Twitter", "Later" }, Alert.Shown.Buttons);
        Alert.Press("Facebook");
        Assert.Equal("Facebook", SPShareUtility.LastShare.network);
        // The invite text ends in a newline, while the score share below puts the tag after the
        // URL instead.
        Assert.Equal("Snake Color Run #SnakeColorRun - Play Now " + url + "\n", SPShareUtility.LastShare.text);

        Tap("Play");
        Die();
        Host.Run(5.5f);
        Tap("Share");
        Assert.Equal("Beat my score at Snake Color Run. Play Now " + url + "\n#SnakeColorRun", SPShareUtility.LastShare.text);
        // The share image is a screenshot whose height is expected to be the 1920 used in J02.
        Assert.Equal(1920, SPShareUtility.LastShare.imageHeight);
        Tap("Twitter");
        Assert.Equal("Twitter", SPShareUtility.LastShare.network);
    }

    [Fact]
    public void J16_MenuOpensAndClosesAndSoundMutesEverything()
    {
        Start();
        var menu = scene.settings.GetComponent<Animator>();
        Tap("Menu");
        // The menu animator moves to Appear on the first Menu tap and to Disappear on the second.
        Assert.True(menu.GetCurrentAnimatorStateInfo(0).IsName("Appear"));
        Tap("Sound");
        // Muting pauses the AudioListener, so every sound stops, and the label switches between On
        // and Off after the tabs.
        Assert.True(AudioListener.pause);
        Assert.Equal("Sound\t\t\tOff", Text(StartUI, "Label"));
        Tap("Sound");
        Assert.False(AudioListener.pause);
        Assert.Equal("Sound\t\t\tOn", Text(StartUI, "Label"));
        Tap("Menu");
        Assert.True(menu.GetCurrentAnimatorStateInfo(0).IsName("Disappear"));
    }

    [Fact]
    public void J17_EscapeAsksBeforeQuittingWhenNotPlaying()
    {
        StartEmpty();
        // Escape asks before quitting; answering No leaves the game running.
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("Are you sure to quit?", Alert.Shown.Message);
        Alert.Press("No");
        Assert.False(Host.QuitRequested);

        Tap("Play");
        // During play Escape shows no alert; after death it asks again, and Yes asks the host to
        // quit.
        Host.PressKey(KeyCode.Escape);
        Assert.Null(Alert.Shown);
        Die();
        Host.PressKey(KeyCode.Escape);
        Alert.Press("Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J19_AnimatedButtonsCountdownAndUrlOpener()
    {
        Start();
        var play = scene.FindButton("Play");
        var image = play.GetComponent<Image>();
        var colors = play.GetComponent<ColorSwapper>();
        // A button that is not interactable shows disabledColor and ignores taps.
        play.SetInteractable(false);
        Assert.Equal(colors.disabledColor, image.color);
        Host.Tap(play.gameObject);
        Host.Run(0.2f);
        Assert.True(StartUI.activeSelf);
        play.SetInteractable(true);
        Assert.Equal(colors.enabledColor, image.color);
        // A right-button press is ignored; only a left press starts the action.
        play.OnPointerDown(new PointerEventData { button = PointerEventData.InputButton.Right });
        Host.Run(0.2f);
        Assert.True(StartUI.activeSelf);
        // The Pressed animation plays first, and the action fires between 0.06 and 0.12 seconds
        // after the tap.
        Host.Tap(play.gameObject);
        Assert.Equal("Pressed", play.GetComponent<Animator>().state);
        Host.Run(0.06f);
        Assert.True(StartUI.activeSelf);
        Host.Run(0.06f);
        Assert.True(PlayUI.activeSelf);

        // A second button is built by hand: not interactable for its first second, a countdown
        // from 2 and a URL opener that waits 0.5 seconds.
        var later = Scene.Child(scene.ui.gameObject, "Later");
        var laterImage = later.AddComponent<Image>();
        var sprites = later.AddComponent<SpriteSwapper>();
        sprites.disabledSprite = new Sprite();
        var button = later.AddComponent<AnimatedButton>();
        button.interactable = false;
        button.activeDelay = 1;
        var countDown = later.AddComponent<CountDown>();
        countDown.counterText = later.AddComponent<Text>();
        countDown.timer = 2;
        countDown.autoStart = true;
        var opener = later.AddComponent<UrlOpener>();
        opener.url = "https://example.org/more";
        opener.actionDelay = 0.5f;
        Host.Frame();
        // On the first frame the disabled sprite is shown and the countdown displays 2.
        Assert.Same(sprites.disabledSprite, laterImage.sprite);
        Assert.Equal("2", countDown.counterText.text);
        // The URL is opened only after the 0.5-second delay: not at 0.4, but by 0.6.
        opener.Open();
        Host.Run(0.4f);
        Assert.Empty(Host.OpenedUrls);
        Host.Run(0.2f);
        Assert.Equal(new[] { opener.url }, Host.OpenedUrls);
        Host.Run(0.5f);
        // After about 1.1 seconds the button is interactable; no enabled sprite was set, so the
        // image's sprite becomes null, and the countdown shows 1.
        Assert.True(button.interactable);
        Assert.Null(laterImage.sprite);
        Assert.Equal("1", countDown.counterText.text);
        Host.Run(1);
        // When the countdown ends it shows GO instead of 0.
        Assert.Equal("GO", countDown.counterText.text);
    }

    /// <summary>
    /// Builds a component of the given RandomRange type on a new object that already has the
    /// Rigidbody2D and AudioSource the subtypes act on, and sets its range. With min equal to max
    /// the drawn value is fixed, so the test can compare it exactly.
    /// </summary>
    static T Random<T>(float min, float max) where T : RandomRange
    {
        var go = new GameObject(typeof(T).Name);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<AudioSource>();
        var random = go.AddComponent<T>();
        random.minValue = min;
        random.maxValue = max;
        return random;
    }

    [Fact]
    public void J20_RandomComponentsSetTheirValueOnStart()
    {
        Start();
        // The two ranges do not overlap: the low one is expected to deactivate its object and the
        // high one to keep it.
        var gone = Random<RandomActive>(0, 0.4f);
        var kept = Random<RandomActive>(0.6f, 1);
        var spin = Random<RandomAngularVelocity>(10, 20);
        // An impulse of 2 at 90 degrees points straight up, so it is checked as a y velocity of 2.
        var force = Random<RandomForce>(2, 2);
        force.minAngle = force.maxAngle = 90;
        force.forceMode = ForceMode2D.Impulse;
        // A fixed 2.3 is expected to yield three active Bit instances.
        var bits = Random<RandomInstances>(2.3f, 2.3f);
        bits.prefab = Host.Prefab("Bit");
        var offsetX = Random<RandomOffsetX>(1, 1);
        var offsetY = Random<RandomOffsetY>(-1, -1);
        var pitch = Random<RandomPitch>(1.5f, 1.5f);
        var rotation = Random<RandomRotation>(90, 90);
        var scale = Random<RandomScale>(2, 2);
        var torque = Random<RandomTorque>(50, 50);
        // A velocity of 3 plus a swing force of 1 is checked as an x velocity of 4.
        var velocity = Random<RandomVelocity>(3, 3);
        var swing = velocity.gameObject.AddComponent<RandomSwing>();
        swing.minForce = swing.maxForce = 1;
        var color = offsetX.gameObject.AddComponent<RandomColor>();
        color.spriteRenderer = offsetX.gameObject.AddComponent<SpriteRenderer>();
        color.altColors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) };
        var sprite = offsetY.gameObject.AddComponent<RandomSprite>();
        sprite.spriteRenderer = offsetY.gameObject.AddComponent<SpriteRenderer>();
        sprite.altSprites = new[] { new Sprite() };
        // One frame runs every Start, where these components apply their values.
        Host.Frame();

        Assert.False(gone);
        Assert.True(kept);
        Assert.InRange(spin.GetComponent<Rigidbody2D>().angularVelocity, 10, 20);
        Assert.Equal(2, force.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Equal(3, CountActive("Bit(Clone)"));
        Assert.Equal(1, offsetX.transform.position.x, 3);
        Assert.Equal(-1, offsetY.transform.position.y, 3);
        Assert.Equal(1.5f, pitch.GetComponent<AudioSource>().pitch, 3);
        // Rotating by 90 degrees maps the x axis onto y.
        Assert.Equal(1, (rotation.transform.rotation * new Vector3(1, 0, 0)).y, 3);
        Assert.Equal(2, scale.transform.localScale.z, 3);
        Assert.True(torque.GetComponent<Rigidbody2D>().angularVelocity > 0);
        Assert.Equal(4, velocity.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Contains(color.spriteRenderer.color, color.altColors);
        Assert.Same(sprite.altSprites[0], sprite.spriteRenderer.sprite);
    }

    /// <summary>Counts the active objects of that name, setting each aside (inactive) as it is counted.</summary>
    static int CountActive(string name)
    {
        int count = 0;
        // GameObject.Find returns only active objects, so deactivating each one as it is found is
        // what makes the loop end; the objects stay inactive afterwards.
        for (GameObject go; (go = GameObject.Find(name)) != null; count++) go.SetActive(false);
        return count;
    }

    [Fact]
    public void J20_LifetimeHelpersActivateAndDestroyOnTime()
    {
        Start();
        var target = new GameObject("Target");
        target.SetActive(false);
        var active = new GameObject("AutoActive").AddComponent<AutoActive>();
        active.target = target;
        // Every helper uses a 0.5-second delay: nothing has happened by 0.4, and everything has by
        // 0.6.
        active.activeDelay = 0.5f;
        var autoDestroy = new GameObject("AutoDestroy").AddComponent<AutoDestroy>();
        autoDestroy.destroyDelay = 0.5f;
        var destroyer = new GameObject("Destroyer").AddComponent<GameObjectDestroyer>();
        destroyer.destroyDelay = 0.5f;
        bool destroyed = false;
        // The onDestroy callback must run together with the delayed destroy, not when Destroy is
        // called.
        destroyer.onDestroy = () => destroyed = true;
        destroyer.Destroy();
        var particles = Object.Instantiate(scene.theme.snakeNodePrefab.GetComponent<SnakeNode>().destroyEffect).GetComponent<ColorParticles>();
        particles.SetColor(new Color(0, 1, 0));
        // SetColor writes the start colour of the particle systems.
        Assert.Equal(new Color(0, 1, 0), particles.particleSystems[0].main.startColor);

        Host.Run(0.4f);
        Assert.False(target.activeSelf);
        Assert.True(autoDestroy && destroyer && particles && !destroyed);
        Host.Run(0.2f);
        Assert.True(target.activeSelf);
        Assert.False(autoDestroy || destroyer);
        Assert.True(destroyed);
        Host.Run(0.5f);
        // The particle effect removes itself within a further half second.
        Assert.False(particles);
    }

    /// <summary>
    /// Creates a body at the given position with a circle collider, which is a trigger when asked.
    /// </summary>
    static Rigidbody2D Body(string name, Vector3 at, bool trigger = false)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<CircleCollider2D>().isTrigger = trigger;
        return go.AddComponent<Rigidbody2D>();
    }

    [Fact]
    public void J20_ContactHelpersActOnTriggersAndCollisions()
    {
        StartEmpty();
        // The helpers sit far apart on x so that moving the ball between them touches only one at
        // a time.
        var onTrigger = Body("OnTrigger", new Vector3(10, 0), true).gameObject.AddComponent<ItemDestroyOnTrigger>();
        onTrigger.destroyDelay = 0.1f;
        var target = new GameObject("Target");
        target.SetActive(false);
        onTrigger.gameObject.AddComponent<ActiveOnTrigger>().target = target;
        var onCollision = Body("OnCollision", new Vector3(20, 0)).gameObject.AddComponent<ItemDestroyOnCollision>();
        var mover = Body("Mover", new Vector3(30, 0)).gameObject.AddComponent<RandomMoveOnCollision>();
        mover.minX = mover.maxX = 40;
        // Starting at x 2.4 and moving right at 5, the body is expected to be turned back at the
        // edge: x stays at or below 2.5 and the velocity becomes -5.
        var bounce = Body("Bounce", new Vector3(2.4f, 5)).gameObject.AddComponent<EdgeBounce>();
        bounce.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        var ball = Body("Ball", new Vector3(10, 3));
        // One frame first, so every body is in place before the ball is moved.
        Host.Frame();

        ball.position = new Vector2(10, 0.5f);
        Host.Frame();
        // A trigger touch activates the target at once, while the item itself goes only after its
        // 0.1-second delay.
        Assert.True(target.activeSelf && onTrigger);
        Host.Run(0.1f);
        Assert.False(onTrigger);
        ball.position = new Vector2(20, 0.5f);
        Host.Frame();
        Assert.False(onCollision);
        ball.position = new Vector2(30, 0.5f);
        // The mover sends what hits it to x 40, since minX and maxX are both 40.
        Host.Run(0.04f);
        Assert.Equal(40, ball.position.x, 3);
        Assert.True(bounce.transform.position.x <= 2.5f);
        Assert.Equal(-5, bounce.GetComponent<Rigidbody2D>().velocity.x, 3);

        Tap("Play");
        // A trigger wall with SnakeNodeDestroyer 2 units ahead of the head costs a node with the
        // failed sound and an effect.
        Body("Wall", HeadAt + new Vector3(0, 2), true).gameObject.AddComponent<SnakeNodeDestroyer>();
        Until(() => Nodes != 4);
        Assert.True(Playing(Sound.blockFailedSound));
        Assert.NotNull(GameObject.Find("NodeEffect(Clone)"));
    }

    [Fact]
    public void J20_SoundHelpersPlayTheirSounds()
    {
        Start();
        var player = new GameObject("Player").AddComponent<SoundPlayer>();
        player.soundType = SoundPlayer.SoundType.BlockSuccess;
        // The sound is held back by startDelay: not playing after one frame, playing after 0.1
        // seconds.
        player.startDelay = 0.1f;
        Host.Frame();
        Assert.False(Playing(Sound.blockSuccessSound));
        Host.Run(0.1f);
        Assert.True(Playing(Sound.blockSuccessSound));

        var food = Sound.foodCollectSound;
        // Playing picks one of altClips and a pitch within minPitch to maxPitch.
        food.Play();
        var source = food.GetComponent<AudioSource>();
        Assert.Contains(source.clip, food.altClips);
        Assert.InRange(source.pitch, food.minPitch, food.maxPitch);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void J21_BackgroundsScrollAsTheirCommentsSay()
    {
        StartEmpty();
        Tap("Play");
        Host.Run(2.3f);
        float t = Time.time;
        // Each scroll is compared with Time.time from start-up. The background moves 0.5 per
        // second and wraps at 10; the stars' texture moves 0.1 per second and wraps at 1.
        Assert.Equal(Mathf.Repeat(t * 0.5f, 10), GameObject.Find("Background(Clone)").transform.position.y, 3);
        var stars = GameObject.Find("Stars").GetComponent<Renderer>().sharedMaterial;
        Assert.Equal(Mathf.Repeat(t * 0.1f, 1), stars.GetTextureOffset("_MainTex").y, 3);
        var strip = GameObject.Find("Strip");
        // The strip steps through four frames, one every 2 seconds, and repeats every 8 seconds;
        // at t = 5 the offset is floor(5 / 2) / 4 = 0.5. Its z goes from 0 to -2 in each 2-second
        // cycle.
        Assert.Equal(Mathf.Floor(Mathf.Repeat(t, 8) / 2) / 4, strip.GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").x, 3);
        Assert.Equal(-Mathf.Repeat(t, 2), strip.transform.position.z, 3);

        // Clearing the game sets the stars' offset back to 0 by the next frame.
        scene.game.ClearGame();
        Host.Frame();
        Assert.Equal(0, stars.GetTextureOffset("_MainTex").y, 3);
    }

    [Fact]
    public void J22_FirstThemeIsCurrentWithItsSoundsPrefabsAndColoursAndNamesFillIn()
    {
        Start();
        var theme = scene.game.themeManager.CurrentTheme;
        Assert.Same(scene.theme, theme);
        Assert.Equal("GameSound(Clone)", Sound.name);
        // The colour of the second blockColors entry is returned for Green, and Rainbow always
        // gives white.
        Assert.Equal(theme.blockColors[1].color, theme.GetColor("Green"));
        Assert.Equal(Color.white, theme.GetColor("Rainbow"));
        Assert.Equal("Line", theme.ItemPrefab(ItemType.Line).name);
        Assert.Equal("Tunnel", theme.GetStateSetting(GameMode.Survivor, GameState.Tunnel).prefab.name);

        // UpdateSettingNames fills each entry's name from its index, so the enum spellings appear
        // as they stand, PreTunel included.
        scene.config.UpdateSettingNames();
        theme.UpdateSettingNames();
        Assert.Equal("PreTunel", scene.config.stateSettings[2].stateName);
        Assert.Equal("Line", scene.config.stateSettings[1].itemWeights[1].itemName);
        Assert.Equal("Survivor", theme.modeSetting[1].gameMode);
        Assert.Equal("Tunnel", theme.modeSetting[1].stateSetting[0].stateName);
        Assert.Equal("Block", theme.itemSetting[1].itemName);
    }
}
