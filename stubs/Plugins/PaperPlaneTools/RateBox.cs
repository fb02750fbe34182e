// Stand-in for the rate-prompt plug-in: it counts the game's custom events and, once the count reaches
// MinCustomEventsCount, Show() puts up a rate alert whose Rate button opens the store page.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        public const int MinCustomEventsCount = 3;

        private static RateBox instance;
        public static RateBox Instance { get { return instance ?? (instance = new RateBox()); } }

        internal RateBoxPrefabScript settings;
        private int customCounter;

        public static string GetStoreUrl(string appStoreAppId, string playMarketAppBundleId)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
                return "https://itunes.apple.com/app/id" + appStoreAppId;
            return "https://play.google.com/store/apps/details?id=" + playMarketAppBundleId;
        }

        public void IncrementCustomCounter(int delta)
        {
            customCounter += delta;
        }

        public void Show()
        {
            if (customCounter < MinCustomEventsCount) return;
            customCounter = 0;
            new Alert("Rate " + Application.productName, "If you enjoy playing, please take a moment to rate it.")
                .SetPositiveButton("Rate", Rate)
                .SetNegativeButton("Later", null)
                .Show();
        }

        private void Rate()
        {
            Application.OpenURL(GetStoreUrl(settings.appStoreAppId, settings.playMarketAppBundleId));
        }
    }

    /// <summary>Holds the store ids for the rate prompt.</summary>
    public class RateBoxPrefabScript : MonoBehaviour
    {
        public string appStoreAppId;
        public string playMarketAppBundleId;

        private void Awake()
        {
            RateBox.Instance.settings = this;
        }
    }
}
