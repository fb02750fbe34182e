/*
 * Lets the player toggle GameManager's game mode between Breaker and Survivor. It shows the
 * indicator of each entry whose mode matches the current mode and hides the others.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;

  public class GameModeUI : MonoBehaviour {

    [Serializable]
    public sealed class GameModeText
    {
      public GameMode mode;
      public GameObject indicator;
    }

    public GameModeText[] gameModeIndicators;

    void OnEnable ()
    {
      ShowCurrentMode();
    }

    public void SwitchNextMode()
    {
      var gameManager = GameManager.instance;
      // Only these two modes switch; any other mode stays as it is, but the indicators are still
      // refreshed.
      switch(gameManager.gameMode){
      case GameMode.Breaker:
        gameManager.gameMode = GameMode.Survivor;
        break;
      case GameMode.Survivor:
        gameManager.gameMode = GameMode.Breaker;
        break;

      }

      ShowCurrentMode();
    }

    private void ShowCurrentMode()
    {
      GameMode mode = GameManager.instance.gameMode;
      foreach(var md in gameModeIndicators){
        md.indicator.SetActive(md.mode == mode);
      }

    }
  }
}
