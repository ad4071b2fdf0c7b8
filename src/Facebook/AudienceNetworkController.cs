/*
 * Drives Audience Network interstitial, rewarded video and banner ads through the
 * AdNetworkController overrides. The SDK delegates here invoke the caller's UnityEvents directly
 * rather than through polled flags, and they reload each full-screen ad as soon as it closes. Load
 * state is kept in three booleans set by the did-load delegates, and the Show methods check these
 * before displaying. SetAdIDs must run before the Init methods, and the app id and native id are
 * only logged.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.AdNetwork
{
    public class AudienceNetworkController : AdNetworkController
    {
        private InterstitialAd interstitialAdFAN;
        private RewardedVideoAd rewardedVideoAdFAN;
        private AdView bannerAdFAN;

        private string FANIntersitial = string.Empty;
        private string FANRewarded = string.Empty;
        private string FANBanner = string.Empty;

        /// <summary>
        /// Set true on load and false on close. The Show methods and IsRewardedReady read only
        /// these flags, not the SDK.
        /// </summary>
        private bool isFANInterLoaded = false;
        private bool isFANRewardLoaded = false;
        private bool isFANBannerLoaded = false;

        private UnityEvent onRewardedComplete;
        private UnityEvent onRewardClose;
        private UnityEvent onIntersitialClose;

        public override void SetAdIDs(string appid, string banner, string intersitial, string rewarded, string native)
        {
            FANIntersitial = intersitial;
            FANBanner = banner;
            FANRewarded = rewarded;
            Debug.Log(string.Format("fan: {0}-{1}-{2}-{3}-{4}", appid, banner, intersitial, rewarded, native));
        }

        public override void InitIntersitialAndRewarded()
        {
            interstitialAdFAN = new InterstitialAd(FANIntersitial);
            // Each ad is registered with this GameObject before its delegates are set and its
            // first load starts.
            interstitialAdFAN.Register(gameObject);

            interstitialAdFAN.InterstitialAdDidLoad = delegate ()
            {
                isFANInterLoaded = true;
            };

            interstitialAdFAN.InterstitialAdDidClose = delegate ()
            {
                // Cleared before the reload, so ShowIntersitial refuses until the new ad's
                // did-load delegate fires again.
                isFANInterLoaded = false;
                interstitialAdFAN.LoadAd();
                if (onIntersitialClose != null)
                    onIntersitialClose.Invoke();
            };

            interstitialAdFAN.LoadAd();

            rewardedVideoAdFAN = new RewardedVideoAd(FANRewarded);
            rewardedVideoAdFAN.Register(gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            rewardedVideoAdFAN.RewardedVideoAdDidLoad = delegate ()
            {
                isFANRewardLoaded = true;
            };

            rewardedVideoAdFAN.RewardedVideoAdDidClose = delegate ()
            {
                // Close fires onRewardClose whether or not the video completed, so a fully watched
                // video raises both onRewardedComplete and onRewardClose.
                isFANRewardLoaded = false;
                rewardedVideoAdFAN.LoadAd();
                if (onRewardClose != null)
                    onRewardClose.Invoke();
            };

            rewardedVideoAdFAN.RewardedVideoAdComplete = delegate ()
            {
                if (onRewardedComplete != null)
                    onRewardedComplete.Invoke();
            };

            rewardedVideoAdFAN.LoadAd();
        }

        public override void InitBanner()
        {
            // A repeat call disposes the old view so that only one banner exists, and the new one
            // shows itself from its did-load delegate.
            if (bannerAdFAN != null)
            {
                bannerAdFAN.Dispose();
            }

            bannerAdFAN = new AdView(FANBanner, AdSize.BANNER_HEIGHT_50);
            bannerAdFAN.Register(gameObject);

            bannerAdFAN.AdViewDidLoad = delegate ()
            {
                isFANBannerLoaded = true;
                ShowBanner();
            };

            bannerAdFAN.LoadAd();
        }

        public override bool ShowIntersitial(UnityEvent onCloseEvent)
        {
            // Stored even when nothing is shown, so it replaces any earlier close event.
            onIntersitialClose = onCloseEvent;
            if (isFANInterLoaded)
            {
                interstitialAdFAN.Show();
                return true;
            }
            return false;
        }

        public override bool IsRewardedReady()
        {
            return isFANRewardLoaded;
        }

        public override bool ShowRewarded(UnityEvent onCompletedEvent, UnityEvent onCloseEvent)
        {
            onRewardedComplete = onCompletedEvent;
            onRewardClose = onCloseEvent;

            if (isFANRewardLoaded)
            {
                rewardedVideoAdFAN.Show();
                return true;
            }
            return false;
        }

        public override bool ShowBanner()
        {
            if (isFANBannerLoaded)
            {
                bannerAdFAN.Show(AdPosition.TOP);
                return true;
            }
            return false;
        }
    }
}
