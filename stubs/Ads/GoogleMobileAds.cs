// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): what AdvertisementManager calls.
// An ad loads when its unit id is set and fails to load when it is empty; a shown ad displays
// nothing and is dismissed on the next frame. Callbacks come on a later frame (Host.Later).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public enum AdSize { SmartBanner }

    public enum AdPosition { Bottom }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }

        /// <summary>
        /// Loading here succeeds on the next frame whenever the unit id is non-empty, with no
        /// network request. The real SDK can also fail when no ad is available.
        /// </summary>
        public void LoadAd(AdRequest request) { Host.Later(() => loaded = !string.IsNullOrEmpty(unitId) && !destroyed); }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { destroyed = true; loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Host.Later(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }
    }

    public class BannerView
    {
        readonly string unitId;
        bool loaded, showing;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { unitId = adUnitId; }

        /// <summary>Whether the banner is on screen: shown, and loaded.</summary>
        public bool IsShown { get { return showing && loaded; } }

        public void Show() { showing = true; }
        public void Hide() { showing = false; }

        public void LoadAd(AdRequest request)
        {
            Host.Later(() =>
            {
                loaded = !string.IsNullOrEmpty(unitId);
                if (loaded && OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
                if (!loaded && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
            });
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) { Host.Later(() => loaded = !string.IsNullOrEmpty(adUnitId)); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Host.Later(() =>
            {
                // No video plays here: a reward of 1 is granted at once and the ad then closes.
                // The real SDK rewards only after the video is watched.
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
