using System;
using System.IO;
using SnakeColorRun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app as the example does, on a data folder of the test's own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "snake-tests", Guid.NewGuid().ToString("N"));
    protected Scene scene;

    /// <summary>A new app start on the same data folder: reset, build the scene, one frame.</summary>
    protected void Start(int seed = 1, RuntimePlatform platform = RuntimePlatform.Android, Action<Scene> before = null)
    {
        Host.Reset(dataDir, seed, platform);
        scene = Scene.Build();
        if (before != null) before(scene);
        Host.Frame();
    }

    /// <summary>Starts with no random items, so only what a test places is in the snake's path.</summary>
    protected void StartEmpty()
    {
        Start(before: s => s.config.itemDensity = 0);
    }

    protected void Tap(string button)
    {
        var found = scene.FindButton(button);
        Assert.True(found != null, button + " is not on screen");
        Host.Tap(found.gameObject);
        Host.Run(0.2f);
    }

    protected void WriteBoards(string json)
    {
        Directory.CreateDirectory(dataDir);
        File.WriteAllText(Path.Combine(dataDir, "leaderboards.json"), json);
    }

    protected static string Text(GameObject root, string name)
    {
        foreach (var text in root.GetComponentsInChildren<Text>())
            if (text.name == name) return text.text;
        return null;
    }

    protected int Nodes { get { return GameObject.Find(SnakeController.SnakeNodesHolder).transform.childCount; } }

    protected LevelGenerator Level
    {
        get
        {
            var level = GameObject.Find("ClassicGame(Clone)") ?? GameObject.Find("SurvivalGame(Clone)");
            return level ? level.GetComponent<LevelGenerator>() : null;
        }
    }

    /// <summary>Puts the theme's item in the head's lane, ahead of it, as the level places items, then gives it a colour.</summary>
    protected GameObject Place(ItemType type, float ahead, string colorTag)
    {
        var y = Mathf.Round(scene.snake.Head.transform.position.y) + ahead;
        var item = UnityEngine.Object.Instantiate(scene.theme.ItemPrefab(type), new Vector3(scene.snake.Head.transform.position.x, y, 0), Quaternion.identity, Level.itemParent);
        Host.Frame();
        item.GetComponentInChildren<ColorSprite>().SetColor(colorTag);
        return item;
    }

    /// <summary>Runs frames until the condition holds, for 20 s of game time at most.</summary>
    protected static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 1000 && !condition(); i++) Host.Frame();
        Assert.True(condition(), "not reached in 20 s");
    }

    /// <summary>An unbreakable line in the path takes every node.</summary>
    protected void Die()
    {
        Place(ItemType.Line, 2, "Red");
        Until(() => !scene.snake.IsAlive);
        Host.Frame();
    }

    public void Dispose()
    {
        var errors = Host.Exceptions.ToArray();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        Assert.Empty(errors);
    }
}
