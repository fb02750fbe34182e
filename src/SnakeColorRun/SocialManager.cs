/*
 * Handles sharing and rating. The share methods wait for the frame to finish rendering, capture
 * the screen into a texture, and pass it with a filled-in message to SPShareUtility for Facebook,
 * Twitter or a generic share. AppInvite offers text-only invites instead. Message templates carry
 * APP_NAME, APP_URL and HASH_TAGS tokens, which ReplaceShareText fills with the product name,
 * store URL and hashtag. Awake points the RateBox component on this object at the app ids, and
 * each gameReadyEvent bumps its custom counter and asks it to show.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeColorRun
{
    public class SocialManager : MonoBehaviour
    {
        public const string AndroidAppBundleID = "com.calvinia.snakecolorrun";
        public const string iOSAppID = "YOUR_IOS_APP_ID";
        public const string HashTagsStr = "#SnakeColorRun";

        /// <summary>
        /// ReplaceShareText fills APP_URL from AppStoreUrl.
        /// </summary>
        public const string DefaultShareMessage = "Beat my score at APP_NAME. Play Now APP_URL\nHASH_TAGS";
        /// <summary>
        /// Omits APP_URL, so Facebook shares carry only the name and hashtags.
        /// </summary>
        public const string FacebookShareMessage = "Beat my score at APP_NAME\nHASH_TAGS";
        public const string AppShareMessage = "APP_NAME HASH_TAGS - Play Now APP_URL\n";

        public static string AppStoreUrl
        {
            get
            {
                return PaperPlaneTools.RateBox.GetStoreUrl(iOSAppID, AndroidAppBundleID);
            }
        }

        /// <summary>
        /// Plain string replacement, so every occurrence of each token is replaced.
        /// </summary>
        public static string ReplaceShareText(string text)
        {
            return text.Replace("APP_NAME", Application.productName)
                .Replace("APP_URL", AppStoreUrl)
                .Replace("HASH_TAGS", HashTagsStr);
        }

        public void AppInvite()
        {
            new PaperPlaneTools.Alert("Share This", "Please spread some words. More fun challenging your friends!")
                .SetPositiveButton("Facebook", AppInviteFacebook)
                .SetNeutralButton("Twitter", AppInviteTwitter)
                .SetNegativeButton("Later", null)
                .Show();
        }

        public void ShareFacebook()
        {
            StartCoroutine(TakeScreenshot("Facebook"));
        }

        public void ShareTwitter()
        {
            StartCoroutine(TakeScreenshot("Twitter"));
        }

        public void ShareOther()
        {
            StartCoroutine(TakeScreenshot("Other"));
        }

        public void AppInviteFacebook()
        {
            var message = ReplaceShareText(AppShareMessage);
            SPShareUtility.FacebookShare(message);
        }

        public void AppInviteTwitter()
        {
            var message = ReplaceShareText(AppShareMessage);
            SPShareUtility.TwitterShare(message);
        }

        IEnumerator TakeScreenshot(string media)
        {
            // ReadPixels reads the current render target, so capturing after WaitForEndOfFrame
            // gets the fully rendered frame, UI included.
            yield return new WaitForEndOfFrame();

            // Make setting | Player Settings to Android + iOS
            var message = ReplaceShareText(media == "Facebook" ? FacebookShareMessage : DefaultShareMessage);
            var width = Screen.width;
            var height = Screen.height;

            // Full-screen RGB24 texture without mipmaps; any media string other than Facebook or
            // Twitter goes to the generic share below.
            var screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);  //Create Texture
            screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenshot.Apply();

            switch (media)
            {
                case "Facebook":
                    SPShareUtility.FacebookShare(message, screenshot);
                    break;
                case "Twitter":
                    SPShareUtility.TwitterShare(message, screenshot);
                    break;
                default:
                    SPShareUtility.ShareMedia(Application.productName, message, screenshot);
                    break;
            }

            // The texture is destroyed as soon as the share call returns.
            Destroy(screenshot);
        }

        void Awake()
        {
            // Requires a RateBoxPrefabScript on the same GameObject.
            var rateBoxScript = GetComponent<PaperPlaneTools.RateBoxPrefabScript>();
            rateBoxScript.appStoreAppId = iOSAppID;
            rateBoxScript.playMarketAppBundleId = AndroidAppBundleID;
        }

        void Start()
        {
            GameManager.instance.gameReadyEvent.AddListener(OnGameReady);
        }

        void OnGameReady()
        {
            PaperPlaneTools.RateBox.Instance.IncrementCustomCounter(1);
            PaperPlaneTools.RateBox.Instance.Show();
        }

    }
}
