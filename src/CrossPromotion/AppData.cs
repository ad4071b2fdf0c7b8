using UnityEngine;
using SimpleJSON;

namespace LormeTix.CrossPromotion
{
    [System.Serializable]
    public class AppData
    {
        public string packageName;            // package name
        public string appName;                // app name
        public string appDesc;                // app desc
        public bool active;                   // is app active
        public string iconURL;                // link to icon img
        public string bannerURL;              // link to banner img
        public string videoURL;               // link to video
        public string androidLink;            // store url
        public string iosLink;                // app store
        public string[] promotionPackageName; // package name of promotion game

        public AppData(JSONNode jNode)
        {
            packageName = jNode["appid"].Value;
            appName = jNode["appname"].Value;
            appDesc = jNode["appdesc"].Value;
            active = jNode["appactive"].AsInt == 1;
            iconURL = jNode["appicon"].Value;
            bannerURL = jNode["appbanner"].Value;
            videoURL = jNode["appvideo"].Value;
            androidLink = jNode["androidlink"].Value;
            iosLink = jNode["ioslink"].Value;
            promotionPackageName = jNode["moregameid"].Value.Split(':');
        }

        public Texture2D appIcon;             // cache icon object
        public Texture2D appBanner;           // cache banner object
        public string appVideo;               // cache video

        public bool IconLoaded { get { return appIcon != null; } }
        public bool BannerLoaded { get { return appBanner != null; } }
        public bool VideoExist { get { return !string.IsNullOrEmpty(appVideo); } }

        public bool IsPromote(string packageName)
        {
            for (int i = 0; i < promotionPackageName.Length; i++)
            {
                if (promotionPackageName[i].Equals(packageName))
                    return true;
            }
            return false;
        }
    }
}
