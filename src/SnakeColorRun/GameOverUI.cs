/*
 * Fills in the game-over texts each time the panel is enabled. The score and best score go through
 * MyUtils.SecondsToHHMMSS in Survivor mode and are shown as plain numbers otherwise, and the
 * new-best indicator follows GameManager's newBestScore flag.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;
  using Random = System.Random;

  public class GameOverUI : MonoBehaviour {

    public UnityEngine.UI.Text scoreText;
    public UnityEngine.UI.Text bestScoreText;
    public GameObject newBestScoreIndicator;

    void OnEnable ()
    {
      GameManager gameManager = GameManager.instance;
      ScoreScheme score = gameManager.score;
      bool survivalMode = GameManager.instance.gameMode == GameMode.Survivor;
      scoreText.text = survivalMode ? MyUtils.SecondsToHHMMSS(score.value) : score.value.ToString();
      bestScoreText.text = survivalMode ? MyUtils.SecondsToHHMMSS(score.bestScore) : score.bestScore.ToString();
      newBestScoreIndicator.SetActive(gameManager.newBestScore);
    }

  }

}
