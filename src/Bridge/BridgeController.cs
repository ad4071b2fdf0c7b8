using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.Bridge
{
    public class BridgeController : MonoBehaviour
    {
        public static BridgeController instance;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public void ShowBannerAd()
        {
        }

        public void ShowIntersitialAd(bool isForce, UnityEvent onClosed)
        {
            if (onClosed != null)
                onClosed.Invoke();
        }

        public bool ShowRewardedAd(UnityEvent onRewarded, UnityEvent onNotReady)
        {
            if (onNotReady != null)
                onNotReady.Invoke();
            return false;
        }

        public void PurchaseProduct(string sku, UnityStringEvent onPurchased)
        {
        }

        public void RestorePurchase()
        {
        }

        public void ShareGame(UnityEvent onShared)
        {
        }

        public void RateGame(UnityEvent onRated)
        {
        }

        public void ShowFacebook(UnityEvent onVisited)
        {
        }

        public void ShowInstagram(UnityEvent onVisited)
        {
        }
    }
}

public class UnityStringEvent : UnityEvent<string>
{ }
