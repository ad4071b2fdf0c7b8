// Stand-in for the ad SDKs (Google Mobile Ads, Audience Network, Unity Ads, Vungle): an ad loads at once and,
// shown, plays to its end: closed, and rewarded for a rewarded ad. Each showing is printed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }
    /// <summary>
    /// Type and Amount are fixed here. In Google Mobile Ads they carry the reward set up for the ad
    /// unit.
    /// </summary>
    public class Reward : EventArgs { public string Type = "coins"; public double Amount = 1; }
    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(), Banner = new AdSize(); }
    public enum AdPosition { Top, Bottom }
    /// <summary>
    /// Initialize does nothing here, whereas the real Google Mobile Ads call starts the SDK.
    /// </summary>
    public static class MobileAds { public static void Initialize(string appId) { } }

    public class BannerView
    {
        readonly string id;
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Size and position are ignored and Show only prints. A real BannerView places a banner of
        /// that size at that screen position.
        /// </summary>
        public BannerView(string id, AdSize size, AdPosition pos) { this.id = id; }
        public void LoadAd(AdRequest r) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() => Application.Out.WriteLine("ad: admob banner " + id);
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string id) { this.id = id; }
        public void LoadAd(AdRequest r) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Destroy() { loaded = false; OnAdClosed = null; }
        public void Show()
        {
            loaded = false;
            Application.Out.WriteLine("ad: admob interstitial " + id);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        string id;
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public void LoadAd(AdRequest r, string adUnitId) { id = adUnitId; loaded = true; }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            Application.Out.WriteLine("ad: admob rewarded " + id);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace AudienceNetwork
{
    public delegate void FBAdCallback();
    public enum AdSize { BANNER_HEIGHT_50, BANNER_HEIGHT_90 }
    public enum AdPosition { TOP, BOTTOM }

    public abstract class FANAd : IDisposable
    {
        protected readonly string id;
        protected FANAd(string id) { this.id = id; }
        public void Register(GameObject g) { }
        public void Dispose() { }
    }

    public class InterstitialAd : FANAd
    {
        public FBAdCallback InterstitialAdDidLoad, InterstitialAdDidClose;
        public InterstitialAd(string id) : base(id) { }
        public void LoadAd() => InterstitialAdDidLoad?.Invoke();
        public bool Show() { Application.Out.WriteLine("ad: audience network interstitial " + id); InterstitialAdDidClose?.Invoke(); return true; }
    }

    public class RewardedVideoAd : FANAd
    {
        public FBAdCallback RewardedVideoAdDidLoad, RewardedVideoAdDidClose, RewardedVideoAdComplete;
        public RewardedVideoAd(string id) : base(id) { }
        public void LoadAd() => RewardedVideoAdDidLoad?.Invoke();
        public bool Show()
        {
            Application.Out.WriteLine("ad: audience network rewarded " + id);
            RewardedVideoAdComplete?.Invoke();
            RewardedVideoAdDidClose?.Invoke();
            return true;
        }
    }

    public class AdView : FANAd
    {
        public FBAdCallback AdViewDidLoad;
        public AdView(string id, AdSize size) : base(id) { }
        public void LoadAd() => AdViewDidLoad?.Invoke();
        public bool Show(AdPosition pos) { Application.Out.WriteLine("ad: audience network banner " + id); return true; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool initialized;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        /// <summary>
        /// IsReady ignores the placement and is true as soon as Initialize has run, whereas Unity
        /// Ads reports readiness for each placement.
        /// </summary>
        public static bool IsReady(string placement) => initialized;
        public static void Show(string placement) => Show(placement, null);
        public static void Show(string placement, ShowOptions options)
        {
            Application.Out.WriteLine("ad: unity ads " + placement);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

public class AdFinishedEventArgs : EventArgs { public bool IsCompletedView; public double TimeWatched; }

public static class Vungle
{
    public enum Consent { Undefined, Accepted, Denied }
    static readonly System.Collections.Generic.HashSet<string> loaded = new System.Collections.Generic.HashSet<string>();
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static void updateConsentStatus(Consent c, string version) { }
    public static void init(string appId) { }
    public static void loadAd(string placement) => loaded.Add(placement);
    public static bool isAdvertAvailable(string placement) => loaded.Contains(placement);
    public static void playAd(string placement)
    {
        if (!loaded.Contains(placement)) return;
        Application.Out.WriteLine("ad: vungle " + placement);
        onAdFinishedEvent?.Invoke(placement, new AdFinishedEventArgs { IsCompletedView = true });
    }
    public static void onPause() { }
    public static void onResume() { }
}
