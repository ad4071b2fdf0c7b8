/*
 * Wraps Unity Ads behind the shared ad network interface. SetAdIDs must run before
 * InitIntersitialAndRewarded, because initialization reads the game ID it stores; the other IDs
 * are only logged. Interstitials and rewarded videos use the fixed placements "video" and
 * "rewardedVideo". Each show call stores the caller's events in fields, and the result callback
 * reads those fields when the ad ends.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

namespace LormeTix.AdNetwork
{
    public class UnityAdsController : AdNetworkController
    {
        /// <summary>
        /// Set only by SetAdIDs and read only by InitIntersitialAndRewarded.
        /// </summary>
        private string unityGameID = string.Empty;

        /// <summary>
        /// The callbacks read these fields rather than the arguments, so they invoke whatever
        /// events the latest show call stored.
        /// </summary>
        private UnityEvent onRewardedComplete;
        private UnityEvent onRewardClose;
        private UnityEvent onIntersitialClose;

        public override void SetAdIDs(string appid, string banner, string intersitial, string rewarded, string native)
        {
            unityGameID = appid;
            Debug.Log(string.Format("unity: {0}-{1}-{2}-{3}-{4}", appid, banner, intersitial, rewarded, native));
        }

        public override void InitIntersitialAndRewarded()
        {
            // The false argument turns off test mode.
            Advertisement.Initialize(unityGameID, false);
        }

        public override bool ShowIntersitial(UnityEvent onCloseEvent)
        {
            // Stored even when no ad is ready and the method returns false.
            onIntersitialClose = onCloseEvent;

            if (Advertisement.IsReady("video"))
            {
                var options = new ShowOptions
                {
                    resultCallback = result =>
                    {
                        // Finished and Skipped both invoke the close event, so the caller goes on
                        // the same way whether or not the viewer watched to the end; Failed only
                        // logs.
                        switch (result)
                        {
                            case ShowResult.Finished:
                                if (onIntersitialClose != null)
                                    onIntersitialClose.Invoke();
                                break;

                            case ShowResult.Skipped:
                                if (onIntersitialClose != null)
                                    onIntersitialClose.Invoke();
                                break;

                            case ShowResult.Failed:
                                Debug.LogError("The ad failed to be shown.");
                                break;
                        }
                    }
                };

                Advertisement.Show("video", options);
                return true;
            }
            return false;
        }

        public override bool IsRewardedReady()
        {
            // Checks the same placement that ShowRewarded uses.
            return Advertisement.IsReady("rewardedVideo");
        }

        public override bool ShowRewarded(UnityEvent onCompletedEvent, UnityEvent onCloseEvent)
        {
            onRewardedComplete = onCompletedEvent;
            onRewardClose = onCloseEvent;

            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions
                {
                    resultCallback = result =>
                    {
                        // Only Finished invokes the completed event; Skipped invokes only the
                        // close event, and Failed invokes neither.
                        switch (result)
                        {
                            case ShowResult.Finished:
                                if (onRewardedComplete != null)
                                    onRewardedComplete.Invoke();
                                break;

                            case ShowResult.Skipped:
                                if (onRewardClose != null)
                                    onRewardClose.Invoke();
                                break;

                            case ShowResult.Failed:
                                Debug.LogError("The ad failed to be shown.");
                                break;
                        }
                    }
                };

                Advertisement.Show("rewardedVideo", options);
                return true;
            }
            return false;
        }

        public override bool ShowBanner()
        {
            // Returns false without showing anything when the "banner" placement is not ready.
            if (Advertisement.IsReady("banner"))
            {
                Advertisement.Show("banner");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overridden with an empty body, so this call has no effect for this network.
        /// </summary>
        public override void InitBanner()
        {
        }
    }
}
