// Stand-in for the Heyzap ads SDK (HeyzapAds, HZInterstitialAd, HZIncentivizedAd): what
// AdvertisementManager calls. Ads are fetched when Start was given a publisher id, and are not when
// it is empty; a shown ad displays nothing and is hidden on the next frame, and a rewarded video
// is then reported complete. Fetches and listener calls come on a later frame (Host.Later).
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static string publisherId;

        public static void Start(string publisherId, int options)
        {
            HeyzapAds.publisherId = publisherId;
            HZInterstitialAd.available = false;
            HZIncentivizedAd.available = false;
            HZInterstitialAd.Fetch();
        }

        internal static void Fetch(System.Action done)
        {
            Host.Later(() => { if (!string.IsNullOrEmpty(publisherId)) done(); });
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static bool available;
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static bool IsAvailable() { return available; }
        internal static void Fetch() { HeyzapAds.Fetch(() => available = true); }

        public static void Show()
        {
            if (!available) return;
            available = false;
            Host.Later(() =>
            {
                if (listener != null) listener("hide", "default");
                Fetch();
            });
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static bool available;
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static bool IsAvailable() { return available; }
        public static void Fetch() { HeyzapAds.Fetch(() => available = true); }

        public static void Show()
        {
            if (!available) return;
            available = false;
            Host.Later(() =>
            {
                if (listener == null) return;
                listener("incentivized_result_complete", "default");
                listener("hide", "default");
            });
        }
    }
}
