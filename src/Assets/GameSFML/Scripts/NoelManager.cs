/*
 * Drives three timed reward buttons plus a falling in-game gift. Each button's elapsed time is
 * stored in PlayerPrefs and grows every frame; once it reaches its wait, the button becomes
 * clickable and plays an animation. PressedGiftBtnNoel shows the reward, counts the daily claim,
 * resets the timer and rerolls the amount, and a button hides after five claims. UpdateDate clears
 * those daily counts when the calendar day changes. During a running PvE game, Update periodically
 * rolls a chance to spawn a gift, then waits for OnGiftOnGround before starting the next cycle.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class NoelManager : MonoBehaviour
{
    #region Gift 1
    /// <summary>
    /// The isRunGiftAnim flags stop SetAnimation from restarting every frame. They are cleared when
    /// a button's stateGift must flip, so the next SetGiftBtnNoel call plays the new animation
    /// exactly once.
    /// </summary>
    private bool isRunGiftAnim1;
    private StateGift stateGift1;
    private bool isRunGiftAnim2;
    private StateGift stateGift2;
    private bool isRunGiftAnim3;
    private StateGift stateGift3;
    public SkeletonGraphic giftAnim1;
    public SkeletonGraphic giftAnim2;
    public SkeletonGraphic giftAnim3;

    private bool isGiftCollected1;
    public Text timeGiftTxt1;
    private int timeGiftCur1;
    /// <summary>
    /// Multiplied by 60 to give the wait in seconds that the stored elapsed time is compared
    /// against.
    /// </summary>
    [SerializeField] private int timeGift1 = 0; //phut
    public Text giftTxt1;
    /// <summary>
    /// Reward amount shown on the button and granted on press; it is persisted under GiftNoel1 only
    /// when pressed.
    /// </summary>
    private int giftNoel1;
    #endregion

    #region Gift 2
    private bool isGiftCollected2;
    public Text timeGiftTxt2;
    private int timeGiftCur2;
    [SerializeField] private int timeGift2 = 0; // phut
    public Text giftTxt2;
    private int giftNoel2;
    #endregion

    #region Gift 3
    private bool isGiftCollected3;
    public Text timeGiftTxt3;
    private int timeGiftCur3;
    [SerializeField] private int timeGift3 = 0; // phut
    public Text giftTxt3;
    private int giftNoel3;
    #endregion

    /// <summary>
    /// Whole days between the stored open date and today, as computed by UpdateDate.
    /// </summary>
    [HideInInspector]
    public int lastOpenedDays = -1;

    public static NoelManager instance;

    /// <summary>
    /// True while a falling-gift cycle is active (wait rolled), false when a new wait must be
    /// rolled.
    /// </summary>
    [SerializeField] private bool isCountGiftFall;

    /// <summary>
    /// Set after a gift spawns; blocks the timer until OnGiftOnGround resets the cycle.
    /// </summary>
    [SerializeField] private bool isFalling;

    [SerializeField] private float curTime;

    [SerializeField] private float waitTime;

    /// <summary>
    /// The spawn x is chosen between minX and maxX, and the spawn y comes from minX.
    /// </summary>
    public Transform minX;

    public Transform maxX;

    public GameObject giftNoelPrefab;

    public GameObject prefabEffectGift;

    /// <summary>
    /// Only the first instance becomes the singleton; later ones leave the reference untouched.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Runs first so that daily counts are reset before the claim counts below are read.
        UpdateDate();

        giftNoel1 = PlayerPrefs.GetInt("GiftNoel1");
        giftNoel2 = PlayerPrefs.GetInt("GiftNoel2");
        giftNoel3 = PlayerPrefs.GetInt("GiftNoel3");

        // A stored 0 means no amount has been saved yet. Random.Range with ints excludes the
        // maximum, so gift 1 rolls 35 to 49.
        if(giftNoel1 == 0)
        {
            giftNoel1 = UnityEngine.Random.Range(35, 50);
        }
        if (giftNoel2 == 0)
        {
            giftNoel2 = UnityEngine.Random.Range(50, 100);
        }
        if (giftNoel3 == 0)
        {
            giftNoel3 = UnityEngine.Random.Range(125, 200);
        }

        // Buttons already claimed five times today start hidden and idle.
        if (PlayerPrefs.GetInt("CountGiftNoel1") >= 5)
        {
            giftAnim1.raycastTarget = false;
            timeGiftTxt1.transform.parent.gameObject.SetActive(false);
            giftTxt1.transform.parent.gameObject.SetActive(false);
            giftAnim1.AnimationState.SetAnimation(0, "idle", true);
        }

        if (PlayerPrefs.GetInt("CountGiftNoel2") >= 5)
        {
            giftAnim2.raycastTarget = false;
            timeGiftTxt2.transform.parent.gameObject.SetActive(false);
            giftTxt2.transform.parent.gameObject.SetActive(false);
            giftAnim2.AnimationState.SetAnimation(0, "idle", true);
        }

        if(PlayerPrefs.GetInt("CountGiftNoel3") >= 5)
        {
            giftAnim3.raycastTarget = false;
            timeGiftTxt3.transform.parent.gameObject.SetActive(false);
            giftTxt3.transform.parent.gameObject.SetActive(false);

            giftAnim3.AnimationState.SetAnimation(0, "idle", true);
        }
    }

    private void Update()
    {
        // The gift timers advance before the tutorial check, so they keep counting during the
        // tutorial.
        SetTimeGiftText1();
        SetTimeGiftText2();
        SetTimeGiftText3();

        if (GameController.instance.isPlayTutorial == 0) return;

        if (GameController.instance.modePlay == Mode.PvE)
        {
            if (GameController.instance.stateGame == StateGame.RunningGame)
            {
                // Starting a cycle: a wait of 5 to 8 s is rolled, and the frame returns without
                // counting time.
                if (!isCountGiftFall)
                {
                    isCountGiftFall = true;
                    curTime = 0;
                    waitTime = UnityEngine.Random.Range(5f, 8f);

                    // The first falling gift of the day comes after 1 s instead of the random
                    // wait.
                    if (PlayerPrefs.GetInt("CountGiftNoelIngame") == 0)
                    {
                        waitTime = 1;
                    }
                }
                else
                {
                    if (!isFalling)
                    {
                        curTime += Time.deltaTime;
                        if (curTime >= waitTime)
                        {
                            var random = UnityEngine.Random.Range(0f, 1f);
                            // The chance grows with Time.time (seconds since startup, not since
                            // the round began) and is clamped to 0.1 to 0.3. At 300 s, 0.1 ×
                            // 1.08^10 ≈ 0.216, and it reaches 0.3 at about 428 s.
                            float percent = Mathf.Clamp(0.1f * Mathf.Pow(1.08f, Time.time / 30), 0.1f, 0.3f);

                            // Together with the 1 s wait, this guarantees the day's first gift
                            // spawns.
                            if(PlayerPrefs.GetInt("CountGiftNoelIngame") == 0)
                            {
                                percent = 1;
                            }

                            if (random < percent)
                            {
                                float x;
                                var minValue = minX.transform.position;
                                x = UnityEngine.Random.Range(minValue.x, maxX.transform.position.x);

                                // Mirrors the spawn x when control is 1.
                                if (GameController.instance.control == 1)
                                {
                                    x = -x;
                                }

                                GameObject gift = giftNoelPrefab.Spawn(Manager.instance.poolTF, new Vector3(x, minX.transform.position.y, 0));
                                gift.GetComponent<GiftNoel>().OnStart();

                                isFalling = true;

                                // Marks today's guaranteed gift as used until UpdateDate resets it
                                // on a later day.
                                PlayerPrefs.SetInt("CountGiftNoelIngame", 1);
                            }
                            else
                            {
                                // A failed roll ends the cycle, so the next frame rolls a fresh
                                // wait.
                                isCountGiftFall = false;
                                isFalling = false;
                            }
                        }
                    }
                }
                
            }
        }
       
    }

    /// <summary>
    /// Ends a spawn cycle so Update can roll a new wait and chance.
    /// </summary>
    public void OnGiftOnGround()
    {
        isCountGiftFall = false;
        isFalling = false;
    }

    public void UpdateDate()
    {
        // On the very first run, forcing lastOpenedDays to 1 makes the reset below store today's
        // date.
        if (PlayerPrefs.GetInt("IsFirstGetGiftNoel") == 0)
        {
            PlayerPrefs.SetInt("IsFirstGetGiftNoel", 1);
            lastOpenedDays = 1;
        }
        else
        {
            // A missing date defaults to today, which gives 0 days. The date is saved and parsed
            // with the invariant culture so both sides match.
            var lastOpenedDate = DateTime.Parse(PlayerPrefs.GetString("LastOpenDayNoel", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            var currentDate = DateTime.Now.Date;
            lastOpenedDays = (currentDate - lastOpenedDate).Days;
        }

        // Only a forward day change resets; a same-day call (such as the one after each press) or
        // a negative difference changes nothing.
        if (lastOpenedDays >= 1)
        {
            PlayerPrefs.SetInt("CountGiftNoel1", 0);
            PlayerPrefs.SetInt("CountGiftNoel2", 0);
            PlayerPrefs.SetInt("CountGiftNoel3", 0);

            PlayerPrefs.SetInt("CountGiftNoelIngame", 0);
            PlayerPrefs.SetString("LastOpenDayNoel", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Called every frame. It hides the button once the daily limit is reached, otherwise it
    /// advances the persisted elapsed time and, while the main panel is visible, updates the
    /// countdown text and the button state.
    /// </summary>
    public void SetTimeGiftText1()
    {
        if (PlayerPrefs.GetInt("CountGiftNoel1") >= 5)
        {
            giftAnim1.raycastTarget = false;
            timeGiftTxt1.transform.parent.gameObject.SetActive(false);
            giftTxt1.transform.parent.gameObject.SetActive(false);

            // Plays idle only once, on the frame the limit is first seen after an animation was
            // started.
            if (isRunGiftAnim1)
            {
                giftAnim1.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim1 = false;
            }

            return;
        }

        if (!isGiftCollected1)
        {
            // Time accrues whether or not the main panel is shown, and it persists across
            // launches, but only while the app runs.
            PlayerPrefs.SetFloat("TimeGift1", PlayerPrefs.GetFloat("TimeGift1") + Time.deltaTime);

            if (UIManager.instance.mainPanel.activeSelf == true)
            {
                // Ceil rounds the elapsed time up, so a 5 minute wait with 0.3 s elapsed gives 300
                // - 1 = 299 remaining.
                timeGiftCur1 = timeGift1 * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift1"));
                giftTxt1.text = "+" + giftNoel1;

                if (timeGiftCur1 <= 0)
                {
                    // Coming from Idle, the flag is cleared so SetGiftBtnNoel plays the ready
                    // animation once and switches the state to Open.
                    if (stateGift1 == StateGift.Idle)
                        isRunGiftAnim1 = false;

                    SetGiftBtnNoel(true, 1);
                    timeGiftTxt1.text = "00" + " " + "00";
                }

                else
                {
                    // After a press resets the timer while still Open, the flag is cleared so the
                    // idle animation plays once and the state returns to Idle.
                    if (stateGift1 == StateGift.Open)
                        isRunGiftAnim1 = false;

                    SetGiftBtnNoel(false, 1);
                    var m = timeGiftCur1 / 60;
                    var s = timeGiftCur1 % 60;

                    // Pads minutes and seconds to two digits: 299 gives m = 4, s = 59 and the text
                    // "04 59".
                    if (m < 10)
                    {
                        if (s < 10)
                        {
                            timeGiftTxt1.text = "0" + m + " " + "0" + s;
                        }
                        else
                        {
                            timeGiftTxt1.text = "0" + m + " " + s;
                        }
                    }
                    else if (s < 10)
                    {
                        timeGiftTxt1.text = m + " " + "0" + s;
                    }
                    else
                    {
                        timeGiftTxt1.text = m + " " + s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as SetTimeGiftText1, using gift 2's keys, fields and CountGiftNoel2 limit.
    /// </summary>
    public void SetTimeGiftText2()
    {
        if (PlayerPrefs.GetInt("CountGiftNoel2") >= 5)
        {
            giftAnim2.raycastTarget = false;
            timeGiftTxt2.transform.parent.gameObject.SetActive(false);
            giftTxt2.transform.parent.gameObject.SetActive(false);

            if (isRunGiftAnim2)
            {
                giftAnim2.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim2 = false;
            }

            return;
        }

        if (!isGiftCollected2)
        {
            PlayerPrefs.SetFloat("TimeGift2", PlayerPrefs.GetFloat("TimeGift2") + Time.deltaTime);

            if (UIManager.instance.mainPanel.activeSelf == true)
            {
                timeGiftCur2 = timeGift2 * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift2"));
                giftTxt2.text = "+" + giftNoel2;

                if (timeGiftCur2 <= 0)
                {
                    if (stateGift2 == StateGift.Idle)
                        isRunGiftAnim2 = false;

                    SetGiftBtnNoel(true, 2);
                    timeGiftTxt2.text = "00" + " " + "00";
                }

                else
                {
                    if (stateGift2 == StateGift.Open)
                        isRunGiftAnim2 = false;

                    SetGiftBtnNoel(false, 2);
                    var m = timeGiftCur2 / 60;
                    var s = timeGiftCur2 % 60;

                    if (m < 10)
                    {
                        if (s < 10)
                        {
                            timeGiftTxt2.text = "0" + m + " " + "0" + s;
                        }
                        else
                        {
                            timeGiftTxt2.text = "0" + m + " " + s;
                        }
                    }
                    else if (s < 10)
                    {
                        timeGiftTxt2.text = m + " " + "0" + s;
                    }
                    else
                    {
                        timeGiftTxt2.text = m + " " + s;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same flow as SetTimeGiftText1, using gift 3's keys, fields and CountGiftNoel3 limit.
    /// </summary>
    public void SetTimeGiftText3()
    {
        if (PlayerPrefs.GetInt("CountGiftNoel3") >= 5)
        {
            giftAnim3.raycastTarget = false;
            timeGiftTxt3.transform.parent.gameObject.SetActive(false);
            giftTxt3.transform.parent.gameObject.SetActive(false);

            if (isRunGiftAnim3)
            {
                giftAnim3.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim3 = false;
            }

            return;
        }

        if (!isGiftCollected3)
        {
            PlayerPrefs.SetFloat("TimeGift3", PlayerPrefs.GetFloat("TimeGift3") + Time.deltaTime);

            if (UIManager.instance.mainPanel.activeSelf == true)
            {
                timeGiftCur3 = timeGift3 * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift3"));
                giftTxt3.text = "+" + giftNoel3;

                if (timeGiftCur3 <= 0)
                {
                    if (stateGift3 == StateGift.Idle)
                        isRunGiftAnim3 = false;

                    SetGiftBtnNoel(true, 3);
                    timeGiftTxt3.text = "00" + " " + "00";
                }

                else
                {
                    if (stateGift3 == StateGift.Open)
                        isRunGiftAnim3 = false;

                    SetGiftBtnNoel(false, 3);
                    var m = timeGiftCur3 / 60;
                    var s = timeGiftCur3 % 60;

                    if (m < 10)
                    {
                        if (s < 10)
                        {
                            timeGiftTxt3.text = "0" + m + " " + "0" + s;
                        }
                        else
                        {
                            timeGiftTxt3.text = "0" + m + " " + s;
                        }
                    }
                    else if (s < 10)
                    {
                        timeGiftTxt3.text = m + " " + "0" + s;
                    }
                    else
                    {
                        timeGiftTxt3.text = m + " " + s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the button's clickability and state for gift 1, 2 or 3; any other number does nothing.
    /// An animation starts only when the matching isRunGiftAnim flag is false, and that flag is
    /// then set.
    /// </summary>
    public void SetGiftBtnNoel(bool isActive, int gift)
    {
        switch (gift)
        {
            case 1:
                if (isActive)
                {
                    giftAnim1.raycastTarget = true;
                    stateGift1 = StateGift.Open;
                    if (!isRunGiftAnim1)
                    {
                        giftAnim1.AnimationState.SetAnimation(0, "in-time", true);
                        isRunGiftAnim1 = true;
                    }
                }
                else
                {
                    giftAnim1.raycastTarget = false;
                    stateGift1 = StateGift.Idle;
                    if (!isRunGiftAnim1)
                    {
                        giftAnim1.AnimationState.SetAnimation(0, "idle", true);
                        isRunGiftAnim1 = true;
                    }
                }
                break;
            case 2:
                if (isActive)
                {
                    giftAnim2.raycastTarget = true;
                    stateGift2 = StateGift.Open;
                    if (!isRunGiftAnim2)
                    {
                        giftAnim2.AnimationState.SetAnimation(0, "in_time", true);
                        isRunGiftAnim2 = true;
                    }
                }
                else
                {
                    giftAnim2.raycastTarget = false;
                    stateGift2 = StateGift.Idle;
                    if (!isRunGiftAnim2)
                    {
                        giftAnim2.AnimationState.SetAnimation(0, "idle", true);
                        isRunGiftAnim2 = true;
                    }
                }
                break;
            case 3:
                if (isActive)
                {
                    giftAnim3.raycastTarget = true;
                    stateGift3 = StateGift.Open;
                    if (!isRunGiftAnim3)
                    {
                        giftAnim3.AnimationState.SetAnimation(0, "in-time", true);
                        isRunGiftAnim3 = true;
                    }
                }
                else
                {
                    giftAnim3.raycastTarget = false;
                    stateGift3 = StateGift.Idle;
                    if (!isRunGiftAnim3)
                    {
                        giftAnim3.AnimationState.SetAnimation(0, "idle", true);
                        isRunGiftAnim3 = true;
                    }
                }
                break;
        }
        
    }

    /// <summary>
    /// Handles a press on gift 1, 2 or 3. It counts the claim, hides the button at five claims,
    /// resets its timer and rerolls and saves its next amount, then shows the claimed amount in the
    /// gold effect.
    /// </summary>
    public void PressedGiftBtnNoel(int gift)
    {
        // Holds the amount to display; it stays 35 if the gift number matches no case.
        int temp = 35;
        switch (gift)
        {
            case 1:
                temp = giftNoel1;
                // The count is read back after the increment, so the fifth press of the day hides
                // the button immediately.
                PlayerPrefs.SetInt("CountGiftNoel1", PlayerPrefs.GetInt("CountGiftNoel1") + 1);

                if (PlayerPrefs.GetInt("CountGiftNoel1") >= 5)
                {
                    giftAnim1.raycastTarget = false;
                    timeGiftTxt1.transform.parent.gameObject.SetActive(false);
                    giftTxt1.transform.parent.gameObject.SetActive(false);

                    giftAnim1.AnimationState.SetAnimation(0, "idle", true);
                }

                // Zeroing the elapsed time makes the next SetTimeGiftText1 see a positive
                // countdown and return the button to Idle.
                PlayerPrefs.SetFloat("TimeGift1", 0);

                giftNoel1 = UnityEngine.Random.Range(35, 50);
                PlayerPrefs.SetInt("GiftNoel1", giftNoel1);
                break;
            case 2:
                temp = giftNoel2;
                PlayerPrefs.SetInt("CountGiftNoel2", PlayerPrefs.GetInt("CountGiftNoel2") + 1);

                if (PlayerPrefs.GetInt("CountGiftNoel2") >= 5)
                {
                    giftAnim2.raycastTarget = false;
                    timeGiftTxt2.transform.parent.gameObject.SetActive(false);
                    giftTxt2.transform.parent.gameObject.SetActive(false);

                    giftAnim2.AnimationState.SetAnimation(0, "idle", true);
                }

                PlayerPrefs.SetFloat("TimeGift2", 0);

                giftNoel2 = UnityEngine.Random.Range(50, 100);
                PlayerPrefs.SetInt("GiftNoel2", giftNoel2);
                break;
            case 3:
                temp = giftNoel3;
                PlayerPrefs.SetInt("CountGiftNoel3", PlayerPrefs.GetInt("CountGiftNoel3") + 1);

                if (PlayerPrefs.GetInt("CountGiftNoel3") >= 5)
                {
                    giftAnim3.raycastTarget = false;
                    timeGiftTxt3.transform.parent.gameObject.SetActive(false);
                    giftTxt3.transform.parent.gameObject.SetActive(false);

                    giftAnim3.AnimationState.SetAnimation(0, "idle", true);
                }

                giftNoel3 = UnityEngine.Random.Range(125, 200);
                PlayerPrefs.SetInt("GiftNoel3", giftNoel3);

                PlayerPrefs.SetFloat("TimeGift3", 0);
                break;
        }

        // Only sets the effect text and plays sound and particles with the claimed amount.
        UIManager.instance.goldAddEffectGoldGift.text = "+" + temp;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        UIManager.instance.EffectGoldGiftPanel.SetActive(true);
        UIManager.instance.effectGoldGoldGift.Play();

        // Rechecks the date so a claim made after midnight clears counts that belong to the
        // previous day.
        UpdateDate();
    }
}
