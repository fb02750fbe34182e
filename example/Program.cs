// The start: resets the Unity stand-in with a data folder and a seed, builds the scene, then plays the game
// from commands on standard input, one a line, printing what the screen shows after each.
//   dotnet run --project example -- [DATA_DIR] [SEED] < commands.txt
// Commands: tap NAME | steer X | wait S | key escape | alert LABEL
using System;
using System.Globalization;
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using PaperPlaneTools;
using SnakeColorRun;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Index into Host.OpenedUrls of the first url not yet printed; Show moves it up to Count, so
    /// each url is printed once, after the command that opened it.
    /// </summary>
    static int urlsShown;
    /// <summary>
    /// Compared by reference: a share is printed only when SPShareUtility.LastShare is a different
    /// object from the last one printed.
    /// </summary>
    static SPShareUtility.Share shareShown;
    /// <summary>
    /// Show prints a line whenever ShownLeaderboard differs from this, including a change back to
    /// null.
    /// </summary>
    static string boardShown;

    public static int Main(string[] args)
    {
        string dataDir = args.Length > 0 ? args[0] : "data";
        int seed = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 1;
        // Reset comes before Scene.Build, and the scene loads only on the Frame after Build, so
        // the first Show sees the loaded start screen.
        Host.Reset(dataDir, seed);
        var scene = Scene.Build();
        Host.Frame();
        Show(scene);

        string line;
        // Reading stops at end of input or once the game has asked to quit; lines after that are
        // never read.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Every error return in Run comes before any action, so an invalid command changes
            // nothing and prints only its error, not the screen.
            string error = Run(scene, line);
            if (error != null) Console.WriteLine(error);
            else Show(scene);
        }
        if (Host.QuitRequested) Console.WriteLine("the app has quit");
        return 0;
    }

    /// <summary>Carries out one command; the error line when it is not valid.</summary>
    static string Run(Scene scene, string line)
    {
        // Splitting into at most two parts keeps an argument with spaces, such as an alert label,
        // whole; a bare command gives an empty argument.
        var parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        float number;
        switch (parts[0])
        {
            case "tap":
                var button = scene.FindButton(arg);
                if (button == null) return "no button " + arg + " on screen";
                Host.Tap(button.gameObject);
                Host.Run(0.2f);
                return null;
            case "steer":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return "steer needs a number: " + arg;
                // Steering is one horizontal drag of X on the player's gesture, followed by a
                // single frame; the number is parsed with the invariant culture, so 0.5 works in
                // any locale and 0,5 is refused.
                scene.gesture.Drag(new Vector3(number, 0, 0));
                Host.Frame();
                return null;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number) || number < 0) return "wait needs seconds: " + arg;
                Host.Run(number);
                return null;
            case "key":
                if (arg != "escape") return "unknown key: " + arg;
                Host.PressKey(KeyCode.Escape);
                return null;
            case "alert":
                if (!Alert.Press(arg)) return "no alert button " + arg + " on screen";
                Host.Frame();
                return null;
            default:
                return "unknown command: " + line;
        }
    }

    static void Show(Scene scene)
    {
        var ui = scene.ui;
        // The first active screen in the order start, play, game over is reported, and none when
        // all three are hidden.
        string screen = ui.gameStartUI.activeSelf ? "start" : ui.gamePlayUI.activeSelf ? "play" : ui.gameOverUI.activeSelf ? "game over" : "none";
        Console.WriteLine("screen: " + screen + " (t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "s)");
        // GetComponentsInChildren leaves out inactive children, so only texts on the visible
        // screen are listed; tabs become spaces to keep each on one line.
        foreach (var text in ui.GetComponentsInChildren<Text>())
            Console.WriteLine("  " + text.name + ": " + text.text.Replace("\t", " "));
        var buttons = ui.GetComponentsInChildren<AnimatedButton>().Select(b => b.name);
        Console.WriteLine("  buttons: " + string.Join(", ", buttons));
        if (screen == "start")
        {
            // The menu counts as open while its Animator's current state on layer 0 is named
            // Appear.
            Console.WriteLine("  settings menu: " + (scene.settings.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Appear") ? "open" : "closed"));
            Console.WriteLine("  no-ads offer: " + scene.noAdsOffer.GetComponent<Animator>().state + ", premium mark: " + scene.premiumMark.GetComponent<Animator>().state);
        }
        // Head is null until the snake has a node; the node count is the child count of the holder
        // object found by name.
        var head = scene.snake.Head;
        if (head != null)
            Console.WriteLine("snake: " + GameObject.Find(SnakeController.SnakeNodesHolder).transform.childCount
                + " nodes, head at " + head.transform.position + " (" + head.tag + ")");
        var alert = Alert.Shown;
        if (alert != null)
            Console.WriteLine("alert: " + alert.Title + " - " + alert.Message + " [" + string.Join("] [", alert.Buttons) + "]");
        Console.WriteLine("banner: " + (Appodeal.BannerShown ? "shown" : "hidden") + ", ads shown: " + Appodeal.InterstitialsShown + " interstitial, "
            + Appodeal.RewardedVideosShown + " rewarded video; sound: " + (AudioListener.pause ? "muted" : "on"));
        for (; urlsShown < Host.OpenedUrls.Count; urlsShown++) Console.WriteLine("opened: " + Host.OpenedUrls[urlsShown]);
        var share = SPShareUtility.LastShare;
        if (share != null && share != shareShown)
        {
            shareShown = share;
            // A zero image width means the share had no screenshot; newlines in the text are shown
            // as " / " so it stays on one line.
            string image = share.imageWidth > 0 ? " with a " + share.imageWidth + "x" + share.imageHeight + " screenshot" : " without a screenshot";
            Console.WriteLine("shared on " + share.network + image + ": " + share.text.Replace("\n", " / "));
        }
        var board = PlayGamesPlatform.Instance.ShownLeaderboard;
        // The assignment inside the print updates boardShown, so the same board is not reported
        // twice.
        if (board != boardShown) Console.WriteLine("leaderboard shown: " + (boardShown = board));
    }
}
