/*
 * Base ad network whose methods all do nothing or return false, so a subclass overrides only the
 * calls its network supports and every other call reports that no ad was shown.
 */
using LormeTix.AdNetwork;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.AdNetwork
{
    public class AdNetworkController : MonoBehaviour, IAdNetwork
    {
        public virtual void InitBanner()
        {
        }

        public virtual void InitIntersitialAndRewarded()
        {
        }

        /// <summary>
        /// Returning false tells callers that no rewarded ad can be offered.
        /// </summary>
        public virtual bool IsRewardedReady()
        {
            return false;
        }

        public virtual void SetAdIDs(string appid, string banner, string intersitial, string rewarded, string native)
        {
        }

        public virtual bool ShowBanner()
        { return false; }

        public virtual bool ShowIntersitial(UnityEvent onCloseEvent)
        { return false; }

        public virtual bool ShowRewarded(UnityEvent onCompletedEvent, UnityEvent onCloseEvent)
        { return false; }
    }
}
