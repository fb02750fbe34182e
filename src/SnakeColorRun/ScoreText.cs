/*
 * Shows the current score in the Text on its object, or the best score and rank when showBestScore
 * is set. It refreshes on enable, then on leaderboard updates for the best score or on game score
 * events for the current score, and formats the value as time in Survivor mode.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Events;

  public class ScoreText : MonoBehaviour {

    public bool showBestScore;
    public Text rankText;

    private Text scoreText;

    void Awake ()
    {
      scoreText = GetComponent<Text>();
    }

    void OnEnable()
    {
      ShowScore();
      if(showBestScore){
        GameManager.instance.leaderboardManager.AddListener(ShowScore);
      } else {
        GameManager.instance.gameScoreEvent.AddListener(ShowScore);
      }
    }

    void OnDisable()
    {
      if(showBestScore){
        GameManager.instance.leaderboardManager.RemoveListener(ShowScore);
      } else {
        GameManager.instance.gameScoreEvent.RemoveListener(ShowScore);
      }
    }

    public void ShowScore()
    {
      ScoreScheme score = GameManager.instance.score;
      int displayingScore = showBestScore ? score.bestScore : score.value;

      scoreText.text = GameManager.instance.gameMode == GameMode.Survivor ? MyUtils.SecondsToHHMMSS(displayingScore)
        : displayingScore.ToString();

      if(showBestScore && rankText){
        // Rank is clamped for display: 0 or less shows N/A, and above 999 shows 999+, e.g. 1500
        // gives 999+.
        if(score.currentRank <= 0){
          rankText.text = "N/A";
        } else if(score.currentRank > 999) {
          rankText.text = "999+";
        } else {
          rankText.text = score.currentRank.ToString();
        }
      }
    }
  }
}
