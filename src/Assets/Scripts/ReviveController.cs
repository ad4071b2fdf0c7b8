/*
 * Runs the revive prompt shown after a campaign loss, with a countdown that ends in the lose flow
 * unless the player revives. OnStart must be called to show the panel and start the timer. Update
 * then counts up curTime while isCountDown is set, and on timeout calls the same lose sequence as
 * NoThanksBtn. PressedReviveBtn requests a rewarded ad and pauses the countdown while it runs; the
 * reward callback respawns the player and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LormeTix.Bridge;
using UnityEngine.Events;
using LormeTix.CrossPromotion;

public class ReviveController : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake sets this, and later instances leave it unchanged.
    /// </summary>
    public static ReviveController instance;
    public GameObject revivePanel;
    public GameObject noThankBtn;

    public Text level;
    public Text time;
    public Image progress;
    public bool isCountDown;

    /// <summary>
    /// Countdown length in seconds; it is the divisor for the progress fill, so it must be above
    /// zero.
    /// </summary>
    [SerializeField] private float timeCountDown;

    private float curTime;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void OnStart()
    {
        if (CrossPromotionController.instance.EnableCrossPromotion && CrossPromotionController.instance.EnableIconOnMenu == 1)
        {
            CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconRevive);
        }
        else
        {
            CrossPromotionManager.instance.sprIconRevive.transform.parent.gameObject.SetActive(false);
        }

        level.text = LanguageManager.instance.level + " " + GameController.instance.level;
        noThankBtn.SetActive(false);
        revivePanel.SetActive(true);
        progress.fillAmount = 1;
        // Resetting curTime and setting isCountDown is what starts the timer in Update.
        curTime = 0;
        isCountDown = true;
    }

    private void Update()
    {
        if (isCountDown)
        {
            curTime += Time.deltaTime;
            // On timeout the lose flow runs once, because isCountDown is cleared first.
            if (curTime > timeCountDown)
            {
                isCountDown = false;
                UIManager.instance.OnLoseGameModeCampain();
                Manager.instance.OnEndLoseGameCampain();
                revivePanel.SetActive(false);
            }
            else
            {
                // The no-thanks button appears after three seconds and stays active until OnStart
                // hides it again.
                if (curTime >= 3)
                {
                    noThankBtn.SetActive(true);
                }

                // With timeCountDown 5 and curTime 1.2, the fill is 3.8 / 5 = 0.76 and the label
                // shows CeilToInt(3.8) = 4.
                progress.fillAmount = (timeCountDown - curTime) / timeCountDown;
                time.text = string.Empty + Mathf.CeilToInt(timeCountDown - curTime);
            }
        }
    }

    public void PressedReviveBtn()
    {
        UnityEvent eventReward = new UnityEvent();

        eventReward.AddListener(() =>
        {
            Debug.Log("Watch Ads revive");
            PlayerPrefs.SetInt("WatchAds",PlayerPrefs.GetInt("WatchAds") + 1);
            Manager.instance.SpawnStickManPlayer(true, Manager.instance.player1.isMove, true);
            revivePanel.SetActive(false);
        });

        UnityEvent eventAdsNotReady = new UnityEvent();
        eventAdsNotReady.AddListener(() =>
        {
            isCountDown = true;
        });

        // While the ad shows, the countdown is paused; if it can't be shown, the countdown keeps
        // running. After a reward, isCountDown stays false, so the timer stays stopped.
        if (BridgeController.instance.ShowRewardedAd(eventReward, eventAdsNotReady))
        {
            isCountDown = false;
        }
        else
        {
            isCountDown = true;
        }
    }

    public void NoThanksBtn()
    {
        isCountDown = false;
        UIManager.instance.OnLoseGameModeCampain();
        Manager.instance.OnEndLoseGameCampain();
        revivePanel.SetActive(false);
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnNoThanks();
    }
}
