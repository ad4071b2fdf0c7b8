/*
 * Wraps Google Mobile Ads behind the AdNetworkController overrides: SetAdIDs stores the unit ids,
 * the Init methods build and load the banner, interstitial and rewarded video, and the Show
 * methods display whatever has loaded. The SDK callbacks only set boolean flags, and Update polls
 * those flags each frame, then invokes the stored UnityEvents or shows the banner. Callers' events
 * therefore run from Update, not inside the SDK callback. Each Show call replaces the stored
 * events and clears the matching flags. SetAdIDs must run before either Init method, since the ids
 * start empty.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.AdNetwork
{
    public class AdmobController : AdNetworkController
    {
        private BannerView bannerView;
        private InterstitialAd interstitialAd;
        private RewardBasedVideoAd rewardBasedVideo;

        /// <summary>
        /// Empty until SetAdIDs fills it, and the Init methods pass these ids straight to the SDK.
        /// </summary>
        private string appID = string.Empty;
        private string bannerID = string.Empty;
        private string intersitialID = string.Empty;
        private string rewardedID = string.Empty;

        private UnityEvent onRewardedComplete;
        private UnityEvent onRewardClose;
        private UnityEvent onIntersitialClose;

        /// <summary>
        /// Set by the banner load callback and consumed by Update, which shows the banner once per
        /// load.
        /// </summary>
        private bool isbannerloaded = false;

        // callback flag
        private bool isRewardedCompleted = false;
        private bool isRewardedClose = false;
        private bool isInterDone = false;

        public override void SetAdIDs(string appid, string banner, string intersitial, string rewarded, string native)
        {
            appID = appid;
            bannerID = banner;
            intersitialID = intersitial;
            rewardedID = rewarded;
            Debug.Log(string.Format("admob: {0}-{1}-{2}-{3}-{4}", appid, banner, intersitial, rewarded, native));
        }

        public override void InitIntersitialAndRewarded()
        {
            // The rewarded handlers attach to the shared RewardBasedVideoAd instance, so each call
            // here adds another pair of handlers.
            MobileAds.Initialize(appID);
            AdmobRequestInterstitial();

            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
            AdmobRequestRewardBasedVideo();
        }

        public override void InitBanner()
        {
            AdmobRequestBanner();
        }

        public override bool ShowIntersitial(UnityEvent onCloseEvent)
        {
            onIntersitialClose = onCloseEvent;
            // Cleared so that a close flag left from an earlier ad does not fire this new callback
            // on the next Update.
            isInterDone = false;

            if (interstitialAd != null && interstitialAd.IsLoaded())
            {
                interstitialAd.Show();
                return true;
            }
            return false;
        }

        public override bool IsRewardedReady()
        {
            return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
        }

        public override bool ShowRewarded(UnityEvent onCompletedEvent, UnityEvent onCloseEvent)
        {
            onRewardedComplete = onCompletedEvent;
            onRewardClose = onCloseEvent;

            isRewardedCompleted = false;
            isRewardedClose = false;

            if (IsRewardedReady())
            {
                rewardBasedVideo.Show();
                return true;
            }
            return false;
        }

        public override bool ShowBanner()
        {
            if (bannerView != null)
            {
                bannerView.Show();
                FindObjectOfType<BannerManager>().SetUIHaveBanner();
                return true;
            }
            return false;
        }

        #region private requests
        private void AdmobRequestBanner()
        {
            // A new BannerView replaces the field on every call, and Update shows it once
            // OnAdLoaded sets the flag.
            this.bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Top);
            bannerView.OnAdLoaded += BannerView_OnAdLoaded;

            AdRequest request = new AdRequest.Builder().Build();
            this.bannerView.LoadAd(request);
        }

        private void BannerView_OnAdLoaded(object sender, System.EventArgs e)
        {
            isbannerloaded = true;
        }

        private void AdmobRequestInterstitial()
        {
            interstitialAd = new InterstitialAd(intersitialID);
            interstitialAd.OnAdClosed += InterstitialAd_OnAdClosed;

            AdRequest request = new AdRequest.Builder().Build();
            interstitialAd.LoadAd(request);
        }

        private void InterstitialAd_OnAdClosed(object sender, EventArgs e)
        {
            // The closed ad is destroyed and a fresh one is requested at once, so the next
            // ShowIntersitial can find it loaded. The flag then lets Update fire
            // onIntersitialClose.
            interstitialAd.Destroy();
            AdmobRequestInterstitial();
            isInterDone = true;
        }

        private void AdmobRequestRewardBasedVideo()
        {
            AdRequest request = new AdRequest.Builder().Build();
            this.rewardBasedVideo.LoadAd(request, rewardedID);
        }

        public void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            isRewardedCompleted = true;
        }

        private void RewardBasedVideo_OnAdClosed(object sender, System.EventArgs e)
        {
            // Requesting the next video here lets IsRewardedReady turn true again once that video
            // loads.
            AdmobRequestRewardBasedVideo();
            isRewardedClose = true;
        }
        #endregion

        /// <summary>
        /// Exactly one reward event fires per close. For example, if the user watches to the end,
        /// OnAdRewarded sets isRewardedCompleted and OnAdClosed sets isRewardedClose; the next
        /// frame clears both flags and invokes onRewardedComplete only.
        /// </summary>
        private void Update()
        {
            if (isRewardedClose)
            {
                isRewardedClose = false;
                if (isRewardedCompleted)
                {
                    isRewardedCompleted = false;
                    if (onRewardedComplete != null)
                        onRewardedComplete.Invoke();
                }
                else
                {
                    if (onRewardClose != null)
                        onRewardClose.Invoke();
                }
            }

            if (isInterDone)
            {
                isInterDone = false;
                if (onIntersitialClose != null)
                    onIntersitialClose.Invoke();
            }

            if (isbannerloaded)
            {
                isbannerloaded = false;
                ShowBanner();
            }
        }
    }
}
