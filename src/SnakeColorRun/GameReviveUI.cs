/*
 * Offers a revive after game over and otherwise moves the game on to its ready state. Game over
 * opens the revive panel with a countdown only when the cooldown has passed and a revive can be
 * paid for, either with ads off or with a rewarded video ready. remainingTime then drives Update,
 * which calls GameManager.OnGameReady when it runs out. Accepting the offer stops that clock and
 * revives either directly or from the rewarded video's callback.
 */
namespace SnakeColorRun
{
	using System;
	using Object = UnityEngine.Object;

	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class GameReviveUI : MonoBehaviour
	{
		public GameObject revivePanel;
		public GameObject loadingIndicator;

		public CountDown timerCountDown;
		public int waitingTime = 5;

		private float remainingTime = 0;

		private float lastReviveTime = 0;
		public float reviveCoolingTime = 60;

		void Start ()
		{
			timerCountDown.timer = waitingTime;
			// Sets the last revive far enough in the past that the first game over passes the
			// cooldown; e.g. a cooling time of 60 gives -160.
			lastReviveTime = -reviveCoolingTime - 100;
		}

		void OnEnable ()
		{
			GameManager.instance.gameOverEvent.AddListener(OnGameOver);
			GameManager.instance.gameReviveEvent.AddListener(OnGameRevive);
			revivePanel.SetActive(false);
			loadingIndicator.SetActive(false);
		}

		void OnDisable ()
		{
			GameManager.instance.gameOverEvent.RemoveListener(OnGameOver);
			GameManager.instance.gameReviveEvent.RemoveListener(OnGameRevive);
		}

		void OnGameOver()
		{
			AdsManager adsMgr = GameManager.instance.adsManager;

			bool shouldRevive = Time.time - lastReviveTime >= reviveCoolingTime
				&& (adsMgr.noAds || adsMgr.RewardedVideoAvailable);
			if(shouldRevive){
				revivePanel.SetActive(true);
				timerCountDown.StartTimer();
				// The panel closes a quarter second after the waitingTime-second countdown shows
				// its timeout text.
				remainingTime = waitingTime + 0.25f;
			} else {
				Debug.Log("GameReviveUI - Revive is not available");
				// A short nonzero value makes Update call OnGameReady on a later frame.
				remainingTime = 0.1f;
			}
		}

		void OnGameRevive()
		{
			revivePanel.SetActive(false);
			remainingTime = 0;
		}

		// Update is called once per frame
		void Update ()
		{
			if(remainingTime <= 0){
				return;
			}

			remainingTime -= Time.deltaTime;
			if(remainingTime <= 0){
				remainingTime = 0;
				revivePanel.SetActive(false);
				GameManager.instance.OnGameReady();
			}
		}

		public void OnRevive()
		{
			// 0.1 is the no-revive value, so this accepts only while the offer is open; e.g. with
			// waitingTime 5, presses within about 5.15 seconds count.
			if(remainingTime > 0.1f){
				// Zeroing the clock keeps Update from calling OnGameReady while the revive is in
				// progress.
				remainingTime = 0;
				lastReviveTime = Time.time;
				revivePanel.SetActive(false);

				AdsManager adsMgr = GameManager.instance.adsManager;
				if(adsMgr.noAds){
					OnRewarded();
				} else {
					loadingIndicator.SetActive(true);
					adsMgr.ShowRewardedVideo(OnRewarded);
				}
			}
		}

		void OnApplicationPause(bool isPause)
		{
			// Back from a video that gave no revive: Update calls OnGameReady on a later frame.
			if(!isPause && loadingIndicator.activeSelf){
				loadingIndicator.SetActive(false);
				remainingTime = 0.1f;
			}
		}

		public void OnRewarded()
		{
			Debug.Log("Game Revived");
			loadingIndicator.SetActive(false);
			GameManager.instance.Revive();
		}
	}
}
