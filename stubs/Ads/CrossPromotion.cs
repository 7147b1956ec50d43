// Stand-in for the Android cross-promotion library that AdvertisementManager reaches through
// AndroidJavaClass. The URL given to init names a folder on this machine (a path or a file:// URL);
// its image files, in name order, are the ads, each identified by its position. The backup URL is
// used when the first yields no ads. showCrossAd records the ad it opened.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
    }
}

namespace com.CrossPromotionUnity.ads.initialisation
{
    public static class CrossInterstitialAd
    {
        internal static string url, backupUrl;

        /// <summary>The id of the last ad opened; -1 before any.</summary>
        public static long shownAdID = -1;

        public static void init(AndroidJavaObject activity, string dropboxURL, string backupDropboxURL)
        {
            url = dropboxURL;
            backupUrl = backupDropboxURL;
        }

        public static void showCrossAd(AndroidJavaObject activity, long adID)
        {
            int count = button_dictionary.ButtonImageDictionary.getSize();
            if (count == 0) return;
            // -1 asks for an ad chosen at random.
            shownAdID = adID == -1 ? UnityEngine.Random.Range(0, count) : adID;
        }
    }
}

namespace com.CrossPromotionUnity.ads.button_dictionary
{
    public static class ButtonImageDictionary
    {
        static string[] images = new string[0];

        public static void init()
        {
            images = Images(initialisation.CrossInterstitialAd.url);
            if (images.Length == 0) images = Images(initialisation.CrossInterstitialAd.backupUrl);
        }

        static string[] Images(string url)
        {
            string folder = (url ?? "").Replace("file://", "");
            if (folder == "" || !Directory.Exists(folder)) return new string[0];
            string[] kinds = { ".png", ".jpg", ".jpeg" };
            return Directory.GetFiles(folder).Where(f => kinds.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        public static int getSize() { return images.Length; }
        public static byte[] getAdsButtonImage(int index) { return File.ReadAllBytes(images[index]); }
        public static long getAdsID(int index) { return index; }
    }
}
