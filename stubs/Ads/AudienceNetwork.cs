// Stand-in for the Facebook Audience Network SDK's interstitial (AudienceNetwork.InterstitialAd):
// what AdvertisementManager calls. It loads when its placement id is set, displays nothing when
// shown and is closed on the next frame; callbacks come on a later frame (Host.Later).
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        readonly string placementId;
        bool loaded, disposed;

        public Action interstitialAdDidLoad;
        public Action interstitialAdDidClose;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            Host.Later(() =>
            {
                if (disposed || string.IsNullOrEmpty(placementId)) return;
                loaded = true;
                if (interstitialAdDidLoad != null) interstitialAdDidLoad();
            });
        }

        public bool Show()
        {
            if (!loaded || disposed) return false;
            loaded = false;
            Host.Later(() => { if (interstitialAdDidClose != null) interstitialAdDidClose(); });
            return true;
        }

        public void Dispose() { disposed = true; }
    }
}
