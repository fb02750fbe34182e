/*
 * Wraps the Appodeal SDK for banner, interstitial and rewarded video ads, all switched off once
 * the NoAds flag is stored. Start registers this component as the SDK's rewarded-video and
 * interstitial listener and shows the banner. Callers check RewardedVideoAvailable or
 * InterstitialAvailable, then call ShowRewardedVideo or ShowInterstitial with a callback. The
 * callbacks wait in fields and run later: the interstitial one when the ad closes or the app
 * resumes, the video one only on resume after the SDK reports the video finished. One timestamp,
 * lastInterstitialTime, spaces interstitials apart, and rewarded videos push it forward.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.Events;

namespace SnakeColorRun
{
    /// <summary>
    /// Implements both Appodeal listener interfaces so the SDK can call the on... methods below
    /// once Start registers this object.
    /// </summary>
    public class AdsManager : MonoBehaviour, IRewardedVideoAdListener, IInterstitialAdListener
    {

        /// <summary>
        /// Serializable so the two events below can be wired in the Inspector; the bool is true
        /// when an ad is shown and false when it closes.
        /// </summary>
        [System.Serializable]
        public class AdShowEvent : UnityEvent<bool> { }

        private const string APP_KEY = "YOUR_APPODEAL_APP_KEY";
        /// <summary>
        /// Banner height in density-independent pixels; Start converts it to screen pixels.
        /// </summary>
        private const int BannerHeightInDP = 50;

        /// <summary>
        /// Pending callbacks, each set to null after it runs so one ad gives at most one reward.
        /// </summary>
        private UnityAction videoRewardCallback;
        private UnityAction interstitialRewardCallback;
        /// <summary>
        /// Set by onRewardedVideoFinished; VideoRewardCallback runs only when it is true, so a
        /// video closed before it finishes gives no reward.
        /// </summary>
        private bool videoRewardFinished;

        // video ads period
        public float interstitialReloadTime = 10f;
        // Interstitial will be ignored if RewardedVideo ads show maximum time can be calculate by:
        // videoRewardCompensativeTime + time to playback the vid (~ 30s)
        public bool videoRewardResetInterstitialReloadTime = true;
        /// <summary>
        /// Seconds added to lastInterstitialTime when a rewarded video is requested.
        /// </summary>
        public float videoRewardCompensativeTime = 20f;

        [HideInInspector]
        public bool noAds; // NoAds Premium is true

        public AdShowEvent onVideoReward = new AdShowEvent();
        public AdShowEvent onInterstitialReward = new AdShowEvent();

        /// <summary>
        /// Time.time of the last interstitial request, or a future time after a rewarded video;
        /// InterstitialAvailable measures the cooldown from it.
        /// </summary>
        private float lastInterstitialTime;

        private void Awake()
        {
            // Read in Awake so the flag is set before Start decides whether to initialise the SDK.
            noAds = UEncryptPrefs.HasKey("NoAds");
        }

        void Start()
        {
            // With NoAds no SDK call is made, no listener is registered and no banner is shown.
            if (noAds)
                return;

            // disable LocationPermissionManager
            Appodeal.disableLocationPermissionCheck();

            // disable SDK warning
            Appodeal.disableNetwork("admob", Appodeal.REWARDED_VIDEO);

            // initial Appodeal
            Appodeal.initialize(APP_KEY, Appodeal.INTERSTITIAL | Appodeal.BANNER_VIEW | Appodeal.REWARDED_VIDEO);
            Appodeal.setRewardedVideoCallbacks(this);
            Appodeal.setInterstitialCallbacks(this);

            // dp to pixel
            int bannerHeight = Mathf.RoundToInt(BannerHeightInDP *  Screen.dpi / 160f);
            // Example: at 320 dpi, 50 dp becomes 100 px, so the banner's vertical position is the
            // screen height minus 100.
            Appodeal.showBannerView(Screen.currentResolution.height - bannerHeight, Appodeal.BANNER_HORIZONTAL_CENTER, "banner_view");

            // Starts the cooldown at launch, so no interstitial is offered in the first
            // interstitialReloadTime seconds.
            lastInterstitialTime = Time.time;

        }

        #region No Ads Service

        public void NoAdsPurchased()
        {
            noAds = true;
            // Stores the key that Awake checks with HasKey on later launches; PlayerPrefs.Save
            // writes preferences to disk at once.
            UEncryptPrefs.SetInt("NoAds", 1);
            PlayerPrefs.Save();

            // Removes ads already on screen; later requests are blocked by the noAds checks in the
            // availability properties.
            Appodeal.hideBannerView();
            Appodeal.hide(Appodeal.INTERSTITIAL);

            new PaperPlaneTools.Alert("No Ads Premium", "Thanks for purchasing our service. Now you enjoy playing without any ads").
                SetPositiveButton("Dismiss", null).Show();
        }

        #endregion

        #region Public Method To Request Ads

        public bool RewardedVideoAvailable {
            get {
                if (noAds)
                    return false;
                return Appodeal.isLoaded (Appodeal.REWARDED_VIDEO);
            }
        }

        public bool InterstitialAvailable
        {
            get
            {
                if (noAds)
                    return false;

                // Example with reload 10: last request at 50 and now 55 gives 5 < 10, so false.
                if (Time.time - lastInterstitialTime < interstitialReloadTime)
                {
                    Debug.Log("AdsManager - Interstitial Waiting Reload");
                    return false;
                }
                return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
            }
        }

        /// <summary>
        /// Stores the callback to run when the app resumes after the video has finished.
        /// </summary>
        public bool ShowRewardedVideo(UnityAction rewardCallback)
        {
            // Replaces any earlier pending video callback.
            videoRewardCallback = rewardCallback;
            videoRewardFinished = false;

            if (videoRewardResetInterstitialReloadTime)
            {
                // Example: reload 10, compensation 20, video at t=100 sets 120, so interstitials
                // are offered again only from t=130.
                lastInterstitialTime = Time.time + videoRewardCompensativeTime;
            }

            // Returns the SDK's result for the request; the callback stays stored even when this
            // is false.
            return Appodeal.show(Appodeal.REWARDED_VIDEO);
        }

        public bool ShowInterstitial(UnityAction rewardCallback)
        {
            interstitialRewardCallback = rewardCallback;

            // Restarts the cooldown at the moment of the request.
            lastInterstitialTime = Time.time;
            return Appodeal.show(Appodeal.INTERSTITIAL);
        }

        #endregion

        #region Callback Observers

        /// <summary>
        /// Unity passes false when the app regains focus after a full-screen ad; both pending
        /// callbacks are tried then.
        /// </summary>
        void OnApplicationPause(bool isPause)
        {
            Debug.Log("AdsManager - OnApplicationPause: " + isPause);
            // check only when app become active again
            if (!isPause)
            {
                VideoRewardCallback();
                InterstitialRewardCallback();
            }
        }

        /// <summary>
        /// Runs only for a finished video; clears the callback after the call so a later resume
        /// does not reward twice.
        /// </summary>
        void VideoRewardCallback()
        {
            if (videoRewardCallback != null && videoRewardFinished)
            {
                Debug.Log("VideoRewardCallback: " + videoRewardCallback.ToString());
                videoRewardCallback.Invoke();
                videoRewardCallback = null;
            }
        }

        void InterstitialRewardCallback()
        {
            if (interstitialRewardCallback != null)
            {
                Debug.Log("InterstitialRewardCallback: " + interstitialRewardCallback.ToString());
                interstitialRewardCallback.Invoke();
                interstitialRewardCallback = null;
            }
        }

        #region RewardedVideo

        public void onRewardedVideoLoaded()
        {
            Debug.Log("RewardedVideo Loaded");
        }

        public void onRewardedVideoFailedToLoad()
        {
            Debug.Log("RewardedVideo FailedToLoad");
        }

        /// <summary>
        /// Only marks the video finished; the reward waits for OnApplicationPause(false). amount
        /// and name are just logged.
        /// </summary>
        public void onRewardedVideoFinished(int amount, string name)
        {
            Debug.Log("RewardedVideo: " + amount + " " + name);
            videoRewardFinished = true;
        }

        /// <summary>
        /// onVideoReward gets true on show and false on close, so listeners can bracket the time
        /// the ad is on screen.
        /// </summary>
        public void onRewardedVideoShown()
        {
            Debug.Log("RewardedVideo Shown");
            onVideoReward.Invoke(true);
        }

        public void onRewardedVideoClosed()
        {
            Debug.Log("RewardedVideo Closed");
            onVideoReward.Invoke(false);
        }

        #endregion

        #region Interstitial

        public void onInterstitialLoaded()
        {
            print("Interstitial loaded");
        }
        public void onInterstitialFailedToLoad()
        {
            print("Interstitial failed");
        }
        public void onInterstitialClicked()
        {
            print("Interstitial clicked");
        }
        public void onInterstitialShown()
        {
            print("Interstitial opened");
            onInterstitialReward.Invoke(true);
        }
        public void onInterstitialClosed()
        {
            print("Interstitial closed");
            onInterstitialReward.Invoke(false);
            // Runs the interstitial callback on close; if the resume path ran first, the field is
            // already null and nothing happens.
            InterstitialRewardCallback();
        }
        #endregion

        #endregion

    }

}
