/*
 * Plays Vungle placements through the AdNetworkController overrides, asking the SDK whether each
 * placement is available instead of tracking load state. One onAdFinishedEvent handler, added in
 * InitIntersitialAndRewarded, routes every finished ad to the stored UnityEvents by comparing its
 * placement id. SetAdIDs must run first so the ids compared there are set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.AdNetwork
{
    public class VungleController : AdNetworkController
    {
        private string appID = string.Empty;
        private string bannerid = string.Empty;
        private string intersitialid = string.Empty;
        private string rewardedid = string.Empty;

        private UnityEvent onRewardedComplete;
        private UnityEvent onRewardClose;
        private UnityEvent onIntersitialClose;

        public override void SetAdIDs(string appid, string banner, string intersitial, string rewarded, string native)
        {
            appID = appid;
            bannerid = banner;
            intersitialid = intersitial;
            rewardedid = rewarded;
            Debug.Log(string.Format("vungle: {0}-{1}-{2}-{3}-{4}", appid, banner, intersitial, rewarded, native));
        }

        public override void InitBanner()
        {
            Vungle.loadAd(this.bannerid);
        }

        public override void InitIntersitialAndRewarded()
        {
            // Consent is marked accepted before init, and then the finish handler is added. Each
            // call adds another handler, so repeat calls would invoke the events more than once.
            Vungle.updateConsentStatus(Vungle.Consent.Accepted, "1.0");
            Vungle.init(appID);

            Vungle.onAdFinishedEvent += (adid, args) =>
            {
                // Only the interstitial and rewarded ids are matched, so a finished banner
                // placement raises no event. For the rewarded id, IsCompletedView picks exactly
                // one of onRewardedComplete or onRewardClose.
                if (adid.Equals(intersitialid))
                {
                    if (onIntersitialClose != null)
                        onIntersitialClose.Invoke();
                }
                else
                if (adid.Equals(rewardedid))
                {
                    if (args.IsCompletedView)
                    {
                        //The USER watched the vungle ad until the end success
                        if (onRewardedComplete != null)
                            onRewardedComplete.Invoke();
                    }
                    else if (onRewardClose != null)
                        onRewardClose.Invoke();
                }
            };

            Vungle.loadAd(intersitialid);
            Vungle.loadAd(rewardedid);
        }

        public override bool IsRewardedReady()
        {
            return Vungle.isAdvertAvailable(rewardedid);
        }

        public override bool ShowBanner()
        {
            if (!Vungle.isAdvertAvailable(bannerid))
                return false;
            // The banner placement is played with playAd like the full-screen ads, not anchored on
            // screen.
            Vungle.playAd(bannerid);
            return true;
        }

        public override bool ShowIntersitial(UnityEvent onCloseEvent)
        {
            onIntersitialClose = onCloseEvent;
            if (!Vungle.isAdvertAvailable(intersitialid))
                return false;
            Vungle.playAd(intersitialid);
            return true;
        }

        public override bool ShowRewarded(UnityEvent onCompletedEvent, UnityEvent onCloseEvent)
        {
            // The events are stored before the availability check, so a call that returns false
            // still replaces the earlier ones.
            onRewardedComplete = onCompletedEvent;
            onRewardClose = onCloseEvent;
            if (!Vungle.isAdvertAvailable(rewardedid))
                return false;
            Vungle.playAd(rewardedid);
            return true;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Forwards Unity's pause and resume to the SDK.
            if (pauseStatus)
            {
                Vungle.onPause();
            }
            else
            {
                Vungle.onResume();
            }
        }
    }
}
