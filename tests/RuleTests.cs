/*
 * Checks game rules through the running game and a few classes used alone. Most tests start a
 * scene, tap buttons, step frames or seconds through Host, then read game objects, UI text or
 * manager state. A few tests build objects such as GamePlayConfig, PlayerScores and DESEncryption
 * directly after a Host.Reset. Together they cover item weighting, boss timing, rainbow breaks,
 * revive speed and timing, rank text, time formatting, ads and purchase failures.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using PaperPlaneTools;
using SnakeColorRun;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Builds one weight entry, so each state's item list fits on a single line.
    /// </summary>
    static GamePlayConfig.ItemWeight Weight(ItemType item, int weight)
    {
        return new GamePlayConfig.ItemWeight { item = item, weight = weight };
    }

    [Fact]
    public void ItemWeightsSkipZeroesUnknownStatesFallBackAndNoWeightsGiveNone()
    {
        Host.Reset(dataDir, 1);
        var config = ScriptableObject.CreateInstance<GamePlayConfig>();
        // Normal's only nonzero weight is Block, with a duplicated Food entry. Barrier has an
        // empty list and Tunnel has no entry at all.
        config.stateSettings = new[]
        {
            new GamePlayConfig.StateSetting { state = GameState.Normal, itemWeights = new[] { Weight(ItemType.Food, 0), Weight(ItemType.Line, 0), Weight(ItemType.Block, 2), Weight(ItemType.Food, 0) } },
            new GamePlayConfig.StateSetting { state = GameState.Barrier, itemWeights = new GamePlayConfig.ItemWeight[0] },
        };
        config.SwitchState(GameState.Normal);
        // Fifty draws give only Block, so zero-weight entries are never picked, repeated ones
        // included.
        Assert.All(Enumerable.Range(0, 50).Select(i => config.RandomItem()), item => Assert.Equal(ItemType.Block, item));
        // Tunnel has no setting, so SwitchState returns the first configured setting, Normal's.
        Assert.Same(config.stateSettings[0], config.SwitchState(GameState.Tunnel));
        config.SwitchState(GameState.Barrier);
        // With no weights at all, RandomItem yields ItemType.None.
        Assert.Equal(ItemType.None, config.RandomItem());
    }

    [Fact]
    public void BossCountdownRestartsAfterEachTunnel()
    {
        // Density 0 keeps items off the track, and a boss period of 1 makes the countdown short
        // enough to loop within the frame limit.
        Start(before: s => { s.config.itemDensity = 0; s.config.bossTimePeriod = 1; ProbeLevel.Use(s); });
        Tap("Play");
        var level = (ProbeLevel)Level;
        var states = new System.Collections.Generic.List<GameState> { level.State };
        // Each state is recorded only when it changes. The 3000-frame bound ends the loop if the
        // sixth state never comes.
        for (int i = 0; i < 3000 && states.Count < 6; i++)
        {
            Host.Frame();
            if (level.State != states[states.Count - 1]) states.Add(level.State);
        }
        // The second PreTunel after returning to Normal shows the countdown started again after
        // the tunnel.
        Assert.Equal(new[] { GameState.Normal, GameState.PreTunel, GameState.Tunnel, GameState.PosTunnel, GameState.Normal, GameState.PreTunel }, states);
    }

    [Fact]
    public void RainbowHeadBreaksAnyColourWithTheUntintedEffectAndOthersAreTinted()
    {
        StartEmpty();
        Tap("Play");
        scene.snake.Head.colorSprite.SetColor("Rainbow");
        // The block's colour differs from the rainbow head, which still breaks it.
        var block = Place(ItemType.Block, 3, "Orange");
        Until(() => !block);
        Assert.NotNull(GameObject.Find("RainbowEffect(Clone)"));
        Assert.Null(GameObject.Find("BlockEffect(Clone)"));
        // The broken block's colour ends up as the tail's tag.
        Assert.Equal("Orange", scene.snake.Tail.tag);

        string head = scene.snake.Head.tag;
        // A block matching the head's own colour goes through the ordinary break path.
        block = Place(ItemType.Block, 3, head);
        Until(() => !block);
        var effect = GameObject.Find("BlockEffect(Clone)").GetComponent<ColorParticles>();
        // The ordinary effect takes the theme's colour for the head's tag.
        Assert.Equal(scene.theme.GetColor(head), effect.particleSystems[0].main.startColor);
    }

    /// <summary>
    /// Returns how far the head moves up in one frame, which serves as the snake's speed.
    /// </summary>
    float Step()
    {
        float y = scene.snake.Head.transform.position.y;
        Host.Frame();
        return scene.snake.Head.transform.position.y - y;
    }

    void DieAndRevive()
    {
        Die();
        Tap("Revive");
    }

    [Fact]
    public void ReviveSlowsTheSnakeButNeverBelowItsBaseSpeed()
    {
        StartEmpty();
        Tap("Play");
        Host.Run(5);
        DieAndRevive();
        // Reviving after a short run gives exactly the base step of 0.05, the floor for the
        // slowdown.
        Assert.Equal(0.05f, Step(), 4);

        StartEmpty();
        Tap("Play");
        Host.Run(10);
        DieAndRevive();
        // Traced as 0.05 × 1.2 × 1.2 = 0.072 after two speed-ups, then × 0.8 on revive = 0.0576,
        // which stays above the floor.
        Assert.Equal(0.05f * 1.2f * 1.2f * 0.8f, Step(), 4);
    }

    [Fact]
    public void RankTextIsNotApplicableWhenUnrankedAndCappedAbove999()
    {
        Start();
        Assert.Equal("N/A", Text(scene.ui.gameStartUI, "Rank"));
        // Builds 998 rivals at 100 points each, all ahead of the local score of 7, which puts the
        // local player at place 999.
        var rivals = string.Join(",", Enumerable.Range(0, 998).Select(i => "\"p" + i + "\":100"));
        WriteBoards("{\"breaker_board\":{\"local\":7," + rivals + "}}");
        Start();
        Assert.Equal("999", Text(scene.ui.gameStartUI, "Rank"));
    }

    [Fact]
    public void SecondsShowAsMinutesAndSecondsWithHoursOnlyWhenThereAreAny()
    {
        // 3725 seconds is 1 hour, 2 minutes and 5 seconds. Minutes and seconds are zero-padded
        // only after an hour field.
        Assert.Equal("1:02:05", MyUtils.SecondsToHHMMSS(3725));
        Assert.Equal("2:05", MyUtils.SecondsToHHMMSS(125));
        // Under a minute the minutes show as 0 and the seconds keep two digits.
        Assert.Equal("0:07", MyUtils.SecondsToHHMMSS(7));
    }

    [Fact]
    public void ReviveIsRefusedOutsideItsWindowAndOfferedAgainOnlyAfterTheCooldown()
    {
        StartEmpty();
        Tap("Play");
        var revive = GameObject.Find("ReviveOffer").GetComponent<GameReviveUI>();
        Die();
        // At 5.2 seconds after death the offer panel still shows. A further 0.1 seconds puts the
        // revive call outside its window.
        Host.Run(5.2f);
        Assert.True(GameObject.Find("RevivePanel"));
        Host.Run(0.1f);
        revive.OnRevive();
        Assert.False(scene.snake.IsAlive);
        Assert.True(scene.ui.gameOverUI.activeSelf);

        Tap("Play");
        Tap("Play");
        // Within one run the first revive works, so the second death's revive is refused.
        DieAndRevive();
        Die();
        revive.OnRevive();
        Assert.False(scene.snake.IsAlive);
        Host.Run(0.2f);

        Tap("Play");
        Tap("Play");
        // Waiting out reviveCoolingTime in a fresh run makes the offer appear again on death.
        Host.Run(revive.reviveCoolingTime);
        Die();
        Assert.True(GameObject.Find("RevivePanel"));
    }

    [Fact]
    public void WithAdsRemovedReviveIsFreeAndNoVideoPlays()
    {
        StartEmpty();
        Host.Frame();
        // Buying the no-ads product before play raises an alert, which must be dismissed before
        // taps reach the game.
        StandInStore.Pay("com.calvinia.snakecolorrun.noads");
        Alert.Press("Dismiss");
        Tap("Play");
        DieAndRevive();
        Assert.True(scene.snake.IsAlive);
        // A free revive plays no rewarded video, and interstitials stay unavailable.
        Assert.Equal(0, Appodeal.RewardedVideosShown);
        Assert.False(scene.game.adsManager.InterstitialAvailable);
    }

    [Fact]
    public void InterstitialWaitsItsReloadTimeAndLongerAfterARewardedVideo()
    {
        Start();
        var ads = scene.game.adsManager;
        Assert.False(ads.InterstitialAvailable);
        Host.Run(ads.interstitialReloadTime);
        Assert.True(ads.InterstitialAvailable);
        // Showing an interstitial restarts its reload wait.
        Assert.True(ads.ShowInterstitial(null));
        Assert.False(ads.InterstitialAvailable);
        Host.Run(ads.interstitialReloadTime);
        Assert.True(ads.InterstitialAvailable);

        int rewards = 0;
        Assert.True(ads.ShowRewardedVideo(() => rewards++));
        // The reward is only handed out after the pause and resume around the video.
        Host.Pause(true);
        Host.Pause(false);
        Assert.Equal(1, rewards);
        // After a rewarded video the wait is the reload time plus videoRewardCompensativeTime, so
        // one second short is still too soon.
        Host.Run(ads.interstitialReloadTime + ads.videoRewardCompensativeTime - 1);
        Assert.False(ads.InterstitialAvailable);
        Host.Run(1.1f);
        Assert.True(ads.InterstitialAvailable);
    }

    [Fact]
    public void PurchasesFailWithTheirReasonAndBeforeTheStoreIsReady()
    {
        Start();
        // Before the first frame the store is not ready, so buying fails at once with the
        // unavailable message.
        scene.game.iapManager.BuyNoAds();
        Assert.Equal("Purchase Service is not available at the moment. Please try again later", Alert.Shown.Message);
        Alert.Press("Dismiss");

        Host.Frame();
        bool? completed = null;
        scene.game.iapManager.onPurchaseComplete.AddListener((success, id) => completed = success);
        scene.game.iapManager.BuyNoAds();
        Assert.Equal("Your payment has been declined.", Alert.Shown.Message);
        // A declined payment reports failure to listeners, and the banner stays shown because
        // no-ads was not granted.
        Assert.False(completed);
        Assert.True(Appodeal.BannerShown);

        var store = new StoreAnswers();
        // A separate purchasing setup for another product yields a real Product to pass straight
        // into OnPurchaseFailed.
        UnityPurchasing.Initialize(store, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct("other", ProductType.Consumable));
        Host.Frame();
        var product = store.controller.products.WithID("other");
        scene.game.iapManager.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
        Assert.Equal("Purchase has been cancelled.", Alert.Shown.Message);
        scene.game.iapManager.OnPurchaseFailed(product, PurchaseFailureReason.Unknown);
        Assert.Equal("Unknown error. Please check back later", Alert.Shown.Message);
    }

    /// <summary>Takes the store's controller, to hand its products to the game.</summary>
    sealed class StoreAnswers : IStoreListener
    {
        /// <summary>
        /// Set once initialisation succeeds, which the test waits a frame for.
        /// </summary>
        public IStoreController controller;
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) { this.controller = controller; }
        public void OnInitializeFailed(InitializationFailureReason error) { }
        /// <summary>
        /// Purchases are left pending, since this listener only supplies products.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) { return PurchaseProcessingResult.Pending; }
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) { }
    }

    [Fact]
    public void ScoresAddAMissingModeWhenMadeCurrent()
    {
        Host.Reset(dataDir, 1);
        var scores = new PlayerScores();
        scores.SetCurrent(GameMode.Survivor);
        scores.SetCurrent(GameMode.Breaker);
        // Making a missing mode current adds it.
        Assert.Equal(GameMode.Breaker, scores.current.mode);
        scores.SetCurrent(GameMode.Survivor);
        Assert.Equal(GameMode.Survivor, scores.current.mode);
        // Switching back to an existing mode reuses its entry instead of adding a duplicate.
        Assert.Equal(2, scores.scores.Count);
    }

    [Fact]
    public void BoardScoresAreScaledOnTheWayOutAndBack()
    {
        var setting = new LeaderboardManager.LeaderboardSetting { androidScoreSubmissionScale = 10 };
        // With a scale of 10, a score of 75 is submitted as 750 and read back as 75.
        Assert.Equal(750, setting.GetSubmitScore(75));
        Assert.Equal(75, setting.GetScore(750));
    }

    [Fact]
    public void ThemeLookupsMissWithWhiteOrNull()
    {
        Start();
        // An unknown colour name falls back to white. A missing state setting or prefab gives
        // null.
        Assert.Equal(Color.white, scene.theme.GetColor("Teal"));
        Assert.Null(scene.theme.GetStateSetting(GameMode.Breaker, GameState.Barrier));
        Assert.Null(scene.theme.ItemPrefab(ItemType.None));
    }

    [Fact]
    public void EncryptionUsesAFreshIvAndRejectsBadInput()
    {
        var des = new DESEncryption();
        string a = des.Encrypt("best 12"), b = des.Encrypt("best 12");
        // The same text encrypts differently each time because each call uses a new IV.
        Assert.NotEqual(a, b);
        Assert.True(des.TryDecrypt(b, out var plain));
        Assert.Equal("best 12", plain);
        // Null input is refused and the out value is emptied rather than left unset.
        Assert.False(des.TryDecrypt(null, out plain));
        Assert.Equal("", plain);
        Assert.False(des.TryDecrypt("not base64!", out plain));
        // A truncated ciphertext is refused as well as non-Base64 text.
        Assert.False(des.TryDecrypt(a.Substring(0, 12), out plain));
    }
}
