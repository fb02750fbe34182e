// Stand-in for the Appodeal ads SDK: no ad network here. The ad types given to initialize count as loaded;
// showing a loaded ad calls the listener's Shown, pauses the app, then Finished (rewarded video, unless the
// user closes it early) and Closed, and resumes it. The banner's state is kept for the host.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER_VIEW = 2;
        public const int REWARDED_VIDEO = 4;
        public const int BANNER_HORIZONTAL_CENTER = -1;

        private static int loaded;
        private static IRewardedVideoAdListener rewardedVideoListener;
        private static IInterstitialAdListener interstitialListener;

        /// <summary>Host side: whether the banner is on screen.</summary>
        public static bool BannerShown { get; private set; }

        /// <summary>Host side: ads of each type shown so far, interstitial and rewarded video.</summary>
        public static int InterstitialsShown { get; private set; }
        public static int RewardedVideosShown { get; private set; }

        /// <summary>Host side: the user closes rewarded videos before they finish.</summary>
        public static bool VideosClosedEarly { get; set; }

        /// <summary>No location is asked for here, so there is no check to turn off.</summary>
        public static void disableLocationPermissionCheck() { }

        /// <summary>No networks are reached here, so none is left to turn off.</summary>
        public static void disableNetwork(string network, int adTypes) { }

        public static void initialize(string appKey, int adTypes) { loaded |= adTypes; }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedVideoListener = listener; }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }

        public static bool isLoaded(int adType) { return (loaded & adType) == adType; }

        public static bool showBannerView(int yAxis, int xGravity, string placement)
        {
            BannerShown = isLoaded(BANNER_VIEW);
            return BannerShown;
        }

        public static void hideBannerView() { BannerShown = false; }

        public static void hide(int adTypes)
        {
            if ((adTypes & BANNER_VIEW) != 0) BannerShown = false;
        }

        public static bool show(int adType)
        {
            if (!isLoaded(adType)) return false;
            if (adType == REWARDED_VIDEO)
            {
                RewardedVideosShown++;
                if (rewardedVideoListener != null) rewardedVideoListener.onRewardedVideoShown();
                Host.Pause(true);
                if (rewardedVideoListener != null)
                {
                    if (!VideosClosedEarly) rewardedVideoListener.onRewardedVideoFinished(1, "revive");
                    rewardedVideoListener.onRewardedVideoClosed();
                }
            }
            else
            {
                InterstitialsShown++;
                if (interstitialListener != null) interstitialListener.onInterstitialShown();
                Host.Pause(true);
                if (interstitialListener != null) interstitialListener.onInterstitialClosed();
            }
            Host.Pause(false);
            return true;
        }
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }
}
