// Stand-in for the ad service's client (GoogleMobileAds.Api): no ad is fetched or shown. A load
// succeeds at once and raises OnAdLoaded; Show, Hide and Destroy print; a rewarded Show pays the
// reward and uses the ad up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// What the banner, native banner and interstitial have in common here.
    /// </summary>
    public class Ad
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected Ad(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Loads at once and raises OnAdLoaded before returning, and OnAdFailedToLoad is never
        /// raised here; the real ads client fetches asynchronously and raises its events later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log($"{GetType().Name} {adUnitId} loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;
        public void Show() => Debug.Log($"{GetType().Name} {adUnitId} shown");
        public void Hide() => Debug.Log($"{GetType().Name} {adUnitId} hidden");
        public void Destroy() => Debug.Log($"{GetType().Name} {adUnitId} destroyed");
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
        {
        }
    }

    public class NativeExpressAdView : Ad
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
        {
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId)
        {
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Debug.Log($"RewardBasedVideoAd {adUnitId} loaded");
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Pays the reward before returning, with no video played.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Debug.Log("RewardBasedVideoAd shown to the end");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
