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
}

public class CrossPromotionManager : MonoBehaviour
{
    public static CrossPromotionManager instance;

    public Image sprIconMainPanel;
    public Image sprIconRevive;
    public Image sprIconLoseGame;
    public Image sprIconWinGame;
    public Image sprBannerLoseGame;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowIcon(Image icon)
    {
        icon.transform.parent.gameObject.SetActive(false);
    }

    public void ShowBanner(Image banner)
    {
        banner.transform.parent.gameObject.SetActive(false);
    }
}
