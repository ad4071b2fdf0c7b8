/*
 * What an ad network adapter offers: take its IDs, prepare its banner, interstitial and rewarded
 * ads, and show them. The show calls return whether anything was shown.
 */
using UnityEngine.Events;

namespace LormeTix.AdNetwork
{
    public interface IAdNetwork
    {
        void InitBanner();
        void InitIntersitialAndRewarded();
        bool IsRewardedReady();
        void SetAdIDs(string appid, string banner, string intersitial, string rewarded, string native);
        bool ShowBanner();
        bool ShowIntersitial(UnityEvent onCloseEvent);
        bool ShowRewarded(UnityEvent onCompletedEvent, UnityEvent onCloseEvent);
    }
}
