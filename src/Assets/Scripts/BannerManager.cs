/*
 * Requests a banner ad from the bridge controller when the scene starts; SetUIHaveBanner then
 * rewrites the vertical offsets of every listed panel and dark background, keeping their
 * horizontal offsets.
 */
using UnityEngine;

public class BannerManager : MonoBehaviour
{
    public RectTransform[] panelBanner;
    public RectTransform[] bgDark;

    private void Start()
    {
        LormeTix.Bridge.BridgeController.instance.ShowBannerAd();
    }

    public void SetUIHaveBanner()
    {
        for (int i = 0; i < panelBanner.Length; i++)
        {
            panelBanner[i].offsetMin = new Vector2(panelBanner[i].offsetMin.x, 80);
            panelBanner[i].offsetMax = new Vector2(panelBanner[i].offsetMax.x, 0);
        }

        for (int i = 0; i < bgDark.Length; i++)
        {
            bgDark[i].offsetMin = new Vector2(bgDark[i].offsetMin.x, -90);
            bgDark[i].offsetMax = new Vector2(bgDark[i].offsetMax.x, 10);
        }
    }
}
