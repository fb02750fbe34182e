/*
 * Switches between the start, play and game-over screens from GameManager events: the start event
 * shows the play UI, and the ready event shows game over. A tap on the start screen begins a new
 * game. A tap anywhere else shows an interstitial if one is available and returns to the start
 * screen, which clears the game. It also shows a what's-new panel once per app version and
 * forwards the rate, share and leaderboard buttons.
 */
namespace SnakeColorRun
{
  using System;
  using UnityEngine;
  using Object = UnityEngine.Object;

public class GameUI : MonoBehaviour
{
  public GameObject gameStartUI;
  public GameObject gamePlayUI;
  public GameObject gameOverUI;
  public GameObject whatsNewUI;

  void Start ()
  {
    var gameManager = GameManager.instance;
    gameManager.gameStartEvent.AddListener(OnGameStart);
    gameManager.gameReadyEvent.AddListener(OnGameReady);

    StartScreen();

    // The key contains Application.version, so each installed version shows the panel once.
    string whatsNewKey = "WhatsNewShown_" + Application.version;
    if(whatsNewUI != null && !PlayerPrefs.HasKey(whatsNewKey)){
      var newStuff = GameObject.Instantiate(whatsNewUI);
      newStuff.transform.SetParent(this.transform, false);

      // Saving at once keeps the flag even if the app ends before PlayerPrefs would otherwise be
      // written.
      PlayerPrefs.SetInt(whatsNewKey, 1);
      PlayerPrefs.Save();
    }
  }

  void OnDisable ()
  {
    var gameManager = GameManager.instance;
    gameManager.gameStartEvent.RemoveListener(OnGameStart);
    gameManager.gameReadyEvent.RemoveListener(OnGameReady);
  }

  private void StartScreen()
  {
    gameStartUI.SetActive(true);
    gameOverUI.SetActive(false);
    gamePlayUI.SetActive(false);

    GameManager.instance.ClearGame();
  }

  private void OnGameStart()
  {
    gameStartUI.SetActive(false);
    gameOverUI.SetActive(false);
    gamePlayUI.SetActive(true);
  }

  private void OnGameReady()
  {
    gameStartUI.SetActive(false);
    gameOverUI.SetActive(true);
    gamePlayUI.SetActive(false);
  }

  public void OnTapped()
  {
    if(gameStartUI.activeSelf){
      GameManager.instance.NewGame();
    } else {
      AdsManager adsMgr = GameManager.instance.adsManager;
      if(adsMgr.InterstitialAvailable){
        // null passes no completion callback; StartScreen runs right after without waiting for the
        // ad.
        adsMgr.ShowInterstitial(null);
      }
      StartScreen();
    }
  }

  public void RateNow()
  {
    Application.OpenURL(SocialManager.AppStoreUrl);
  }

  public void ShareNow(string media)
  {
    // Any other media name, including an empty one, falls through to the generic share.
    switch(media){
    case "Ask":
      GameManager.instance.socialManager.AppInvite();
      break;
    case "Facebook":
      GameManager.instance.socialManager.ShareFacebook();
      break;
    case "Twitter":
      GameManager.instance.socialManager.ShareTwitter();
      break;
    default:
      GameManager.instance.socialManager.ShareOther();
      break;
    }
  }

  public void ShowTopScores()
  {
    GameManager gameManager = GameManager.instance;
    gameManager.leaderboardManager.ShowLeaderboard(gameManager.score.mode);
  }

}
}
