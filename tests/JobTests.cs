using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using PaperPlaneTools;
using SnakeColorRun;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of jobs.md (J18 is in SavedDataTests), started as a player starts it.</summary>
public class JobTests : GameTest
{
    GameObject StartUI { get { return scene.ui.gameStartUI; } }
    GameObject PlayUI { get { return scene.ui.gamePlayUI; } }
    GameObject OverUI { get { return scene.ui.gameOverUI; } }
    SoundManager Sound { get { return scene.game.soundManager; } }
    Vector3 HeadAt { get { return scene.snake.Head.transform.position; } }

    static bool Playing(Component sound) { return sound.GetComponent<AudioSource>().isPlaying; }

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
        WriteBoards("{\"breaker_board\":{\"local\":42,\"rival\":50}}");
        Start();
        Assert.True(StartUI.activeSelf && !PlayUI.activeSelf && !OverUI.activeSelf);
        Assert.NotNull(GameObject.Find("WhatsNew(Clone)"));
        Assert.True(Appodeal.BannerShown);
        Assert.Equal("42", Text(StartUI, "BestScore"));
        Assert.Equal("2", Text(StartUI, "Rank"));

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
        Assert.Equal(5 * 1920f / 1080 / 2, scene.camera.orthographicSize, 3);
        Assert.True(Playing(Sound.backgroundMusic) && Playing(Sound.snakeSound));
        Assert.IsType<ClassicGame>(Level);
    }

    [Fact]
    public void J03_SteeringMovesTheHeadInsideTheLanesWithBodyAndCameraFollowing()
    {
        StartEmpty();
        Tap("Play");
        scene.gesture.Drag(new Vector3(0.05f, 0, 0));
        Host.Frame();
        float x = HeadAt.x;
        Host.Frame();
        Assert.Equal(x + 0.05f, HeadAt.x, 3);

        Host.Run(2);
        Assert.Equal(2.1f, HeadAt.x, 3);
        var second = GameObject.Find(SnakeController.SnakeNodesHolder).transform.GetChild(1).position;
        Assert.InRange(Vector2.Distance(second, HeadAt), 0.79f, 0.9f);
        Assert.InRange(HeadAt.y - scene.camera.transform.position.y, 0, 0.051f);
    }

    [Fact]
    public void J04_EachPeriodSpeedsUpTheSnakeRaisesDensityAndThePitch()
    {
        Start(before: s => { s.config.itemDensity = 0.001f; ProbeLevel.Use(s); });
        Tap("Play");
        var level = (ProbeLevel)Level;
        float y = HeadAt.y;
        Host.Frame();
        Assert.Equal(0.05f, HeadAt.y - y, 4);
        var pitch = Sound.snakeSound.GetComponent<AudioSource>();
        Assert.Equal(1f, pitch.pitch, 3);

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
        for (int i = 0; i < 1500; i++)
        {
            Host.Frame();
            if (level.State != states[states.Count - 1]) states.Add(level.State);
            foreach (Transform item in level.itemParent)
                tunnelPlaced |= item.name == "Tunnel(Clone)" && level.State == GameState.Tunnel;
        }
        Assert.Equal(new[] { GameState.Normal, GameState.Barrier, GameState.Normal, GameState.PreTunel, GameState.Tunnel, GameState.PosTunnel, GameState.Normal },
            states.Take(7));
        Assert.True(tunnelPlaced);

        var behind = Object.Instantiate(scene.theme.ItemPrefab(ItemType.Food), HeadAt - new Vector3(0, 8, 0), Quaternion.identity, level.itemParent);
        Host.Frame();
        Assert.False(behind);
    }

    [Fact]
    public void J06_FoodAddsANodeOfItsColourWithItsSound()
    {
        StartEmpty();
        Tap("Play");
        Place(ItemType.Food, 3, "Green");
        Host.Run(2);
        Assert.Equal(5, Nodes);
        Assert.Equal("Green", scene.snake.Tail.tag);
        Assert.True(Playing(Sound.foodCollectSound) && !Playing(Sound.rainbowCollectSound));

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
        var block = Place(ItemType.Block, 3, head);
        while (block) Host.Frame();
        Assert.Equal("1", Text(PlayUI, "Score"));
        Assert.Equal(4, Nodes);
        Assert.Equal(head, scene.snake.Tail.tag);
        Assert.NotNull(GameObject.Find("BlockEffect(Clone)"));
        Assert.True(Playing(Sound.blockSuccessSound));

        block = Place(ItemType.Block, 3, Scene.ColorTags.First(t => t != scene.snake.Head.tag));
        while (Nodes == 4) Host.Frame();
        Assert.Equal(3, Nodes);
        Assert.True(block);
        Assert.True(Playing(Sound.blockFailedSound));
        Assert.Equal("1", Text(PlayUI, "Score"));

        scene.gesture.Drag(new Vector3(1, 0, 0));
        Host.Run(1);
        scene.gesture.Drag(new Vector3(0, 0, 0));
        var line = Place(ItemType.Line, 3, scene.snake.Head.tag);
        while (Nodes == 3) Host.Frame();
        Assert.Equal(2, Nodes);
        Assert.True(line);
    }

    [Fact]
    public void J08_ModesFlipIndicatorAndBestAndSurvivorScoresSeconds()
    {
        SaveBothModes();
        WriteBoards("{\"breaker_board\":{\"local\":7},\"survivor_board\":{\"local\":75}}");
        Start(before: s => s.config.itemDensity = 0);
        Assert.Equal("7", Text(StartUI, "BestScore"));
        Tap("Mode");
        Assert.True(GameObject.Find("SurvivorMode") && !GameObject.Find("BreakerMode"));
        Assert.Equal("1:15", Text(StartUI, "BestScore"));

        Tap("Play");
        Assert.IsType<SurvivalGame>(Level);
        Host.Run(3);
        Assert.Equal("0:03", Text(PlayUI, "Score"));
    }

    [Fact]
    public void J09_GameOverSavesABeatenBestEncryptedAndSwitchesSounds()
    {
        StartEmpty();
        Tap("Play");
        Place(ItemType.Block, 3, scene.snake.Head.tag);
        Host.Run(2);
        Die();
        Assert.False(Playing(Sound.backgroundMusic) || Playing(Sound.snakeSound));
        Assert.True(Playing(Sound.gameOverSound));
        Assert.True(scene.game.newBestScore);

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
        var line = Place(ItemType.Line, 2, "Red");
        while (scene.snake.IsAlive) Host.Frame();
        Host.Frame();
        Assert.True(GameObject.Find("RevivePanel"));
        Assert.Equal("5", Text(PlayUI, "Counter"));
        float cameraY = scene.camera.transform.position.y;

        Host.Tap(scene.FindButton("Revive").gameObject);
        while (!scene.snake.IsAlive) Host.Frame();
        Assert.Equal(1, Appodeal.RewardedVideosShown);
        Assert.Equal(1, Nodes);
        Assert.Equal("Rainbow", scene.snake.Head.tag);
        Assert.Equal(cameraY + 3, HeadAt.y, 3);
        Host.Frame();
        Assert.False(line);
        Host.Run(1);
        Assert.True(PlayUI.activeSelf && scene.snake.IsAlive);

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
        Host.Run(5);
        Assert.False(OverUI.activeSelf);
        Host.Run(0.5f);
        Assert.True(OverUI.activeSelf && !PlayUI.activeSelf);
        Assert.Equal("1", Text(OverUI, "Score"));
        Assert.Equal("1", Text(OverUI, "Best"));
        Assert.True(GameObject.Find("NewBest"));
        Assert.Contains("\"local\": 1", File.ReadAllText(PlayGamesPlatform.BoardsFile));

        for (int game = 2; game <= RateBox.MinCustomEventsCount; game++)
        {
            Assert.Null(Alert.Shown);
            Tap("Play");
            Tap("Play");
            Die();
            Host.Run(5.5f);
        }
        Assert.StartsWith("Rate", Alert.Shown.Title);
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
        var rivals = string.Join(",", Enumerable.Range(0, 1000).Select(i => "\"p" + i + "\":100"));
        WriteBoards("{\"breaker_board\":{\"local\":7,\"a\":8,\"b\":9,\"c\":10,\"d\":1},\"survivor_board\":{\"local\":75," + rivals + "}}");
        Start();
        Assert.Equal("7", Text(StartUI, "BestScore"));
        Assert.Equal("4", Text(StartUI, "Rank"));
        Tap("Mode");
        Assert.Equal("1:15", Text(StartUI, "BestScore"));
        Assert.Equal("999+", Text(StartUI, "Rank"));
        Tap("Leaderboard");
        Assert.Equal("survivor_board", PlayGamesPlatform.Instance.ShownLeaderboard);
    }

    [Fact]
    public void J13_RewardedVideoRevivesOnResumeAndHoldsBackTheInterstitial()
    {
        StartEmpty();
        Tap("Play");
        Host.Run(10);
        Die();
        Host.Tap(scene.FindButton("Revive").gameObject);
        Host.Run(0.2f);
        Assert.Equal(1, Appodeal.RewardedVideosShown);
        Assert.True(scene.snake.IsAlive);
        Die();
        Host.Run(0.2f);
        Tap("Play");
        Assert.Equal(0, Appodeal.InterstitialsShown);
        Assert.True(Appodeal.BannerShown);
    }

    [Fact]
    public void J14_NoAdsFailsUnpaidAndOncePaidHidesAdsForGood()
    {
        Start();
        Tap("NoAds");
        Assert.Equal("Your payment has been declined.", Alert.Shown.Message);
        Alert.Press("Dismiss");

        StandInStore.Pay("com.calvinia.snakecolorrun.noads");
        Assert.False(Appodeal.BannerShown);
        Assert.Equal("No Ads Premium", Alert.Shown.Title);
        Assert.Equal("Disappear", scene.noAdsOffer.GetComponent<Animator>().state);
        Assert.Equal("Appear", scene.premiumMark.GetComponent<Animator>().state);

        Start();
        Assert.False(Appodeal.BannerShown);
        Assert.Equal("Disappear", scene.noAdsOffer.GetComponent<Animator>().state);
        Assert.Equal("Appear", scene.premiumMark.GetComponent<Animator>().state);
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
        Assert.Equal(new[] { url }, Host.OpenedUrls);
        Tap("Invite");
        Assert.Equal(new[] { "Facebook", "Twitter", "Later" }, Alert.Shown.Buttons);
        Alert.Press("Facebook");
        Assert.Equal("Facebook", SPShareUtility.LastShare.network);
        Assert.Equal("Snake Color Run #SnakeColorRun - Play Now " + url + "\n", SPShareUtility.LastShare.text);

        Tap("Play");
        Die();
        Host.Run(5.5f);
        Tap("Share");
        Assert.Equal("Beat my score at Snake Color Run. Play Now " + url + "\n#SnakeColorRun", SPShareUtility.LastShare.text);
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
        Assert.True(menu.GetCurrentAnimatorStateInfo(0).IsName("Appear"));
        Tap("Sound");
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
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("Are you sure to quit?", Alert.Shown.Message);
        Alert.Press("No");
        Assert.False(Host.QuitRequested);

        Tap("Play");
        Host.PressKey(KeyCode.Escape);
        Assert.Null(Alert.Shown);
        Die();
        Host.PressKey(KeyCode.Escape);
        Alert.Press("Yes");
        Assert.True(Host.QuitRequested);
    }
}
