using SnakeColorRun;
using UnityEngine;

/// <summary>The classic level as the game runs it, with its state and item density readable by the tests.</summary>
public class ProbeLevel : ClassicGame
{
    public GameState State { get { return currentState; } }
    public float Density { get { return itemDensity; } }

    /// <summary>Puts the probe in place of the Breaker level prefab, with the same settings.</summary>
    public static void Use(Scene scene)
    {
        var original = scene.game.gameModeGenerators[0].levelPrefab.GetComponent<LevelGenerator>();
        var prefab = Host.Prefab("ClassicGame");
        var probe = prefab.AddComponent<ProbeLevel>();
        probe.config = original.config;
        probe.itemParent = Scene.Child(prefab, "Items").transform;
        probe.initialGeneratingOffset = original.initialGeneratingOffset;
        scene.game.gameModeGenerators[0].levelPrefab = prefab;
    }
}
