using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.Events;

namespace LormeTix.CrossPromotion
{
    /// <summary>
    /// Singleton that fetches the promoted-app list every 30 seconds until it has data, then
    /// downloads the current app's icon, banner and video. The current app rotates across launches.
    /// </summary>
    public class Controller : MonoBehaviour
    {
        public static Controller instance;

        private Loader loader;

        private AppData myAppData;

        [HideInInspector]
        public UnityEvent bannerReady;
        [HideInInspector]
        public UnityEvent iconReady;
        [HideInInspector]
        public UnityEvent videoReady;
        [HideInInspector]
        public UnityIntEvent metadataReady;

        private string getURL = "https://cdn.example/promotion/appdata.txt";

        private string packageName = string.Empty;

        List<AppData> allAppData = new List<AppData>();
        List<AppData> promotionAppData = new List<AppData>();

        // dont destroy
        private void Awake()
        {
            // A second instance destroys itself, but the code below still runs on it.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else Destroy(gameObject);

            // The events are replaced here, so listeners must be added after Awake.
            bannerReady = new UnityEvent();
            iconReady = new UnityEvent();
            videoReady = new UnityEvent();
            metadataReady = new UnityIntEvent();
        }

        // app status
        public bool isActive
        {
            get
            {
                if (myAppData == null)
                    return false;

                return myAppData.active;
            }
        }

        // am i enough to be loaded
        private bool isReady
        {
            get
            {
                // promotionAppData fills only when this app's own package appears in the list and
                // promotes other packages.
                return allAppData.Count > 0 && promotionAppData.Count > 0;
            }
        }

        // current showing app
        private AppData CurrentAppData
        {
            get
            {
                if (!isReady)
                    return null;

                // The index comes from PlayerPrefs. It is clamped to the list length only inside
                // RequestAppData.
                return promotionAppData[ShowingPackage];
            }
        }

        // showing package (store in the device)
        private int ShowingPackage
        {
            // Stored on the device, so rotation state survives restarts.
            get { return PlayerPrefs.GetInt("ShowingPackage", 0); }
            set { PlayerPrefs.SetInt("ShowingPackage", value); }
        }

        private int ShowCount
        {
            get { return PlayerPrefs.GetInt("ShowCount", 0); }
            set { PlayerPrefs.SetInt("ShowCount", value); }
        }

        // call to get the metadata and start the show
        public void Init(string packageName)
        {
            loader = GetComponent<Loader>();
            this.packageName = packageName;

            StartCoroutine(RequestAppData());
        }

        // main operation
        // request app data
        private IEnumerator RequestAppData()
        {
            // Retries every 30 seconds until ready. Once ready, the loop ends and nothing is
            // fetched again during this run.
            while (!isReady)
            {
                // GetText is asynchronous, so the wait below starts before the result arrives.
                loader.GetText(getURL, (result) =>
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        Debug.Log(result);
                        // If the top-level JSON is not an array, jNodes is null and the foreach
                        // throws.
                        JSONArray jNodes = JSON.Parse(result) as JSONArray;
                        allAppData.Clear();
                        foreach (JSONNode jNode in jNodes)
                        {
                            AppData jNodeAppdata = new AppData(jNode);
                            allAppData.Add(jNodeAppdata);

                            // When several entries share this package name, the last one wins.
                            if (jNodeAppdata.packageName.Equals(packageName))
                                myAppData = jNodeAppdata;
                        }

                        foreach (AppData jNodeAppData in allAppData)
                        {
                            if (myAppData != null && myAppData.IsPromote(jNodeAppData.packageName))
                            {
                                // promotionAppData is not cleared between retries; Contains keeps
                                // an entry from being added twice.
                                if (!promotionAppData.Contains(jNodeAppData))
                                    promotionAppData.Add(jNodeAppData);
                            }
                        }

                        // The promoted app advances every third successful fetch. Example:
                        // ShowCount 2 becomes 3, so it resets to 0 and ShowingPackage goes from 1
                        // to 2; with two promoted apps, 2 then wraps to 0.
                        ShowCount++;
                        if (ShowCount >= 3)
                        {
                            ShowCount = 0;
                            ShowingPackage++;
                        }

                        if (ShowingPackage >= promotionAppData.Count)
                            ShowingPackage = 0;

                        metadataReady.Invoke(ShowingPackage);

                        // Relies on CurrentAppData being non-null, which holds only when isReady.
                        GetAppResources();
                    }
                });

                yield return new WaitForSeconds(30f);
            }
        }

        // is app installed
        private bool CheckAppInstallation(string bundleId)
        {
            bool installed = false;

            AndroidJavaClass bndl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject LaunchActivity = bndl.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject oPackageManager = LaunchActivity.Call<AndroidJavaObject>("getPackageManager");

            AndroidJavaObject oIntent = null;
            try
            {
                oIntent = oPackageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleId);
                if (oIntent == null)
                {
                    installed = false;
                }
                else
                    installed = true;
            }
            catch (System.Exception)
            {
                installed = false;
            }
            return installed;
        }

        // download resources
        private void GetAppResources()
        {
            // Each callback reads CurrentAppData when its download finishes. If ShowingPackage has
            // changed by then, the result is stored on the new current app.
            float startIcon = 0f, startBanner = 0f, startVideo = 0f;

            if (!CurrentAppData.IconLoaded)
            {
                Debug.Log("Downloading Icon " + CurrentAppData.packageName);
                startIcon = Time.time;
                loader.GetImage(CurrentAppData.iconURL, (result) =>
                {
                    CurrentAppData.appIcon = result;
                    Debug.Log("Done load Icon:" + CurrentAppData.packageName + " in: " + (Time.time - startIcon) + " seconds");
                    iconReady.Invoke();
                });
            }

            if (!CurrentAppData.BannerLoaded)
            {
                Debug.Log("Downloading Banner " + CurrentAppData.packageName);
                startBanner = Time.time;
                loader.GetImage(CurrentAppData.bannerURL, (result) =>
                {
                    CurrentAppData.appBanner = result;
                    Debug.Log("Done load Banner " + CurrentAppData.packageName + " in: " + (Time.time - startBanner) + " seconds");
                    bannerReady.Invoke();
                });
            }

            if (!CurrentAppData.VideoExist)
            {
                Debug.Log("Downloading Video " + CurrentAppData.packageName);
                startVideo = Time.time;
                loader.GetVideo(CurrentAppData.videoURL, (result) =>
                {
                    // Video completion is also reported straight to GameController.
                    GameController.instance.isVideoReady = true;
                    CurrentAppData.appVideo = result;
                    Debug.Log("Done load Video " + CurrentAppData.packageName + " in: " + (Time.time - startVideo) + " seconds");
                    videoReady.Invoke();
                });
            }
        }

        // get next promote icon (null if icon is not loaded)
        public Texture2D GetIcon()
        {
            if (CurrentAppData != null && CurrentAppData.IconLoaded)
                return CurrentAppData.appIcon;

            return null;
        }

        // get next promote banner (null if banner is not loaded)
        public Texture2D GetBanner()
        {
            if (CurrentAppData != null && CurrentAppData.BannerLoaded)
                return CurrentAppData.appBanner;

            return null;
        }

        /// <summary>
        /// Unlike icon and banner, no loaded check is made; appVideo is returned as it stands.
        /// </summary>
        public string GetVideo()
        {
            if (CurrentAppData != null)
                return CurrentAppData.appVideo;
            return string.Empty;
        }

        // get next promote store url
        public string GetStoreURL()
        {
            if (CurrentAppData != null)
                return CurrentAppData.androidLink;

            return string.Empty;
        }
    }
}

/// <summary>
/// A concrete subclass, because Unity does not serialize or show generic UnityEvent&lt;int&gt;
/// fields in the Inspector.
/// </summary>
public class UnityIntEvent : UnityEvent<int>
{ }
