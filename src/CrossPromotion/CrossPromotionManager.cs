/*
 * Two singletons around a cross-promotion Controller. CrossPromotionController starts that
 * Controller with the app identifier when EnableCrossPromotion is set. CrossPromotionManager fills
 * UI Image spots with the icon or banner texture the Controller supplies and remembers each spot.
 * When iconReady or bannerReady fires, every remembered spot of that kind is refreshed.
 */
using System.Collections.Generic;
using LormeTix.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionController : MonoBehaviour
{
    public static CrossPromotionController instance;

    public bool EnableCrossPromotion;
    public int EnableIconOnMenu;
    public int EnableBannerOnSetting;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        if (EnableCrossPromotion)
        {
            Controller.instance.Init(Application.identifier);
        }
    }
}

public class CrossPromotionManager : MonoBehaviour
{
    public static CrossPromotionManager instance;

    public Image sprIconMainPanel;
    public Image sprIconRevive;
    public Image sprIconLoseGame;
    public Image sprIconWinGame;
    public Image sprBannerLoseGame;

    private List<Image> icons = new List<Image>();
    private List<Image> banners = new List<Image>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // A spot shown before its texture exists is hidden at first, then filled by these
        // listeners once the event fires.
        Controller.instance.iconReady.AddListener(() => icons.ForEach(ShowIcon));
        Controller.instance.bannerReady.AddListener(() => banners.ForEach(ShowBanner));
    }

    public void ShowIcon(Image icon)
    {
        if (!icons.Contains(icon))
            icons.Add(icon);
        Show(icon, Controller.instance.GetIcon());
    }

    public void ShowBanner(Image banner)
    {
        if (!banners.Contains(banner))
            banners.Add(banner);
        Show(banner, Controller.instance.GetBanner());
    }

    public void PressedPromotion()
    {
        Application.OpenURL(Controller.instance.GetStoreURL());
    }

    private void Show(Image spot, Texture2D texture)
    {
        if (texture != null)
        {
            spot.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        // The spot's parent object is active only while a texture exists, so a missing texture
        // hides the whole container, not just the image.
        spot.transform.parent.gameObject.SetActive(texture != null);
    }
}
