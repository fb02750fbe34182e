using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app as the example does, on a data folder of the test's own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "snake-tests", Guid.NewGuid().ToString("N"));
    protected Scene scene;

    /// <summary>A new app start on the same data folder: reset, build the scene, one frame.</summary>
    protected void Start(int seed = 1, RuntimePlatform platform = RuntimePlatform.Android)
    {
        Host.Reset(dataDir, seed, platform);
        scene = Scene.Build();
        Host.Frame();
    }

    protected void Tap(string button)
    {
        var found = scene.FindButton(button);
        Assert.True(found != null, button + " is not on screen");
        Host.Tap(found.gameObject);
        Host.Run(0.2f);
    }

    public void Dispose()
    {
        var errors = Host.Exceptions.ToArray();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        Assert.Empty(errors);
    }
}
