// Stand-in for the native share plug-in: no share sheet here, so each share is kept as the last share
// (network, text, image size) for the host to show.
using UnityEngine;

public static class SPShareUtility
{
    public sealed class Share
    {
        public string network;
        public string text;
        public int imageWidth;
        public int imageHeight;
    }

    public static Share LastShare { get; private set; }

    public static void FacebookShare(string message, Texture2D image = null) { Keep("Facebook", message, image); }

    public static void TwitterShare(string message, Texture2D image = null) { Keep("Twitter", message, image); }

    public static void ShareMedia(string caption, string message, Texture2D image) { Keep(caption, message, image); }

    private static void Keep(string network, string message, Texture2D image)
    {
        LastShare = new Share
        {
            network = network,
            text = message,
            imageWidth = image ? image.width : 0,
            imageHeight = image ? image.height : 0,
        };
    }
}
