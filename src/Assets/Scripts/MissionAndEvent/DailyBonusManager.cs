/*
 * Runs two date-driven reward systems whose progress is kept in PlayerPrefs: a five-step login
 * gift, and a seven-day mission board whose later weeks use randomly drawn missions. When a launch
 * falls on a new calendar day, a counter moves forward ("Day" for gifts, "DayMission" for
 * missions) and the per-day activity counters are reset; on mission days 8, 15, 22 and so on,
 * SetNewMission draws a new week. Each mission slot is stored in the Day1..Day7 arrays as 0 (not
 * done), 1 (done, not claimed) or 2 (claimed). LoadDataMissionCurDay moves slots from 0 to 1 by
 * comparing live counters with each mission's target, and PressedGetGoldMission writes 2.
 * LoadScoreReward adds up the scores of claimed slots toward a 1000-point bar, and a full bar
 * unlocks the grant in PressedClaimGiftDailyMission. The first seven mission days read fixed
 * missions from scriptableObjectMission; later weeks read scriptableObjectWeekMission through the
 * per-day indexes in Day1Week..Day7Week and the bow ids in CountMission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// All persistent progress lives in PlayerPrefs keys. Between calls, the fields carry only the day
/// gaps, the drawn gift bow, the mission day last shown and the claimed-score total, so the values
/// in those fields belong to one session.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while it is still empty, so the first instance to wake stays the one other
    /// code reaches through this field. A later copy still runs its own Start, but it is never
    /// reached through here.
    /// </summary>
    public static DailyBonusManager instance;
    /// <summary>
    /// Whole days between the stored LastOpenDay and today, or 1 on the very first check.
    /// UpdateDateData opens the gift panel for any value of 1 or more, so a gap of several days
    /// still grants one step. A clock set backwards gives a negative value and no gift.
    /// </summary>
    [HideInInspector] public int lastOpenedDays;
    public GameObject dailyBonusPanel;
    public Color defaultColor;
    public Color selectedColor;
    /// <summary>
    /// Gift slot images, indexed 0 to 4 by the loop in UpdateDateData, so this array needs at least
    /// five entries.
    /// </summary>
    public Image[] gift;
    /// <summary>
    /// Tick marks that pair with gift by index. Every slot up to and including today's step is
    /// ticked.
    /// </summary>
    public Image[] check;
    /// <summary>
    /// Parent of the day's bow preview. UpdateDateData destroys its first child before adding a new
    /// preview, so one preview is replaced on each new gift day.
    /// </summary>
    public GameObject bowDailyBonus;
    /// <summary>
    /// Hidden by UpdateDateData. On the final step, GetGiftDaily pays the fixed gold only while
    /// this object is active; otherwise it gives the drawn bow.
    /// </summary>
    public GameObject coinDailyBonus;
    /// <summary>
    /// Index into UIManager.bowUI, drawn in UpdateDateData from 1 to 5 and used again by
    /// GetGiftDaily. It is never saved, so the panel and the claim must happen in the same session.
    /// </summary>
    private int rdBowDailyBonus;
    /// <summary>
    /// Gold per step, indexed by Day minus 1 only while Day is below 5, so only the first four
    /// entries are read. VIP access doubles the amount shown.
    /// </summary>
    [SerializeField] private int[] goldBonus;
    public GameObject okBtn;
    [Header("DailyMission")]
    public ScriptableObjectMission scriptableObjectMission;
    /// <summary>
    /// Mission pools for every week after the first. weekMissions[slot].contentWeekMissions holds
    /// the choices for one slot, and the stored DayNWeek arrays pick one entry per slot and day.
    /// </summary>
    public ScriptableObjectWeekMission scriptableObjectWeekMission;
    /// <summary>
    /// Loops "in-time" while the 1000-point reward can be claimed and "idle" otherwise.
    /// </summary>
    public SkeletonGraphic skeletonGraphicDailyMissionPanel;
    public SkeletonGraphic skeletonGraphicGetGiftPanel;
    public GameObject GetGiftDailyMissionPanel;
    public GameObject dailyMissionPanel;
    public GameObject iconDailyMission;
    /// <summary>
    /// Week progress bar, filled to (day of week - 1) / 6 in LoadDataMissionCurDay.
    /// </summary>
    public Image progressDay;
    /// <summary>
    /// Home-screen marker, turned on by UpdateMissionIconOnHome when any day holds a slot in state
    /// 1.
    /// </summary>
    public GameObject haveGiftMission;
    public GameObject infoGiftCompleteMission;
    public Color lockGift;
    public Color unlockGift;
    /// <summary>
    /// Per-slot widgets, six of each, switched by slot state: lockMission shows for state 0, and
    /// unLockMission shows for states 1 and 2.
    /// </summary>
    public GameObject[] lockMission;
    public GameObject[] unLockMission;
    /// <summary>
    /// Seven day markers. Markers for days this week has not yet reached stay active.
    /// </summary>
    public GameObject[] notDay;
    /// <summary>
    /// Seven per-day badges. Each stays active while its day has a slot in state 1.
    /// </summary>
    public GameObject[] notiGiftMission;
    /// <summary>
    /// Shown for states 0 and 2 and hidden only for state 1. PressedGetGoldMission shows it again
    /// once a slot is claimed.
    /// </summary>
    public Image[] btnGetGiftMission;
    /// <summary>
    /// Mission labels. The text is picked by the "Language" PlayerPrefs index and can carry
    /// rich-text colour tags that show progress.
    /// </summary>
    public Text[] contentMission;
    public Text[] contentGoldMission;
    /// <summary>
    /// Bar and label for the claimed-score total, scaled against 1000.
    /// </summary>
    public Image progressReward;
    public Text progressRewardTxt;
    /// <summary>
    /// Clickable (raycastTarget) only while the total is at least 1000 and IsRewarded is 0.
    /// Otherwise it is dimmed to lockGift's colour at half alpha.
    /// </summary>
    public Image rewardBtn;
    [HideInInspector] public int lastOpenedDaysMission;
    /// <summary>
    /// Running total of claimed scores. LoadScoreReward sets it, PressedGetGoldMission adds to it,
    /// and SetAnimProgressReward reads it to decide the button state.
    /// </summary>
    private int curScoreReward;
    /// <summary>
    /// 0-based day of the week last loaded into the panel. PressedGetGoldMission writes into that
    /// day's array, so a day must be loaded before a claim is made.
    /// </summary>
    private int curMissionDay;

    void Awake()
    {
        // A later instance leaves the field unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // The mission day is checked at every scene start, separately from the gift flow, which
        // waits for OnStart.
        UpdateDateDataDailyMission();
    }

    public void OnStart()
    {
        StartCoroutine(OnStartDaily());
    }

    public IEnumerator OnStartDaily()
    {
        // Half a second passes before the gift check runs.
        yield return new WaitForSeconds(0.5f);
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new player arrives here with Day 0.
        // While Day stays at 5 or more, the gift flow is skipped, and only the level check below
        // can send the player on.
        if (PlayerPrefs.GetInt("Day") < 5)
        {
            UpdateDateData();
            okBtn.SetActive(false);
        }
        else if (GameController.instance.level > GameController.instance.endLv)
        {
            // When Day is 5 or more and the level is not past endLv, nothing is opened here.
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
    }

    public void UpdateDateData()
    {
        // The first ever check has no stored date, so it is treated as a one-day gap. LastOpenDay
        // is written further down.
        if (PlayerPrefs.GetInt("IsFirstGetGift") == 0)
        {
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            lastOpenedDays = 1;
        }
        else
        {
            // Dates are stored as invariant-culture strings of midnight dates, so parsing does not
            // depend on the device locale. A missing key defaults to today, which gives a gap of
            // 0.
            System.DateTime lastOpenDay = System.DateTime.Parse(PlayerPrefs.GetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);

            System.DateTime currentDay = System.DateTime.Now.Date;
            // TimeSpan.Days counts whole days between two midnights; for example, a stored 3rd and
            // a current 5th give 2.
            lastOpenedDays = (currentDay - lastOpenDay).Days;
        }

        // A gap of one day or more advances the gift by exactly one step, however long the gap.
        if (lastOpenedDays >= 1)
        {
            //Reset Bow daily
            if (bowDailyBonus.transform.childCount > 0)
            {
                // Removes the previous preview before the new one is instantiated.
                Destroy(bowDailyBonus.transform.GetChild(0).gameObject);
            }

            // Integer Random.Range excludes its upper bound, so the drawn index is 1 to 5 and
            // bowUI entry 0 is never offered.
            rdBowDailyBonus = Random.Range(1, 6);
            coinDailyBonus.SetActive(false);
            bowDailyBonus.SetActive(true);
            // The preview is the character object of the bowUI entry that GetGiftDaily later
            // grants.
            Instantiate(UIManager.instance.bowUI[rdBowDailyBonus].character, bowDailyBonus.transform);

            dailyBonusPanel.SetActive(true);
            // Day counts steps given. Because OnStartDaily only calls this while Day is below 5,
            // Day reaches at most 5 along this path.
            PlayerPrefs.SetInt("Day", PlayerPrefs.GetInt("Day") + 1);
            // Storing today's date makes later calls on the same day see a gap of 0 and skip the
            // panel.
            PlayerPrefs.SetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Example with Day now 3: slots 0 and 1 are ticked in defaultColor, slot 2 is ticked
            // in selectedColor, and slots 3 and 4 are unticked in defaultColor.
            for (int i = 0; i < 5; i++)
            {
                if (i < PlayerPrefs.GetInt("Day") - 1)
                {
                    gift[i].color = defaultColor;
                    check[i].gameObject.SetActive(true);
                }
                else if (i == PlayerPrefs.GetInt("Day") - 1)
                {
                    check[i].gameObject.SetActive(true);
                    gift[i].color = selectedColor;
                }
                else
                {
                    check[i].gameObject.SetActive(false);
                    gift[i].color = defaultColor;
                }
            }
            
            // OnStartDaily hides the OK button, and EndDailyBonus reveals it after half a second.
            StartCoroutine(EndDailyBonus());
        }
        else
        {
            // With no new step today, the player goes straight to the completion panel when the
            // level is past endLv. Otherwise the outfits are refreshed and the home screen opens,
            // the same routing CompleteDailyBonus uses after a claim.
            if (GameController.instance.level > GameController.instance.endLv)
            {
                UIManager.instance.OnCompleteBlackListPanel(true);
            }
            else
            {
                UIManager.instance.UpdateListOutfitUnlockeds();
                UIManager.instance.OnHome();
            }
        }
    }

    public IEnumerator EndDailyBonus()
    {
        yield return new WaitForSeconds(0.5f);
        okBtn.SetActive(true);
    }

    public void GetGiftDaily()
    {
        // UpdateDateData has already advanced Day, so Day below 5 means steps 1 to 4, each paying
        // goldBonus[Day - 1]. Day 5 is the final step.
        if (PlayerPrefs.GetInt("Day") < 5)
        {
            // A non-zero isVipAccess doubles the amount written to the effect label; for example,
            // a goldBonus entry of 150 shows as "+300".
            if(GameController.instance.isVipAccess == 0)
            {
                UIManager.instance.goldAddEffectGoldGift.text = "+" + goldBonus[PlayerPrefs.GetInt("Day") - 1];
            } else
            {
                UIManager.instance.goldAddEffectGoldGift.text = "+" + (goldBonus[PlayerPrefs.GetInt("Day") - 1] * 2);
            }

            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            UIManager.instance.EffectGoldGiftPanel.SetActive(true);
            UIManager.instance.effectGoldGoldGift.Play();
        }
        else
        {
            // On the final step, the coin object decides the gift: 200 gold (400 with VIP) while
            // it is active, otherwise the bow drawn in UpdateDateData.
            if (coinDailyBonus.activeSelf)
            {
                if (GameController.instance.isVipAccess == 0)
                {
                    UIManager.instance.goldAddEffectGoldGift.text = "+" + 200;
                }
                else
                {
                    UIManager.instance.goldAddEffectGoldGift.text = "+" + 400;
                }
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                UIManager.instance.EffectGoldGiftPanel.SetActive(true);
                UIManager.instance.effectGoldGoldGift.Play();
            }
            else
            {
                // Uses the field set when the panel was built, so it hands over the same bowUI
                // entry that was previewed.
                UIManager.instance.GetBowUnlockBowStorePanel(UIManager.instance.bowUI[rdBowDailyBonus]);
            }
        }

        // The panel closes at once, while CompleteDailyBonus waits before sending the player on.
        dailyBonusPanel.SetActive(false);
        StartCoroutine(CompleteDailyBonus());
    }

    public IEnumerator CompleteDailyBonus()
    {
        // The screen changes 2.25 seconds after the claim, once the gift effect has started.
        yield return new WaitForSeconds(2.25f);

        if (GameController.instance.level > GameController.instance.endLv)
        {
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        else
        {
            UIManager.instance.UpdateListOutfitUnlockeds();
            UIManager.instance.OnHome();
        }
    }

    #region//Daily Mission
    public void UpdateDateDataDailyMission()
    {
        // On the first run, the mission counter starts at 0 and seven six-slot state arrays are
        // zeroed. A one-day gap is then forced so that the counter moves to 1 below.
        if (PlayerPrefs.GetInt("IsFirstMission") == 0)
        {
            PlayerPrefs.SetInt("DayMission", 0);
            // Six entries per day, one per mission slot, all starting in state 0.
            var arr = new int[6];
            PlayerPrefsX.SetIntArray("Day1", arr); //Mission Day1
            PlayerPrefsX.SetIntArray("Day2", arr); //Mission Day2
            PlayerPrefsX.SetIntArray("Day3", arr); //Mission Day3
            PlayerPrefsX.SetIntArray("Day4", arr); //Mission Day4
            PlayerPrefsX.SetIntArray("Day5", arr); //Mission Day5
            PlayerPrefsX.SetIntArray("Day6", arr); //Mission Day6
            PlayerPrefsX.SetIntArray("Day7", arr); //Mission Day7
            PlayerPrefs.SetInt("IsFirstMission", 1);
            lastOpenedDaysMission = 1;
        }
        else
        {
            // Uses the same invariant-culture midnight storage as the gift flow but under its own
            // key, so gift days and mission days advance independently.
            System.DateTime nextTime = System.DateTime.Parse(PlayerPrefs.GetString("LastOpenDayMission", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);
            System.DateTime curTime = System.DateTime.Now.Date;

            lastOpenedDaysMission = (curTime - nextTime).Days;
        }

        // DayMission counts mission days seen, starting at 1. Days 1 to 7 use the fixed table, and
        // later days cycle through seven-day weeks.
        int curDay = PlayerPrefs.GetInt("DayMission");

        // One step per new calendar day, whatever the size of the gap.
        if (lastOpenedDaysMission >= 1)
        {
            curDay += 1;
            PlayerPrefs.SetInt("DayMission", curDay);
            PlayerPrefs.SetString("LastOpenDayMission", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // New weekly picks are drawn at the start of every week after the first, on counters
            // 8, 15, 22 and so on (8 % 7 == 1). Counter 1 also matches the modulo but fails the >
            // 7 test, so the first week keeps its fixed missions.
            if (curDay % 7 == 1 && curDay > 7)
            {
                SetNewMission();
            }
        }

        int[] isRewardedWeek = PlayerPrefsX.GetIntArray("Day1Week");
        // An empty Day1Week past day 8 means no weekly picks are stored. The counter is pulled
        // back to 8 and a week is drawn, so the weekly branches here and in the loaders have
        // indexes to read.
        if (isRewardedWeek.Length==0 && curDay > 8)
        {
            curDay = 8;
            PlayerPrefs.SetInt("DayMission", curDay);
            PlayerPrefs.SetString("LastOpenDayMission", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            SetNewMission();
        }

        // temp maps multiples of 7 to day 7 of the week instead of 0, so the position is curDay %
        // 7 + temp * 7. For example, counter 9 gives 2, 14 gives 7 and 15 gives 1.
        int temp = curDay % 7 != 0 ? 0 : 1;
        for (int i = 0; i < 7; i++)
        {
            // Markers for days already reached this week are hidden; for example, position 3 hides
            // markers 0 to 2 and leaves 3 to 6 showing.
            if (i <= (curDay % 7 + temp * 7) - 1)
            {
                notDay[i].SetActive(false);
            }
            else
            {
                notDay[i].SetActive(true);
            }
        }

        // Activity counters restart only on a new day, so mission progress such as UseNHeal or
        // WatchAds counts within one calendar day.
        if (lastOpenedDaysMission >= 1)
        {
            PlayerPrefs.SetInt("PlayMode2PlayerNTime", 0);
            PlayerPrefs.SetInt("PlayModeCampainNTime", 0);
            PlayerPrefs.SetInt("ShareGameNTime", 0);
            PlayerPrefs.SetInt("UseNHeal", 0);
            PlayerPrefs.SetInt("UseNShield", 0);
            PlayerPrefs.SetInt("WinAbsoluteNTime", 0);
            PlayerPrefs.SetInt("CountPassLevel", 0);
            PlayerPrefs.SetInt("WatchAds", 0);
            PlayerPrefs.SetInt("CountWatchAdsBonus", 0);
            PlayerPrefs.SetInt("IsWatchAdsVideo", 0);
            PlayerPrefs.SetInt("IsFreeRefresh", 0);
            // An empty id list clears the bow choices kept for the watch-ads bonus panel before
            // that panel is shown for the new day.
            var arr = new int[0];
            PlayerPrefsX.SetIntArray("IDBowBonusWatAdsBonusPanel", arr);
            UIManager.instance.ShowWatchAdsBonusPanel();
        }
        else
        {
            // On a same-day launch, the recompense flow runs once, for players past level 1.
            if (PlayerPrefs.GetInt("IsReceiveRecompense") == 0 && GameController.instance.level>1)
            {
                UIManager.instance.OnStartRecompense();
            }
            // The flag is set whether or not recompense was offered, so later same-day launches
            // skip the check.
            PlayerPrefs.SetInt("IsReceiveRecompense", 1);
            // Restores the bow ids saved for the watch-ads bonus panel. On a new day, the branch
            // above empties this list instead.
            UIManager.instance.idBowBonusWatAdsBonusPanel = PlayerPrefsX.GetIntArray("IDBowBonusWatAdsBonusPanel");
        }
        // Read after any reset, so on a new day the count is 0.
        GameController.instance.countWatchAdsBonus = PlayerPrefs.GetInt("CountWatchAdsBonus");
    }

    public void PressedBtnMissionMainPanel()
    {
        dailyMissionPanel.SetActive(true);
        // The score total is loaded first, so curScoreReward is current before a claim from the
        // panel adds to it.
        LoadScoreReward();
        int curDay = PlayerPrefs.GetInt("DayMission");
        int temp = curDay % 7 != 0 ? 0 : 1;
        // Both branches give today's 0-based slot: for counters up to 7 it is curDay - 1, and
        // later it is the week position minus 1. For example, counter 12 gives 12 % 7 = 5, which
        // is slot 4.
        if (curDay <= 7)
        {
            LoadDataMissionCurDay(curDay - 1);
        }
        else
        {
            LoadDataMissionCurDay((curDay % 7 + temp * 7) - 1);
        }
    }

    public void PressedBackBtnDailyMissionPanel()
    {
        dailyMissionPanel.SetActive(false);
    }

    public void OnPointerDownGiftMission7Day()
    {
        // The info popup for the week gift stays up only between pointer down and pointer up.
        infoGiftCompleteMission.SetActive(true);
    }

    public void OnPointerUpGiftMission7Day()
    {
        infoGiftCompleteMission.SetActive(false);
    }
    #endregion

    #region//Normal Mission
    public void PressedGetGoldMission(int mission)
    {
        // Claims one slot of the day last loaded (curMissionDay). The stored state becomes 2
        // whatever it was before, so the claim should be reachable only for state 1.
        btnGetGiftMission[mission].gameObject.SetActive(true);
        var arr = new int[6];
        // Day 6, and any value outside 0 to 5, writes to Day7 through the default case.
        switch (curMissionDay)
        {
            case 0:
                arr = PlayerPrefsX.GetIntArray("Day1");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day1", arr);
                break;
            case 1:
                arr = PlayerPrefsX.GetIntArray("Day2");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day2", arr);
                break;
            case 2:
                arr = PlayerPrefsX.GetIntArray("Day3");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day3", arr);
                break;
            case 3:
                arr = PlayerPrefsX.GetIntArray("Day4");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day4", arr);
                break;
            case 4:
                arr = PlayerPrefsX.GetIntArray("Day5");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day5", arr);
                break;
            case 5:
                arr = PlayerPrefsX.GetIntArray("Day6");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day6", arr);
                break;
            default:
                arr = PlayerPrefsX.GetIntArray("Day7");
                arr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day7", arr);
                break;
        }

        // The old total is kept so the bar can animate from the old value to the new one.
        int prevProgress = curScoreReward;
        int curDay = PlayerPrefs.GetInt("DayMission");
        int temp = curDay % 7 != 0 ? 0 : 1;
        
        // The score and gold come from the same table the day was loaded from: fixed missions in
        // the first week, weekly picks afterwards.
        if (curDay <= 7)
        {
            curScoreReward += scriptableObjectMission.dataMissions[curMissionDay].mission[mission].score;
            StartCoroutine(SetAnimProgressReward(curScoreReward, prevProgress));
            UIManager.instance.goldAddEffectGoldGift.text = "+" + scriptableObjectMission.dataMissions[curMissionDay].mission[mission].gold;
        }
        else
        {
            int contentWeekIndex = 0;
            // The day is shifted to 1-based to match the DayNWeek keys. A day outside 1 to 7
            // leaves the index at 0.
            switch (curMissionDay + 1)
            {
                case 1:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day1Week")[mission];
                    break;
                case 2:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day2Week")[mission];
                    break;
                case 3:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day3Week")[mission];
                    break;
                case 4:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day4Week")[mission];
                    break;
                case 5:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day5Week")[mission];
                    break;
                case 6:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day6Week")[mission];
                    break;
                case 7:
                    contentWeekIndex = PlayerPrefsX.GetIntArray("Day7Week")[mission];
                    break;
            }
            // The weekly pick selects one entry from this slot's pool. For example, with Day3Week
            // = [4, 0, 2, 1, 3, 0] and mission 2, the entry read is
            // weekMissions[2].contentWeekMissions[2].
            curScoreReward += scriptableObjectWeekMission.weekMissions[mission].contentWeekMissions[contentWeekIndex].score;
            StartCoroutine(SetAnimProgressReward(curScoreReward, prevProgress));
            // Only the effect label is set here, to the mission's gold.
            UIManager.instance.goldAddEffectGoldGift.text = "+" + scriptableObjectWeekMission.weekMissions[mission].contentWeekMissions[contentWeekIndex].gold;
        }
        // Refreshes only this day's badge, which stays on while another slot of the day is still
        // in state 1.
        SetNotiImageGiftMission(curMissionDay);
        UIManager.instance.EffectGoldGiftPanel.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        UIManager.instance.effectGoldGoldGift.Play();
        UIManager.instance.UpdateListOutfitUnlockeds();
        // The claim ends by refreshing outfits and calling OnHome, while SetAnimProgressReward
        // keeps running on this object.
        UIManager.instance.OnHome();
    }

    public void LoadDataMission(int day)
    {
        // Shows any chosen day of the week without changing stored states; only
        // LoadDataMissionCurDay promotes slots. Setting curMissionDay here makes a later claim
        // target this day.
        curMissionDay = day;
        var mission = new int[6];

        switch (day)
        {
            case 0:
                mission = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                mission = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                mission = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                mission = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                mission = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                mission = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                mission = PlayerPrefsX.GetIntArray("Day7");
                break;
        }
        int curDay = PlayerPrefs.GetInt("DayMission");
        int temp = curDay % 7 != 0 ? 0 : 1;
        // In the first week, other days show text and gold only, and today also gets a coloured
        // counter.
        if (curDay <= 7)
        {
            // A past or future day of the first week gets no counter, only its state widgets.
            if (day != curDay - 1)
            {
                for (int i = 0; i < mission.Length; i++)
                {
                    contentMission[i].text = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                    contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;

                    // A state outside 0 to 2 leaves the widgets as they were.
                    switch (mission[i])
                    {
                        case 0:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(true);
                            unLockMission[i].SetActive(false);
                            break;
                        case 1:
                            btnGetGiftMission[i].gameObject.SetActive(false);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                        case 2:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mission.Length; i++)
                {
                    // Counters read the same PlayerPrefs keys that UpdateDateDataDailyMission
                    // zeroes each new day. Green means state 1 or 2 and red means 0; for example,
                    // 2 heals used against a target of 3 reads (2/3) in red.
                    string missionText = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                    contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;

                    switch (scriptableObjectMission.dataMissions[day].mission[i].dailyMission)
                    {
                        case DailyMission.BuyVipPack:
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(0/1)</color>";
                            }

                            break;

                        // Earngold shows GameController.maxGold, which is not among the keys reset
                        // on a new day.
                        case DailyMission.Earngold:
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;

                        case DailyMission.PlayMode2PlayerNTime:
                            int PlayMode2PlayerNTime = PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + PlayMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + PlayMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.PlayModeCampainNTime:
                            int PlayModeCampainNTime = PlayerPrefs.GetInt("PlayModeCampainNTime");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + PlayModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + PlayModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.ReachLevel:
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.ShareGameNTime:
                            int ShareGameNTime = PlayerPrefs.GetInt("ShareGameNTime");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + ShareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + ShareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.UnlockBow:
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(0/1)</color>";
                            }

                            break;

                        // Bow and outfit counters are list counts taken from UIManager rather than
                        // daily keys.
                        case DailyMission.UnlockNBow:
                            int UnlockNBow = UIManager.instance.bowUnlockeds.Count;
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + UnlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + UnlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.UnlockNOutfit:
                            int UnlockNOutfit = UIManager.instance.outfitUnlockeds.Count;
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + UnlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + UnlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.UnlockOutfit:
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(0/1)</color>";
                            }

                            break;

                        case DailyMission.UseNHeal:
                            int UseNHeal1 = PlayerPrefs.GetInt("UseNHeal");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + UseNHeal1 + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + UseNHeal1 + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.UseNShield:
                            int UseNShield1 = PlayerPrefs.GetInt("UseNShield");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + UseNShield1 + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + UseNShield1 + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.WinAbsoluteNTime:
                            int WinAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + WinAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + WinAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }

                            break;

                        case DailyMission.CompleteAllMission:
                            {
                                // Counts slots 0 to 4 that are done or claimed, leaving slot 5 out
                                // of its own count; for example, [2,1,0,2,0] gives (3/5) in red.
                                // When this slot is itself done, (5/5) is printed without
                                // counting.
                                int countMission = 0;
                                if (mission[i] == 0)
                                {
                                    for (int j = 0; j < mission.Length - 1; j++)
                                    {
                                        if (mission[j] > 0)
                                        {
                                            countMission += 1;
                                        }
                                    }
                                }

                                if (mission[i] > 0)
                                {
                                    contentMission[i].text = missionText + "<color=green>(5/5)</color>";
                                }
                                else
                                {
                                    contentMission[i].text = missionText + "<color=red>(" + countMission + "/" + 5 + ")</color>";
                                }
                            }
                            break;
                    }
                    switch (mission[i])
                    {
                        case 0:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(true);
                            unLockMission[i].SetActive(false);
                            break;
                        case 1:
                            btnGetGiftMission[i].gameObject.SetActive(false);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                        case 2:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                    }
                }
            }
            
        }
        else
        {
            // CountMission holds one bow id per day of the week, drawn by SetNewMission for slot
            // 1.
            int[] countMission = PlayerPrefsX.GetIntArray("CountMission");

            // For a day that is not today's week position, only text and gold are shown, with
            // fixed suffixes for slots 1 and 5.
            if (day != curDay % 7 + temp * 7 - 1)
            {
                for (int i = 0; i < mission.Length; i++)
                {
                    int missionIndex = 0;
                    switch (day)
                    {
                        case 0:
                            missionIndex = PlayerPrefsX.GetIntArray("Day1Week")[i];
                            break;
                        case 1:
                            missionIndex = PlayerPrefsX.GetIntArray("Day2Week")[i];
                            break;
                        case 2:
                            missionIndex = PlayerPrefsX.GetIntArray("Day3Week")[i];
                            break;
                        case 3:
                            missionIndex = PlayerPrefsX.GetIntArray("Day4Week")[i];
                            break;
                        case 4:
                            missionIndex = PlayerPrefsX.GetIntArray("Day5Week")[i];
                            break;
                        case 5:
                            missionIndex = PlayerPrefsX.GetIntArray("Day6Week")[i];
                            break;
                        case 6:
                            missionIndex = PlayerPrefsX.GetIntArray("Day7Week")[i];
                            break;
                    }
                    // Slot 1's text is completed with the bowUI name of that day's drawn id
                    // followed by " bow".
                    if (i == 1)
                    {
                        contentMission[i].text = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].mission[PlayerPrefs.GetInt("Language")] + " " + UIManager.instance.bowUI[countMission[day]].nameBow + " bow";
                    }
                    else if (i == 5)
                    {
                        // Slot 5 gets the 1-based day number appended; for example, day index 3
                        // ends in " 4".
                        contentMission[i].text = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].mission[PlayerPrefs.GetInt("Language")] + " " + (day + 1);
                    }
                    else
                    {
                        contentMission[i].text = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].mission[PlayerPrefs.GetInt("Language")];
                    }
                    contentGoldMission[i].text = "" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].gold;

                    switch (mission[i])
                    {
                        case 0:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(true);
                            unLockMission[i].SetActive(false);
                            break;
                        case 1:
                            btnGetGiftMission[i].gameObject.SetActive(false);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                        case 2:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mission.Length; i++)
                {
                    int missionIndex = 0;
                    switch (day)
                    {
                        case 0:
                            missionIndex = PlayerPrefsX.GetIntArray("Day1Week")[i];
                            break;
                        case 1:
                            missionIndex = PlayerPrefsX.GetIntArray("Day2Week")[i];
                            break;
                        case 2:
                            missionIndex = PlayerPrefsX.GetIntArray("Day3Week")[i];
                            break;
                        case 3:
                            missionIndex = PlayerPrefsX.GetIntArray("Day4Week")[i];
                            break;
                        case 4:
                            missionIndex = PlayerPrefsX.GetIntArray("Day5Week")[i];
                            break;
                        case 5:
                            missionIndex = PlayerPrefsX.GetIntArray("Day6Week")[i];
                            break;
                        case 6:
                            missionIndex = PlayerPrefsX.GetIntArray("Day7Week")[i];
                            break;
                    }
                    string missionText = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].mission[PlayerPrefs.GetInt("Language")];
                    contentGoldMission[i].text = "" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].gold;

                    // For today in a later week, each slot's type comes from the picked pool
                    // entry. A type with no case here leaves that label's previous text in place.
                    switch (scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].dailyMission)
                    {
                        case DailyMission.WinAbsoluteNTime:
                            int WinAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + WinAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + WinAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            break;

                        case DailyMission.UseNShield:
                            int UseNShield = PlayerPrefs.GetInt("UseNShield");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + UseNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + UseNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            break;

                        case DailyMission.UseNHeal:
                            int UseNHeal1 = PlayerPrefs.GetInt("UseNHeal");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + UseNHeal1 + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + UseNHeal1 + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            break;

                        case DailyMission.UnlockBow:
                            if (mission[i] > 0)
                            {
                                // The bow name comes before the (1/1) or (0/1) mark, and the
                                // stored state decides the colour.
                                contentMission[i].text = missionText + " " + UIManager.instance.bowUI[countMission[day]].nameBow + " bow" + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + " " + UIManager.instance.bowUI[countMission[day]].nameBow + " bow" + "<color=red>(0/1)</color>";
                            }
                            break;

                        case DailyMission.WatchAdsNTimes:
                            int WatchAds = PlayerPrefs.GetInt("WatchAds");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + WatchAds + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + WatchAds + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            break;

                        case DailyMission.PassNLevel:
                            int CountPassLevel = PlayerPrefs.GetInt("CountPassLevel");
                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(" + CountPassLevel + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + CountPassLevel + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission + ")</color>";
                            }
                            break;

                        case DailyMission.CompleteAllMission:
                            {
                                int countUnlockUpgrade = 0;
                                if (mission[i] == 0)
                                {
                                    for (int j = 0; j < mission.Length - 1; j++)
                                    {
                                        if (mission[j] > 0)
                                        {
                                            countUnlockUpgrade += 1;
                                        }
                                    }
                                }

                                if (mission[i] > 0)
                                {
                                    // The 1-based day number is printed before the count; for
                                    // example, day index 2 prints " 3".
                                    contentMission[i].text = missionText + " " + (day + 1) + "<color=green>(5/5)</color>";
                                }
                                else
                                {
                                    contentMission[i].text = missionText + " " + (day + 1) + "<color=red>(" + countUnlockUpgrade + "/" + 5 + ")</color>";
                                }
                            }
                            break;
                    }

                    switch (mission[i])
                    {
                        case 0:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(true);
                            unLockMission[i].SetActive(false);
                            break;
                        case 1:
                            btnGetGiftMission[i].gameObject.SetActive(false);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                        case 2:
                            btnGetGiftMission[i].gameObject.SetActive(true);
                            lockMission[i].SetActive(false);
                            unLockMission[i].SetActive(true);
                            break;
                    }
                }
            }
            
        }
    }

    public void SetNotiImageGiftMission(int day)
    {
        // Sets one day's badge from its stored states only, with no counter checks.
        var mission = new int[6];

        //Check Noti
        int curDay = PlayerPrefs.GetInt("DayMission");
        switch (day)
        {
            case 0:
                mission = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                mission = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                mission = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                mission = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                mission = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                mission = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                mission = PlayerPrefsX.GetIntArray("Day7");
                break;
        }
        int rewarded = 0;
        // The loop stops at the first state 1 and shows the badge. rewarded counts the entries
        // before it, so it reaches 6 only when no entry is 1; for example, [2,0,2,0,0,0] hides the
        // badge and [0,1,0,0,0,0] shows it.
        for (int j = 0; j < 6; j++)
        {
            if (mission[j] == 1)
            {
                notiGiftMission[day].SetActive(true);
                break;
            }
            else
            {
                rewarded++;
            }
        }

        if (rewarded == 6)
        {
            notiGiftMission[day].SetActive(false);
        }
    }

    public void UpdateMissionIconOnHome()
    {
        // Works on in-memory copies: states are promoted to decide the home icon, but nothing is
        // saved, so the stored promotion waits for LoadDataMissionCurDay.
        int curDay = PlayerPrefs.GetInt("DayMission");
        int temp = curDay % 7 != 0 ? 0 : 1;
        if (curDay <= 7)
        {
            // Days are scanned in order and the method returns at the first state 1 it finds, so
            // the icon is switched off only after all seven days come out clear.
            for (int day = 0; day < 7; day++)
            {
                var mission = new int[6];
                switch (day)
                {
                    case 0:
                        mission = PlayerPrefsX.GetIntArray("Day1");
                        break;
                    case 1:
                        mission = PlayerPrefsX.GetIntArray("Day2");
                        break;
                    case 2:
                        mission = PlayerPrefsX.GetIntArray("Day3");
                        break;
                    case 3:
                        mission = PlayerPrefsX.GetIntArray("Day4");
                        break;
                    case 4:
                        mission = PlayerPrefsX.GetIntArray("Day5");
                        break;
                    case 5:
                        mission = PlayerPrefsX.GetIntArray("Day6");
                        break;
                    default:
                        mission = PlayerPrefsX.GetIntArray("Day7");
                        break;
                }

                // Only today's slots are tested against live counters. Other days count only if
                // they are already stored as 1.
                if (day == curDay - 1)
                {
                    for (int i = 0; i < mission.Length; i++)
                    {
                        if (mission[i] == 0)
                        {
                            switch (scriptableObjectMission.dataMissions[day].mission[i].dailyMission)
                            {
                                case DailyMission.BuyVipPack:
                                    // BuyVipPack reads the IsVipAccess key directly rather than
                                    // GameController.
                                    if (PlayerPrefs.GetInt("IsVipAccess") == 1)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.Earngold:
                                    if (GameController.instance.maxGold >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.PlayMode2PlayerNTime:
                                    if (PlayerPrefs.GetInt("PlayMode2PlayerNTime") >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.PlayModeCampainNTime:
                                    if (PlayerPrefs.GetInt("PlayModeCampainNTime") >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.ReachLevel:
                                    if (GameController.instance.level >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.ShareGameNTime:
                                    if (PlayerPrefs.GetInt("ShareGameNTime") >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                // For UnlockBow and UnlockOutfit, countMission holds an id to look
                                // for in the unlocked list, not a count.
                                case DailyMission.UnlockBow:
                                    for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                                    {
                                        if (UIManager.instance.bowUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                        {
                                            mission[i] = 1;
                                            break;
                                        }
                                    }
                                    break;

                                case DailyMission.UnlockNBow:
                                    if (UIManager.instance.bowUnlockeds.Count >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.UnlockNOutfit:
                                    if (UIManager.instance.outfitUnlockeds.Count >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.UnlockOutfit:
                                    for (int j = 0; j < UIManager.instance.outfitUnlockeds.Count; j++)
                                    {
                                        if (UIManager.instance.outfitUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                        {
                                            mission[i] = 1;
                                            break;
                                        }
                                    }
                                    break;

                                case DailyMission.UseNHeal:
                                    if (PlayerPrefs.GetInt("UseNHeal") >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.UseNShield:
                                    if (PlayerPrefs.GetInt("UseNShield") >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.WinAbsoluteNTime:
                                    if (PlayerPrefs.GetInt("WinAbsoluteNTime") >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                // Sets mission[5] rather than mission[i]. Because the loop returns
                                // at the first state 1, this point is reached only when every
                                // earlier slot is 0 or 2; for example, five claimed slots give
                                // mission[5] = 1.
                                case DailyMission.CompleteAllMission:
                                    {
                                        int countMission = 0;
                                        for (int j = 0; j < mission.Length - 1; j++)
                                        {
                                            if (mission[j] > 0)
                                            {
                                                countMission += 1;
                                            }
                                        }
                                        if (countMission == 5)
                                        {
                                            mission[5] = 1;
                                        }
                                    }
                                    break;
                            }
                        }
                        // Tested for every slot, whether just promoted or stored, so a stored 1
                        // also turns the icon on.
                        if (mission[i] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mission.Length; i++)
                    {
                        if (mission[i] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
            }
        } else
        {
            // Later weeks use the same scan, but each slot's type comes from the weekly pick, and
            // UnlockBow is matched against that day's id in CountMission.
            int[] countMission = PlayerPrefsX.GetIntArray("CountMission");
            for (int day = 0; day < 7; day++)
            {
                var mission = new int[6];
                switch (day)
                {
                    case 0:
                        mission = PlayerPrefsX.GetIntArray("Day1");
                        break;
                    case 1:
                        mission = PlayerPrefsX.GetIntArray("Day2");
                        break;
                    case 2:
                        mission = PlayerPrefsX.GetIntArray("Day3");
                        break;
                    case 3:
                        mission = PlayerPrefsX.GetIntArray("Day4");
                        break;
                    case 4:
                        mission = PlayerPrefsX.GetIntArray("Day5");
                        break;
                    case 5:
                        mission = PlayerPrefsX.GetIntArray("Day6");
                        break;
                    case 6:
                        mission = PlayerPrefsX.GetIntArray("Day7");
                        break;
                }
                // Today's 0-based week position, computed as in PressedBtnMissionMainPanel.
                if (day == (curDay % 7 + temp * 7 - 1))
                {
                    int[] contentWeekIndex = new int[6];
                    int missionIndex = 0;
                    switch (day)
                    {
                        case 0:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day1Week");
                            break;
                        case 1:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day2Week");
                            break;
                        case 2:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day3Week");
                            break;
                        case 3:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day4Week");
                            break;
                        case 4:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day5Week");
                            break;
                        case 5:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day6Week");
                            break;
                        case 6:
                            contentWeekIndex = PlayerPrefsX.GetIntArray("Day7Week");
                            break;
                    }
                    for (int i = 0; i < mission.Length; i++)
                    {
                        missionIndex = contentWeekIndex[i];
                        if (mission[i] == 0)
                        {
                            switch (scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].dailyMission)
                            {
                                case DailyMission.WinAbsoluteNTime:
                                    if (PlayerPrefs.GetInt("WinAbsoluteNTime") >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.UseNShield:
                                    if (PlayerPrefs.GetInt("UseNShield") >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.UseNHeal:
                                    if (PlayerPrefs.GetInt("UseNHeal") >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                // Done once the day's drawn bow id appears in bowUnlockeds.
                                case DailyMission.UnlockBow:
                                    for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                                    {
                                        if (UIManager.instance.bowUnlockeds[j] == countMission[day])
                                        {
                                            mission[i] = 1;
                                            break;
                                        }
                                    }
                                    break;

                                case DailyMission.WatchAdsNTimes:
                                    if (PlayerPrefs.GetInt("WatchAds") >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.PassNLevel:
                                    if (PlayerPrefs.GetInt("CountPassLevel") >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[missionIndex].countMission)
                                    {
                                        mission[i] = 1;
                                    }
                                    break;

                                case DailyMission.CompleteAllMission:
                                    {
                                        int countMission2 = 0;
                                        for (int j = 0; j < mission.Length - 1; j++)
                                        {
                                            if (mission[j] > 0)
                                            {
                                                countMission2 += 1;
                                            }
                                        }
                                        if (countMission2 == 5)
                                        {
                                            mission[5] = 1;
                                        }
                                    }
                                    break;
                            }
                        }
                        if (mission[i] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mission.Length; i++)
                    {
                        if (mission[i] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        // Reached only when no day holds a state 1 in memory.
        haveGiftMission.SetActive(false);
    }

    public void LoadDataMissionCurDay(int day)
    {
        // Loads today's day into the panel, and this is where slots move from 0 to 1. Each
        // unfinished slot is tested against its live counter and marked 1, and isSave makes the
        // array save once at the end if anything changed.
        curMissionDay = day;
        var mission = new int[6];
        bool isSave = false;
        switch (day)
        {
            case 0:
                mission = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                mission = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                mission = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                mission = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                mission = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                mission = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                mission = PlayerPrefsX.GetIntArray("Day7");
                break;
        }

        int curDay = PlayerPrefs.GetInt("DayMission");
        int temp = curDay % 7 != 0 ? 0 : 1;
        // In the first week, types and targets come from
        // scriptableObjectMission.dataMissions[day].
        if (curDay <= 7)
        {
            for (int i = 0; i < mission.Length; i++)
            {
                string missionText = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;

                switch (scriptableObjectMission.dataMissions[day].mission[i].dailyMission)
                {
                    case DailyMission.BuyVipPack:
                        // Promotion happens only from 0, so slots already at 1 or 2 keep their
                        // state.
                        if (mission[i] == 0 && PlayerPrefs.GetInt("IsVipAccess") == 1)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(0/1)</color>";
                        }
                        break;

                    case DailyMission.Earngold:
                        // For example, a maxGold of 1200 against a target of 1000 marks the slot
                        // done and shows (1200/1000) in green.
                        if (mission[i] == 0 && GameController.instance.maxGold >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;

                    case DailyMission.PlayMode2PlayerNTime:
                        int PlayMode2PlayerNTime = PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                        if (mission[i] == 0 && PlayMode2PlayerNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + PlayMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + PlayMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.PlayModeCampainNTime:
                        int PlayModeCampainNTime = PlayerPrefs.GetInt("PlayModeCampainNTime");
                        if (mission[i] == 0 && PlayModeCampainNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + PlayModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + PlayModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.ReachLevel:
                        if (mission[i] == 0 && GameController.instance.level >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.ShareGameNTime:
                        int ShareGameNTime = PlayerPrefs.GetInt("ShareGameNTime");
                        if (mission[i] == 0 && ShareGameNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + ShareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + ShareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.UnlockBow:
                        if (mission[i] == 0)
                        {
                            for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                            {
                                if (UIManager.instance.bowUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                {
                                    mission[i] = 1;
                                    isSave = true;
                                    break;
                                }
                            }
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(0/1)</color>";
                        }

                        break;

                    case DailyMission.UnlockNBow:
                        int UnlockNBow = UIManager.instance.bowUnlockeds.Count;
                        if (mission[i] == 0 && UnlockNBow >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + UnlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + UnlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.UnlockNOutfit:
                        int UnlockNOutfit = UIManager.instance.outfitUnlockeds.Count;
                        if (mission[i] == 0 && UnlockNOutfit >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + UnlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + UnlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.UnlockOutfit:
                        if (mission[i] == 0)
                        {
                            for (int j = 0; j < UIManager.instance.outfitUnlockeds.Count; j++)
                            {
                                if (UIManager.instance.outfitUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                {
                                    mission[i] = 1;
                                    isSave = true;
                                    break;
                                }
                            }
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(0/1)</color>";
                        }

                        break;

                    case DailyMission.UseNHeal:
                        int UseNHeal = PlayerPrefs.GetInt("UseNHeal");
                        if (mission[i] == 0 && UseNHeal >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + UseNHeal + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + UseNHeal + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.UseNShield:
                        int UseNShield = PlayerPrefs.GetInt("UseNShield");
                        if (mission[i] == 0 && UseNShield >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + UseNShield + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + UseNShield + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    case DailyMission.WinAbsoluteNTime:
                        int WinAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                        if (mission[i] == 0 && WinAbsoluteNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + WinAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + WinAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }

                        break;

                    // Slot 5 is marked 1 when slots 0 to 4 are all at 1 or 2. The label below then
                    // follows mission[i].
                    case DailyMission.CompleteAllMission:
                        {
                            int countMission = 0;
                            if (mission[i] == 0)
                            {
                                for (int j = 0; j < mission.Length - 1; j++)
                                {
                                    if (mission[j] > 0)
                                    {
                                        countMission += 1;
                                    }
                                }
                                if (countMission == 5)
                                {
                                    mission[5] = 1;
                                    isSave = true;
                                }
                            }

                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + "<color=green>(5/5)</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + "<color=red>(" + countMission + "/" + 5 + ")</color>";
                            }
                        }
                        break;
                }
                // Widgets follow the state after promotion, so a slot promoted during this load
                // already shows as done.
                switch (mission[i])
                {
                    case 0:
                        btnGetGiftMission[i].gameObject.SetActive(true);
                        lockMission[i].SetActive(true);
                        unLockMission[i].SetActive(false);
                        break;
                    case 1:
                        btnGetGiftMission[i].gameObject.SetActive(false);
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                    case 2:
                        btnGetGiftMission[i].gameObject.SetActive(true);
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                }
            }
        }
        else
        {
            // isRewardedWeek holds the day's six pool indexes from DayNWeek and is reloaded for
            // each slot.
            int[] isRewardedWeek = new int[6];
            int[] countMission = PlayerPrefsX.GetIntArray("CountMission");
            for (int i = 0; i < mission.Length; i++)
            {
                int contentWeekIndex = 0;
                switch (day)
                {
                    case 0:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day1Week");
                        break;
                    case 1:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day2Week");
                        break;
                    case 2:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day3Week");
                        break;
                    case 3:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day4Week");
                        break;
                    case 4:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day5Week");
                        break;
                    case 5:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day6Week");
                        break;
                    case 6:
                        isRewardedWeek = PlayerPrefsX.GetIntArray("Day7Week");
                        break;
                }
                // For example, with Day2Week = [3,1,0,0,2,1], slot 1 reads
                // weekMissions[1].contentWeekMissions[1].
                contentWeekIndex = isRewardedWeek[i];
                string missionText = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].mission[PlayerPrefs.GetInt("Language")];
                contentGoldMission[i].text = "" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].gold;

                switch (scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].dailyMission)
                {
                    case DailyMission.WinAbsoluteNTime:
                        int WinAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                        if (mission[i] == 0 && WinAbsoluteNTime >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + WinAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + WinAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        break;

                    case DailyMission.UseNShield:
                        int UseNShield = PlayerPrefs.GetInt("UseNShield");
                        if (mission[i] == 0 && UseNShield >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + UseNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + UseNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        break;

                    case DailyMission.UseNHeal:
                        int UseNHeal = PlayerPrefs.GetInt("UseNHeal");
                        if (mission[i] == 0 && UseNHeal >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + UseNHeal + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + UseNHeal + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        break;

                    // Done once the day's drawn bow id from CountMission appears in bowUnlockeds.
                    case DailyMission.UnlockBow:
                        if (mission[i] == 0)
                        {
                            for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                            {
                                if (UIManager.instance.bowUnlockeds[j] == countMission[day])
                                {
                                    mission[i] = 1;
                                    isSave = true;
                                    break;
                                }
                            }
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + " " + UIManager.instance.bowUI[countMission[day]].nameBow + " bow" + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + " " + UIManager.instance.bowUI[countMission[day]].nameBow + " bow" + "<color=red>(0/1)</color>";
                        }
                        break;

                    case DailyMission.WatchAdsNTimes:
                        int WatchAds = PlayerPrefs.GetInt("WatchAds");
                        if (mission[i] == 0 && WatchAds >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + WatchAds + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + WatchAds + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        break;

                    case DailyMission.PassNLevel:
                        int CountPassLevel = PlayerPrefs.GetInt("CountPassLevel");
                        if (mission[i] == 0 && CountPassLevel >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission)
                        {
                            mission[i] = 1;
                            isSave = true;
                        }
                        if (mission[i] > 0)
                        {
                            contentMission[i].text = missionText + "<color=green>(" + CountPassLevel + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = missionText + "<color=red>(" + CountPassLevel + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[contentWeekIndex].countMission + ")</color>";
                        }
                        break;

                    case DailyMission.CompleteAllMission:
                        {
                            int countMission2 = 0;
                            if (mission[i] == 0)
                            {
                                for (int j = 0; j < mission.Length - 1; j++)
                                {
                                    if (mission[j] > 0)
                                    {
                                        countMission2 += 1;
                                    }
                                }
                                if (countMission2 == 5)
                                {
                                    mission[5] = 1;
                                    isSave = true;
                                }
                            }

                            if (mission[i] > 0)
                            {
                                contentMission[i].text = missionText + " " + (day + 1) + "<color=green>(5/5)</color>";
                            }
                            else
                            {
                                contentMission[i].text = missionText + " " + (day + 1) + "<color=red>(" + countMission2 + "/" + 5 + ")</color>";
                            }
                        }
                        break;
                }

                switch (mission[i])
                {
                    case 0:
                        btnGetGiftMission[i].gameObject.SetActive(true);
                        lockMission[i].SetActive(true);
                        unLockMission[i].SetActive(false);
                        break;
                    case 1:
                        btnGetGiftMission[i].gameObject.SetActive(false);
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                    case 2:
                        btnGetGiftMission[i].gameObject.SetActive(true);
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                }
            }
        }
        // A single save after the loop writes all promotions from this load together. A load that
        // promoted nothing writes nothing.
        if (isSave)
        {
            switch (day)
            {
                case 0:
                    PlayerPrefsX.SetIntArray("Day1", mission);
                    break;
                case 1:
                    PlayerPrefsX.SetIntArray("Day2", mission);
                    break;
                case 2:
                    PlayerPrefsX.SetIntArray("Day3", mission);
                    break;
                case 3:
                    PlayerPrefsX.SetIntArray("Day4", mission);
                    break;
                case 4:
                    PlayerPrefsX.SetIntArray("Day5", mission);
                    break;
                case 5:
                    PlayerPrefsX.SetIntArray("Day6", mission);
                    break;
                default:
                    PlayerPrefsX.SetIntArray("Day7", mission);
                    break;
            }
        }
        // Week bar: position 1 gives 0, position 4 gives 0.5 and position 7 gives 1.
        progressDay.fillAmount = (curDay % 7 + temp * 7 - 1f) / 6f;

        // All seven badges are refreshed from the stored arrays, including the one just saved.
        for (int i = 0; i < 7; i++)
        {
            SetNotiImageGiftMission(i);
        }
    }

    public void LoadScoreReward()
    {
        // Adds up the score of every claimed slot (state 2) across the seven days. A slot in state
        // 1 counts only after it is claimed.
        int current = 0;
        int curDay = PlayerPrefs.GetInt("DayMission");

        int[] arr = PlayerPrefsX.GetIntArray("Day1");

        // The DayNWeek indexes are read in every week but used only past day 7, when the score
        // comes from the weekly pick.
        int[] contentWeekIndex = PlayerPrefsX.GetIntArray("Day1Week");
        int temp = 0;

        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                // In the first week, the score comes from the fixed table for that day:
                // dataMissions[0] for Day1 up to dataMissions[6] for Day7.
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[0].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }

        arr = PlayerPrefsX.GetIntArray("Day2");
        
        contentWeekIndex = PlayerPrefsX.GetIntArray("Day2Week");

        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[1].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }

        arr = PlayerPrefsX.GetIntArray("Day3");
        
        contentWeekIndex = PlayerPrefsX.GetIntArray("Day3Week");

        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[2].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }

        arr = PlayerPrefsX.GetIntArray("Day4");

        contentWeekIndex = PlayerPrefsX.GetIntArray("Day4Week");

        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[3].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }
        arr = PlayerPrefsX.GetIntArray("Day5");

        contentWeekIndex = PlayerPrefsX.GetIntArray("Day5Week");

        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[4].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }
        arr = PlayerPrefsX.GetIntArray("Day6");
        contentWeekIndex = PlayerPrefsX.GetIntArray("Day6Week");
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[5].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }
        arr = PlayerPrefsX.GetIntArray("Day7");
        contentWeekIndex = PlayerPrefsX.GetIntArray("Day7Week");
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > 1)
            {
                if (curDay <= 7)
                {
                    current += scriptableObjectMission.dataMissions[6].mission[i].score;
                }
                else
                {
                    temp = contentWeekIndex[i];
                    current += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[temp].score;
                }
            }
        }

        // For example, claimed scores of 100, 250 and 300 give "650/1000" and a fill of 0.65.
        progressRewardTxt.text = current + "/1000";
        curScoreReward = current;
        progressReward.fillAmount = current / 1000f;

        // IsRewarded stays at 1 after the claim until SetNewMission clears it, which keeps the
        // button locked until the next week is drawn.
        if (PlayerPrefs.GetInt("IsRewarded") == 0)
        {
            if (curScoreReward >= 1000)
            {
                rewardBtn.color = Color.white;
                rewardBtn.raycastTarget = true;
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "in-time", true);
                // In this class, CanReward is only ever set, to 1.
                PlayerPrefs.SetInt("CanReward", 1);
            }
            else
            {
                rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
                rewardBtn.raycastTarget = false;
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);
            }
        }
        else
        {
            rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
            skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);
            rewardBtn.raycastTarget = false;
        }
    }

    public IEnumerator SetAnimProgressReward(int curProgress, int prevProgress)
    {
        // Starts after 2 seconds, and the bar and label are first set back to the old total.
        yield return new WaitForSeconds(2f);
        progressReward.fillAmount = prevProgress / 1000f;
        int startProgress = prevProgress;
        progressRewardTxt.text = (startProgress) + "/1000";
        // Ten steps of (new - old) / 10 points each, 0.02 s apart. Integer division can leave a
        // remainder; for example, going from 200 to 355 steps by 15 up to 350.
        int count = 10;
        for (int i = 0; i < count; i++)
        {
            // Each text step is held back so it never passes the new total.
            if (prevProgress + ((curProgress - startProgress) / count) > curProgress)
            {
                prevProgress = curProgress;
            }
            else
            {
                prevProgress += (curProgress - startProgress) / count;
            }
            progressRewardTxt.text = (prevProgress) + "/1000";

            if (progressReward.fillAmount + ((curProgress - prevProgress) / 1000f) / count > curProgress / 1000f)
            {
                progressReward.fillAmount = curProgress / 1000f;
            }
            else
            {
                progressReward.fillAmount += (curProgress / 1000f)/ count;
            }
            yield return new WaitForSeconds(0.02f);
        }
        // Writing the exact total covers the remainder lost to integer division, 355 in the
        // example above.
        progressRewardTxt.text = curProgress + "/1000";

        // Same button rule as LoadScoreReward, using the curScoreReward field that the claim has
        // already raised.
        if (PlayerPrefs.GetInt("IsRewarded") == 0)
        {
            if (curScoreReward >= 1000)
            {
                rewardBtn.color = Color.white;
                rewardBtn.raycastTarget = true;
                PlayerPrefs.SetInt("CanReward", 1);
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "in-time", true);
            }
            else
            {
                rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
                rewardBtn.raycastTarget = false;
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);
            }
        }
        else
        {
            rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
            rewardBtn.raycastTarget = false;
            skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);
        }
    }

    public void PressedRewardButton()
    {
        // Swaps the mission panel for the gift panel and plays its "in-time" animation once (loop
        // false). The grant itself happens in PressedClaimGiftDailyMission.
        GetGiftDailyMissionPanel.SetActive(true);
        skeletonGraphicGetGiftPanel.AnimationState.SetAnimation(0, "in-time", false);
        dailyMissionPanel.SetActive(false);
    }

    public void PressedClaimGiftDailyMission()
    {
        // Each count is saved to PlayerPrefs right after the in-memory change.
        GameController.instance.heal += 15;
        PlayerPrefs.SetInt("Heal", GameController.instance.heal);

        GameController.instance.shield += 15;
        PlayerPrefs.SetInt("Shield", GameController.instance.shield);

        // 5000 is passed to UIManager's coin effect coroutine, which runs on this object.
        StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(5000, true));

        // Equips bow id 34 and saves it as CurBow.
        GameController.instance.currentBow = 34;
        PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);

        // Marks the big reward as taken, so LoadScoreReward and SetAnimProgressReward keep the
        // button locked.
        PlayerPrefs.SetInt("IsRewarded", 1);

        // Three passes, so bowUnlockeds gains three entries of id 34 and bowPiece[34] rises by 3.
        for (int i = 0; i < 3; i++)
        {
            UIManager.instance.bowUnlockeds.Add(34);
            UpgradeManager.instance.bowPiece[34] += 1;
        }
        // The whole list is written back under BowUnlocked.
        PlayerPrefsX.SetIntArray("BowUnlocked", UIManager.instance.bowUnlockeds.ToArray());

        rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
        rewardBtn.raycastTarget = false;

        GetGiftDailyMissionPanel.SetActive(false);
    }

    public void SetNewMission()
    {
        Debug.Log("Set New Mission");
        // Starting a week clears both reward flags and all seven state arrays, so claimed slots
        // and the score bar start again from zero.
        PlayerPrefs.SetInt("IsRewarded", 0);
        PlayerPrefs.SetInt("IsRewarded300Point", 0);
        var arr = new int[6];

        PlayerPrefsX.SetIntArray("Day1", arr);
        PlayerPrefsX.SetIntArray("Day2", arr);
        PlayerPrefsX.SetIntArray("Day3", arr);
        PlayerPrefsX.SetIntArray("Day4", arr);
        PlayerPrefsX.SetIntArray("Day5", arr);
        PlayerPrefsX.SetIntArray("Day6", arr);
        PlayerPrefsX.SetIntArray("Day7", arr);
        // One bow id per day. A day whose slot 1 pick is outside 0 to 4 keeps 0.
        int[] missionBowChose = new int[7];

        int[] missionIndex = new int[6];

        // Five pools of bow ids: 1-5, 6-11, 12-17, 18-23 and 24-29. Slot 1's pick (0 to 4) selects
        // the pool.
        List<int> ACTION_BASE_OFFENSE_TOW_CONTENT = new List<int>();
        for (int i = 1; i < 6; i++)
        {
            ACTION_BASE_OFFENSE_TOW_CONTENT.Add(i);
        }

        List<int> PERSONAL_OFFENSE_TOW_CONTENT = new List<int>();
        for (int i = 6; i < 12; i++)
        {
            PERSONAL_OFFENSE_TOW_CONTENT.Add(i);
        }

        List<int> ACTION_BASE_DEFENSE_TOW_CONTENT = new List<int>();
        for (int i = 12; i < 18; i++)
        {
            ACTION_BASE_DEFENSE_TOW_CONTENT.Add(i);
        }

        List<int> PERSONAL_DEFENSE_TOW_CONTENT = new List<int>();
        for (int i = 18; i < 24; i++)
        {
            PERSONAL_DEFENSE_TOW_CONTENT.Add(i);
        }

        List<int> SHOP_CONTENT = new List<int>();
        for (int i = 24; i < 30; i++)
        {
            SHOP_CONTENT.Add(i);
        }

        for (int i = 0; i < 7; i++) //set mission weekly
        {
            for (int j = 0; j < 6; j++)
            {
                int numMission = 0;
                // Each slot j draws from its own list in weekMissions[j]. Integer Random.Range
                // excludes the count, so every entry can be chosen.
                missionIndex[j] = Random.Range(0, scriptableObjectWeekMission.weekMissions[j].contentWeekMissions.Count);
                // For example, slot 1 drawing pick 2 takes a random id from 12 to 17 for this day.
                if (j == 1)
                {
                    switch (missionIndex[j])
                    {
                        case 0:
                            numMission = Random.Range(0, ACTION_BASE_OFFENSE_TOW_CONTENT.Count);
                            missionBowChose[i] = ACTION_BASE_OFFENSE_TOW_CONTENT[numMission];
                            break;
                        case 1:
                            numMission = Random.Range(0, PERSONAL_OFFENSE_TOW_CONTENT.Count);
                            missionBowChose[i] = PERSONAL_OFFENSE_TOW_CONTENT[numMission];
                            break;
                        case 2:
                            numMission = Random.Range(0, ACTION_BASE_DEFENSE_TOW_CONTENT.Count);
                            missionBowChose[i] = ACTION_BASE_DEFENSE_TOW_CONTENT[numMission];
                            break;
                        case 3:
                            numMission = Random.Range(0, PERSONAL_DEFENSE_TOW_CONTENT.Count);
                            missionBowChose[i] = PERSONAL_DEFENSE_TOW_CONTENT[numMission];
                            break;
                        case 4:
                            numMission = Random.Range(0, SHOP_CONTENT.Count);
                            missionBowChose[i] = SHOP_CONTENT[numMission];
                            break;
                    }
                }
            }

            // Each day's six picks are stored under that day's DayNWeek key before the next day's
            // draw refills missionIndex.
            switch (i)
            {
                case 0:
                    PlayerPrefsX.SetIntArray("Day1Week", missionIndex);
                    break;
                case 1:
                    PlayerPrefsX.SetIntArray("Day2Week", missionIndex);
                    break;
                case 2:
                    PlayerPrefsX.SetIntArray("Day3Week", missionIndex);
                    break;
                case 3:
                    PlayerPrefsX.SetIntArray("Day4Week", missionIndex);
                    break;
                case 4:
                    PlayerPrefsX.SetIntArray("Day5Week", missionIndex);
                    break;
                case 5:
                    PlayerPrefsX.SetIntArray("Day6Week", missionIndex);
                    break;
                case 6:
                    PlayerPrefsX.SetIntArray("Day7Week", missionIndex);
                    break;
            }
        }
        // CountMission is read as countMission[day] by LoadDataMission, UpdateMissionIconOnHome
        // and LoadDataMissionCurDay.
        PlayerPrefsX.SetIntArray("CountMission", missionBowChose);
    }
    #endregion
}
