/*
 * A single entry point for ads, in-app purchases and outward links. Awake binds each configured
 * AdNetworkIDs entry to the matching AdNetworkController component on this object, then hands it
 * the IDs and initialises it. Ad requests try the bound networks in list order until one succeeds.
 * The class also registers the product SKUs with Unity IAP and keeps the store controller once it
 * is ready. It holds one pending callback per SKU until ProcessPurchase or OnPurchaseFailed
 * removes it.
 */
using System;
using System.Collections.Generic;
using LormeTix.AdNetwork;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace LormeTix.Bridge
{
    [Serializable]
    public class AdNetworkIDs
    {
        public string network;
        public string appID;
        public string banner;
        public string intersitial;
        public string rewarded;
        public string native;
    }

    public class BridgeController : MonoBehaviour, IStoreListener
    {
        public static BridgeController instance;

        public List<AdNetworkIDs> adNetworks;
        public string[] consumableProducts;
        public string[] nonConsumableProducts;
        public string storeURL;
        public string facebookURL;
        public string instagramURL;

        private List<AdNetworkController> networks = new List<AdNetworkController>();
        private IStoreController storeController;
        private IExtensionProvider storeExtensions;
        private Dictionary<string, UnityStringEvent> pendingPurchases = new Dictionary<string, UnityStringEvent>();

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            foreach (AdNetworkIDs ids in adNetworks)
            {
                foreach (AdNetworkController network in GetComponents<AdNetworkController>())
                {
                    // Matching is by type name: an entry whose network is "X" binds to a component
                    // named XController. An entry with no such component adds nothing, and
                    // duplicate entries add the same component twice.
                    if (network.GetType().Name == ids.network + "Controller")
                    {
                        network.SetAdIDs(ids.appID, ids.banner, ids.intersitial, ids.rewarded, ids.native);
                        network.InitBanner();
                        network.InitIntersitialAndRewarded();
                        networks.Add(network);
                    }
                }
            }

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string sku in consumableProducts)
            {
                builder.AddProduct(sku, ProductType.Consumable);
            }
            foreach (string sku in nonConsumableProducts)
            {
                builder.AddProduct(sku, ProductType.NonConsumable);
            }
            // Initialisation completes later, in OnInitialized; until then storeController is null
            // and PurchaseProduct returns without doing anything.
            UnityPurchasing.Initialize(this, builder);
        }

        public void ShowBannerAd()
        {
            foreach (AdNetworkController network in networks)
            {
                // The first network that reports a shown banner ends the search, so list order
                // sets the priority.
                if (network.ShowBanner())
                    return;
            }
        }

        public void ShowIntersitialAd(bool isForce, UnityEvent onClosed)
        {
            // When CheckNoAds is true, or no network shows an ad, onClosed is invoked here at
            // once, so the caller still carries on.
            if (!UIManager.instance.CheckNoAds())
            {
                foreach (AdNetworkController network in networks)
                {
                    if (network.ShowIntersitial(onClosed))
                        return;
                }
            }
            if (onClosed != null)
                onClosed.Invoke();
        }

        public bool ShowRewardedAd(UnityEvent onRewarded, UnityEvent onNotReady)
        {
            foreach (AdNetworkController network in networks)
            {
                // A network is asked to show only when it reports a ready rewarded ad. If none
                // shows one, onNotReady runs and false is returned.
                if (network.IsRewardedReady() && network.ShowRewarded(onRewarded, onNotReady))
                    return true;
            }
            if (onNotReady != null)
                onNotReady.Invoke();
            return false;
        }

        public void PurchaseProduct(string sku, UnityStringEvent onPurchased)
        {
            if (storeController == null)
                return;
            // A second purchase of the same SKU before the first finishes replaces the first
            // callback.
            pendingPurchases[sku] = onPurchased;
            storeController.InitiatePurchase(sku);
        }

        public void RestorePurchase()
        {
            if (storeExtensions != null)
                storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("Restore: " + result));
        }

        public void ShareGame(UnityEvent onShared)
        {
            // Share and rate both just open the store URL, and the callback runs right away
            // whatever the user then does.
            Application.OpenURL(storeURL);
            if (onShared != null)
                onShared.Invoke();
        }

        public void RateGame(UnityEvent onRated)
        {
            Application.OpenURL(storeURL);
            if (onRated != null)
                onRated.Invoke();
        }

        public void ShowFacebook(UnityEvent onVisited)
        {
            Application.OpenURL(facebookURL);
            if (onVisited != null)
                onVisited.Invoke();
        }

        public void ShowInstagram(UnityEvent onVisited)
        {
            Application.OpenURL(instagramURL);
            if (onVisited != null)
                onVisited.Invoke();
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP initialize failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            string sku = e.purchasedProduct.definition.id;
            UnityStringEvent onPurchased;
            // A purchase with no pending callback is still returned as Complete, but no callback
            // is invoked.
            if (pendingPurchases.TryGetValue(sku, out onPurchased))
            {
                pendingPurchases.Remove(sku);
                if (onPurchased != null)
                    onPurchased.Invoke(sku);
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            pendingPurchases.Remove(product.definition.id);
            Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
        }
    }
}

public class UnityStringEvent : UnityEvent<string>
{ }
