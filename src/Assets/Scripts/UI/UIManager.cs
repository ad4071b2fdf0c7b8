/*
 * Runs the menu, stores, campaign and two-player screens, and the boss-list reward wheel and
 * ad-bonus tiers, from one MonoBehaviour that other scripts reach through its static instance.
 * Awake registers the instance and reads the gift timer length. Start loads the unlocked bows,
 * unlocked outfits and boss list from PlayerPrefs, scans the store rows and then calls OnHome.
 * Button handlers switch panels and usually grant rewards inside callbacks handed to
 * BridgeController for purchases and ads, writing results to GameController and PlayerPrefs. The
 * shared lists (bowUnlockeds, outfitUnlockeds, bowlockeds, the boss lists) feed the store slots,
 * the main-panel bars and the reward flows, so after anything changes them the scans
 * (OnStartBowStorePanel, UpdateListOutfitUnlockeds) and OnHome are run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using DG.Tweening;
using LormeTix.CrossPromotion;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using LormeTix.Bridge;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Queue of outfits that UpdateListOutfitUnlockeds found newly earned. Only the head is shown
    /// in the reveal panel; the equip and no-thanks handlers remove it and show the next, so
    /// several earned outfits are revealed one after another.
    /// </summary>
    private List<AccessoryUI> newOutfits = new List<AccessoryUI>();
    /// <summary>
    /// Assigned in Awake only while empty, so the first UIManager to wake becomes the shared
    /// instance; any later one keeps running but cannot be reached through this field.
    /// </summary>
    public static UIManager instance;
    [Header("Store")]
    public List<BowUI> bowUI = new List<BowUI>();
    public List<AccessoryUI> outfitUI = new List<AccessoryUI>();
    /// <summary>
    /// Boss bow IDs for the current level range, parallel to outfitBlackLists: entry k belongs to
    /// level startLv + k and is found as (level - startLv) % (endLv - startLv + 1). RandomBlackList
    /// fills both and saves them under BowBoss and OutfitBoss.
    /// </summary>
    public List<int> bowBlackLists = new List<int>();
    /// <summary>
    /// Outfit indexes (0-based, straight into Manager.outfitOfPlayers) of the bosses, one per level
    /// of the range, in the same order as bowBlackLists.
    /// </summary>
    public List<int> outfitBlackLists = new List<int>();
    /// <summary>
    /// Holds 1-based AccessoryUI IDs, so every lookup into Manager.outfitOfPlayers or
    /// UpgradeManager.outfitLevel subtracts one. Saved as the OutfitUnlocked array whenever an
    /// outfit is revealed.
    /// </summary>
    public List<int> outfitUnlockeds = new List<int>();
    /// <summary>
    /// Rebuilt on each outfit-store scan with the slots whose ID is not in outfitUnlockeds; the
    /// reveal removes the outfit it shows.
    /// </summary>
    public List<AccessoryUI> outfitLockeds = new List<AccessoryUI>();
    /// <summary>
    /// 0-based bow IDs. Every unlock appends, so the same ID can appear several times, and Start
    /// adds one upgrade piece per entry, which makes a repeated entry count as an extra piece after
    /// a reload.
    /// </summary>
    public List<int> bowUnlockeds = new List<int>();
    /// <summary>
    /// Cleared and refilled only by OnStartBowStorePanel, from the regular bow rows; OnHome turns
    /// 30 minus its size into the owned regular-bow count, so it must be fresh before OnHome runs.
    /// </summary>
    public List<BowUI> bowlockeds = new List<BowUI>();
    /// <summary>
    /// Copies of the boss lists taken just before RandomBlackList replaces them, so the completion
    /// panel can still draw the bosses the player has just beaten.
    /// </summary>
    private List<int> oldOutfitBlackLists = new List<int>();
    private List<int> oldBowBlackLists = new List<int>();
    public GameObject bgMainPanel, bgInGame;
    public Transform canvas;
    /// <summary>
    /// ChangeBGInGame walks cloudImg1 by index and uses the same index into cloudImg2, so cloudImg2
    /// needs at least as many entries.
    /// </summary>
    public Image[] cloudImg1, cloudImg2;
    /// <summary>
    /// Indexed by ceil((bowLevel + 1) / 5) in PressedUpgraBowBowStore: levels 0 to 4 give index 1,
    /// level 5 gives 2, so the array needs at least three entries.
    /// </summary>
    public Color[] colorLevelUpgrade;
    public Color enoughUpgrade, canUpgrade, notCanUpgrade;

    #region Panels
    [Header("Panel")]
    public GameObject mainPanel;
    public GameObject takePhotoPanel;
    public GameObject settingPanel;
    public GameObject vipAccessPanel;
    public GameObject blackListPanel;
    public GameObject coinStorePanel;
    public GameObject completeBlackListPanel;
    public GameObject outfitPanel;
    public GameObject bowStorePanel;
    public GameObject modeCampainPanel;
    public GameObject endLoseModeCampainPanel;
    public GameObject endWinModeCampainPanel;
    public GameObject mode2PlayerPanel;
    public GameObject endgamePvPPanel;
    public GameObject getNewWeaponPanel;
    public GameObject goldPanel;
    public GameObject EffectGoldGiftPanel;
    public GameObject starterPackPanel;
    public GameObject noelPackPanel;
    public GameObject revivePanel;
    public GameObject upgradeBowPanel;
    public GameObject ratePanel;
    public GameObject watchAdsBonusPanel;
    public GameObject getVideoRewardPanel;
    public GameObject recompensePanel;
    #endregion

    #region Animator Panel
    [Header("AnimatorPanel")]
    public Animator vipAccessAnim;
    public Animator takePhotoAnim;
    public Animator endgamePvPAnim;
    #endregion
    #region MainPanel
    [Header("MainPanel")]
    public Text goldTxtMainPanel;
    public Text levelTxtMainPanel;
    public Text bestScoreTxtMainPanel;
    public Text timeGiftTxt;
    /// <summary>
    /// While false, SetTimeGiftText keeps adding fixed-step time to the saved TimeGift counter and
    /// redraws the countdown.
    /// </summary>
    private bool isGiftCollected = false;
    /// <summary>
    /// Seconds left before the main-panel gift opens, recomputed each fixed step while the main
    /// panel is active.
    /// </summary>
    private int timeGiftCur;
    /// <summary>
    /// Minutes the gift takes to open. Awake replaces the inspector value with PlayerPrefs
    /// TimeOfGift, which Unity returns as 0 when the key is missing, and 0 makes the gift ready at
    /// once.
    /// </summary>
    [SerializeField]
    private int timeGift;
    public Image giftMainPanel;
    public GameObject vipAccessMainPanel;
    public Transform goldMainPanel;
    public ParticleSystem goldEffectMainPanel;
    public Image progressBlackListMainPanel;
    public Image progressOutfitMainPanel;
    public Image progressBowStoreMainPanel;
    public SkeletonGraphic giftAnim;
    /// <summary>
    /// Latch that lets SetGiftBtnMainPanel start a looping Spine animation once per state;
    /// SetTimeGiftText clears it when the gift flips between idle and open, so the new animation
    /// starts a single time.
    /// </summary>
    private bool isRunGiftAnim;
    private StateGift stateGift;
    public GameObject noticeBowStore, noticeOutfitStore;
    #endregion

    #region BlackList
    [Header("BlackList")]
    public GameObject contentBlackList;
    public Transform contentParentBlackList;
    public GameObject rewardBtnBlackList;
    #endregion

    #region Store
    [Header("Coin Store")]
    public GameObject itemTabShadowCoinStore;
    public GameObject coinTabShadowCoinStore;
    public GameObject itemTabCoinStore;
    public GameObject coinTabCoinStore;
    public GameObject scrollItemCoinStore;
    public GameObject scrollCoinCoinStore;
    #endregion

    #region SettingPanel
    [Header("SettingPanel")]
    public Text controlTxtSettingPanel;
    public Text languageTxtSettingPanel;
    public GameObject[] soundSettingPanel;
    public GameObject[] musicSettingPanel;
    public Text fbTxtSettingPanel;
    public Image fbImgSettingPanel;
    public Text insTxtSettingPanel;
    public Image insImgSettingPanel;
    public Transform vipTfSettingPanel;
    public Text vipAccessSettingPanel;
    #endregion

    #region VipAccess Panel
    [Header("VipAccess Panel")]
    public int curBenefitVipAccess;
    public RectTransform contentVipAccess;
    /// <summary>
    /// X position of the card last moved by a scroll-end handler. Start seeds it with the last
    /// child's x; the right handler places a card 581 beyond it and the left handler 2324 (four
    /// times 581) before it.
    /// </summary>
    public float lastAxisContent;
    public GameObject outerGlowArmor;
    public GameObject infoArmor;
    public GameObject outerGlowDailyGift;
    public GameObject infoDailyGift;
    public GameObject outerGlowMoney;
    public GameObject infoMoney;
    public GameObject outerGlowRemoveAds;
    public GameObject infoRemoveAds;
    public SkeletonGraphic animVipPanel;
    [HideInInspector]
    public int lastOpenedDaysVIP;
    #endregion

    #region Outfit & Bow Store
    [Header("OutfitPanel")]
    public Color[] colorLevelHp;
    public Image[] progressDamageOutfitStore;
    public Image[] progressHpOutfitStore;
    public Transform outfitSelectedImgOutfitPanel;
    public Transform bowSelectedImgOutfitPanel;
    public Transform arrowSelectedImgOutfitPanel;
    public Text outfitSelectedTxtOutfitPanel;
    public Transform contentOutfitPanel;
    public SkeletonAnimation stickManAnim;
    [HideInInspector]
    public int outfitSelected;
    public GameObject infoObjOutfitPanel;
    public Color useColorOutfitPanel;
    public AccessoryUI curOutfitSelectedOutfitPanel;
    public GameObject infoCharOutfitPanel;
    public Image progressInfoCharOutfitPanel;
    public Text missionInfoCharOutfitPanel;
    public Text progressTxtInfoOutfitPanel;
    /// <summary>
    /// 1-based ID of the outfit in the latest reveal; PressedEquipGetNewWeaponPanel subtracts one
    /// when it equips it.
    /// </summary>
    private int idCurrentOutfitUnlock;
    public GameObject watchAdsOutfitPanel;
    public Image progressDmgOutfit, progressHpOutfit;
    public Image upgradeBtnOutfitStore;
    public Text goldEnoughUpgradeOutfitStore;

    [Header("BowStorePanel")]
    public Image[] progressDamageBowStore;
    public Image[] progressHealthBowStore;
    public Transform outfitSelectedImgBowStorePanel;
    public Text bowSelectedTxtBowStorePanel;
    public Transform contentBowStorePanel;
    [HideInInspector]
    public int bowSelected;
    public GameObject infoObjBowStorePanel;
    public GameObject infoCharBowStorePanel;
    public Image infoBowBowStorePanel;
    public Text infoDamageBowStorePanel;
    public Text infoRangeBowStorePanel;
    public Text infoNameBowStorePanel;
    public Image infoUpgradeBtnBowStore;
    public Text infoPieceBowBowStore;
    public Transform weaponSelectedBowStore;
    /// <summary>
    /// ID of the bow in the latest bow reveal, equipped by PressedEquipGetNewWeaponPanel when
    /// isEquipBow is true.
    /// </summary>
    private int idCurrentBowUnlock;
    public GameObject watchAdsBowStorePanel;
    public Image progressDmgBowStore, progressHpBowStore;
    public Image[] amountArrowBowStore;
    public Image upgradeBtnBowStore;
    public Text pieceBowBowStore;
    public Transform bowParentSelectedBowStore, arrowParentSelectedBowStore;
    public Animator animBowSelectedBowStore;
    #endregion

    #region ModeCampain
    [Header("ModeCampainPanel")]
    public Text scoreTxtModeCampainPanel;
    public Text levelTxtModeCampainPanel;
    public Text healTxtModeCampainPanel;
    public GameObject healValueTxtModeCampainPanel;
    public Image healImgModeCampainPanel;
    public Text shieldTxtModeCampainPanel;
    public GameObject shieldValueTxtModeCampainPanel;
    public Image shieldImgModeCampainPanel;
    public Image progressBarModeCampainPanel;
    public Image healthBarModeCampainPanel;
    public Transform item;
    /// <summary>
    /// Captured in Start; OnStartModeCampain puts the item back here for control 0, or at its
    /// mirrored x for control 1.
    /// </summary>
    private Vector3 startPosItem;
    public GameObject animBoss;
    public Text nameBoss;
    public GameObject startHintFire1;
    public GameObject endHintFire1;
    public LineRenderer lineHintFire1;
    public GameObject startHintFire2;
    public GameObject endHintFire2;
    public LineRenderer lineHintFire2;
    public Animator animTutorial;
    public GameObject tay0;
    public GameObject tay1;
    public GameObject valueHealModeCampain;
    public GameObject valueShieldModeCampain;
    #endregion
    #region Mode2Player
    [Header("Mode2PlayerPanel")]
    public Text scorePlayer1TxtMode2Player;
    public Text scorePlayer2TxtMode2Player;
    public Text timeMode2PlayerTxt;
    #endregion
    #region EndLoseGameModeCampain
    [Header("EndLoseGameModeCampain")]
    public Text scoreTxtEndLoseGameModeCampain;
    public Text levelTxtEndLoseGameModeCampain;
    public GameObject watchAdsLoseGame;
    public Image bannerEndLoseGame;
    public GameObject iconFalconLosePanel;
    #endregion
    #region EndWinGameModeCampain
    [Header("EndWinGameModeCampain")]
    public Text scoreTxtEndWinGameModeCampain;
    public Text levelTxtEndWinGameModeCampain;
    public Text nameNextBossEndWinGameModeCampain;
    public GameObject fxWin;
    public Image[] skinStickManEndWinGameModeCampain;
    public GameObject watchAdsWinGame;
    #endregion
    #region Endgame ModePvP
    [Header("Endgame ModePvP")]
    public Text noticeEndgameModePvP;
    public Text score1EndPvP;
    public Text score2EndPvP;
    public Text headShot1EndPvP;
    public Text headShot2EndPvP;
    #endregion
    #region CompleteBlackList
    [Header("CompleteBlackList")]
    public GameObject bowCompleteBlackList;
    /// <summary>
    /// bowUI index of the wheel's bow prize, drawn with Random.Range(1, 12); the integer overload
    /// excludes the upper bound, so it is 1 to 11.
    /// </summary>
    private int rdBowCompleteBlackList;
    public Image[] gift;
    public GameObject[] giftRewardedImg;
    /// <summary>
    /// Base coin amounts for the four coin slots of the reward wheel. curGoldBonus is allocated
    /// with four entries and copied from this array by index, so this array must not hold more than
    /// four.
    /// </summary>
    [SerializeField]
    private int[] goldBonus;
    private int[] curGoldBonus;
    [SerializeField]
    private Text[] goldBonusTxt;
    /// <summary>
    /// While true, Update moves the wheel highlight every 0.1 s; EndRandomGiftCompleteBlackList
    /// clears it when the spin ends.
    /// </summary>
    public bool isRandomGift;
    /// <summary>
    /// Running step count of the wheel; the lit slot is curGift % 5, where slots 0 to 3 are coins
    /// and slot 4 is the bow.
    /// </summary>
    private int curGift;
    private float curTime;
    /// <summary>
    /// The Range(minRd, maxRd) draw in RandomGiftCompleteBlackList is replaced right after by a
    /// weighted pick, so the final stop rd ends between 20 and 24.
    /// </summary>
    [SerializeField]
    private int minRd;
    [SerializeField]
    private int maxRd;
    private int rd;
    /// <summary>
    /// Slot already won in this wheel session, or -2 when none. -2 never equals a slot index 0 to
    /// 4, so the first spin skips nothing; later spins step over this slot.
    /// </summary>
    [SerializeField]
    private int giftRewarded;
    /// <summary>
    /// Allows one extra spin per completion: set when the wheel opens or is claimed, cleared when
    /// the spin-again ad pays out, and read to decide whether the spin-again button is shown.
    /// </summary>
    private bool isSpinAgain;
    public GameObject freeRefreshCompleteBlackList;
    public GameObject watchAdsRefreshCompleteBlackList;
    public GameObject claimCompleteBlackList;
    public GameObject refreshCompleteBlackList;
    public GameObject tradeCompleteBlackList;
    public GameObject coinFromTrade, coinToTrade;
    public Transform bowFromTrade, bowToTrade, bowToTradeParent;
    public GameObject spinAgain;
    public GameObject spinCompleteBlackList;
    public GameObject backCompleteBlackList;
    public Transform contentCompleteBlackList;
    public Animator animCompleteBlackList;
    #endregion

    #region GetNewWeapon
    public Transform newBowGetNewWeaponPanel;
    public GameObject newBowPanel;
    public GameObject effectNewBow;
    public Text nameNewWeapon;
    public bool isEquipBow;
    public GameObject iconStarterPack;
    public GameObject iconNoelPack;
    #endregion

    [Header("EffectGoldGift")]
    public Text goldAddEffectGoldGift;
    public ParticleSystem effectGoldGoldGift;
    public Text nameNewOutfitNotiPanel;

    #region Upgrade Panel
    [Header("Upgrade Panel")]
    public Transform bowParentUpgradePanel, arrowParentUpgradePanel;
    public Text nameUpgradePanel;
    public Text damageAddedTxtUpgradePanel;
    #endregion

    #region WatchAdsBonusPanel
    [Header("WatchAdsBonusPanel")]
    public Transform[] bowParentWatchAdsBonusPanel;
    public GameObject[] glowBtntWatchAdsBonusPanel;
    public GameObject[] btnTabWatchAdsBonusPanel;
    public GameObject[] claimTabWatchAdsBonusPanel, unClaimTabWatchAdsBonusPanel;
    /// <summary>
    /// Five bowUI indexes, one per ad-bonus tier, indexed by countWatchAdsBonus. Saved under
    /// IDBowBonusWatAdsBonusPanel so the same bows are offered in later sessions.
    /// </summary>
    public int[] idBowBonusWatAdsBonusPanel;
    /// <summary>
    /// Tab currently shown in the ad-bonus panel. The arrow handlers hide the left arrow at 0 and
    /// the right arrow at 4, which keeps the value inside the five tabs.
    /// </summary>
    private int curBonusWatAdsBonusPanel;
    public GameObject maskWatchAdsBonusPanel;
    public Text txtWatchAdsBonusPanel, raycastWatchAdsBonusPanel;
    public Transform contentWatchAdsBonusPanel;
    public Transform leftBtnWatchAdsBonusPanel, rightBtnWatchAdsBonusPanel;
    public GameObject watchAdsBonusIcon;
    public GameObject watchAdsBonusIconWinPanel;
    public GameObject watchAdsBonusIconLosePanel;
    /// <summary>
    /// Whether closing a reward or new-weapon panel should reopen the ad-bonus panel. Only
    /// GetVideoRewardWatchAdsBonusPanel(true) with tiers still left sets it true; every other write
    /// clears it.
    /// </summary>
    private bool isOpenWatchAdsPanel;
    #endregion

    #region GetVideoRewardPanel
    [Header("GetVideoRewardPanel")]
    public Transform bowParentGetVideoRewardPanel;
    public Text shieldBonusGetVideoRewardPanel;
    public Text healBonusGetVideoRewardPanel;
    public GameObject coin1GetVideoRewardPanel;
    public GameObject coin2GetVideoRewardPanel;
    public GameObject healGetVideoRewardPanel;
    public GameObject shieldGetVideoRewardPanel;
    #endregion

    #region Skeleton Graphic
    [Header("Skeleton Graphic")]
    public SkeletonGraphicAnimtion animOutfit;
    public SkeletonGraphicAnimtion animGetNewWeapon;
    public SkeletonGraphicAnimtion animEndWinGame;
    #endregion

    /// <summary>
    /// Checked and stopped before a new store selection redraws its bars, when they hold a
    /// coroutine.
    /// </summary>
    private Coroutine coInfoDmg;
    private Coroutine coInfoHp;

    private void Awake() {
        if (instance == null) instance = this;
        // This reads SoundAndAudioManager.instance, so that singleton must already be assigned
        // when this Awake runs; the click and reward sounds later play through this object's
        // AudioSource.
        SoundAndAudioManager.instance.otherSource = GetComponent<AudioSource>();
        timeGift = PlayerPrefs.GetInt("TimeOfGift");

        // One entry per coin slot of the wheel; slot 4 is the bow and has no coin value.
        curGoldBonus = new int[4];
    }

    void Start () {
        // Taken before any game mode moves the item, so it stays the start point for control 0.
        startPosItem = item.position;

        // Applies the background picked by GameController.rdBG to both the menu and in-game images
        // before anything is shown.
        ChangeBGInGame();

        // Reads the last child's x as the right end of the carousel strip, so contentVipAccess
        // must have at least one child when Start runs.
        lastAxisContent = contentVipAccess.GetChild(contentVipAccess.childCount - 1).GetComponent<RectTransform>().anchoredPosition.x;

        // Each saved unlock entry adds one upgrade piece on top of what UpgradeManager already
        // holds; a bow ID saved three times adds three pieces.
        int[] bowUnlock = PlayerPrefsX.GetIntArray("BowUnlocked");
        for (int i = 0; i < bowUnlock.Length; i++) {
            bowUnlockeds.Add(bowUnlock[i]);
            UpgradeManager.instance.bowPiece[bowUnlock[i]] += 1;
        }

        int[] outfitUnlock = PlayerPrefsX.GetIntArray("OutfitUnlocked");
        for (int i = 0; i < outfitUnlock.Length; i++) {
            outfitUnlockeds.Add(outfitUnlock[i]);
        }

        // Cleared first so entries serialized in the inspector do not mix with the saved boss
        // list.
        bowBlackLists.Clear();
        int[] bowBosses = PlayerPrefsX.GetIntArray("BowBoss");
        for (int i = 0; i < bowBosses.Length; i++) {
            bowBlackLists.Add(bowBosses[i]);
        }

        outfitBlackLists.Clear();
        int[] outfitBosses = PlayerPrefsX.GetIntArray("OutfitBoss");
        for (int i = 0; i < outfitBosses.Length; i++) {
            outfitBlackLists.Add(outfitBosses[i]);
        }

        // A new boss range is rolled when none was saved or the player has passed its last level:
        // with startLv 4, endLv 6 and level 7, RandomBlackList starts a new range at level 7.
        if (bowBlackLists.Count == 0 || GameController.instance.endLv < GameController.instance.level) {
            RandomBlackList();
        }

        // A saved purchase flag of 1 hides the entry button for that pack, or both VIP buttons.
        if (PlayerPrefs.GetInt("IsStarterPack") == 1) {
            iconStarterPack.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsNoelPack") == 1) {
            iconNoelPack.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsVipAccess") == 1) {
            vipAccessMainPanel.gameObject.SetActive(false);
            vipAccessSettingPanel.gameObject.SetActive(false);
        }

        // countWatchAdsBonus counts the claimed ad tiers out of five; the bonus icons on the menu,
        // win and lose screens stay visible until all five are claimed.
        if (GameController.instance.countWatchAdsBonus < 5) {
            watchAdsBonusIcon.SetActive(true);
            watchAdsBonusIconLosePanel.SetActive(true);
            watchAdsBonusIconWinPanel.SetActive(true);
        } else {
            watchAdsBonusIcon.SetActive(false);
            watchAdsBonusIconLosePanel.SetActive(false);
            watchAdsBonusIconWinPanel.SetActive(false);
        }

        // Language strings are loaded before the labels below are filled, since most of them
        // concatenate LanguageManager texts.
        LanguageManager.instance.SetLanguageTxt();
        SetGoldTxtMainPanel(GameController.instance.gold);
        SetBestScoreTxtMainPanel();
        SetLevelTxtMainPanel();
        SetScoreTxtModeCampain(GameController.instance.score);
        SetControlSettingPanel();
        SetSoundSettingPanel();
        SetMusicSettingPanel();
        SetLanguageSettingPanel();
        SetFbTxtSettingPanel();
        SetInsTxtSettingPanel();

        // Runs before OnHome because OnHome reads bowlockeds.Count, which this scan fills.
        OnStartBowStorePanel();

        // Marks that no wheel slot has been won yet.
        giftRewarded = -2;

        // May open the outfit reveal, or the rate panel, right at launch.
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    private void FixedUpdate()
    {
        // SetTimeGiftText adds Time.fixedDeltaTime on every call, so it has to be called once per
        // fixed step for the saved elapsed time to match real time.
        SetTimeGiftText();
    }

    // Update is called once per frame
    void Update () {
        // Reward-wheel spin: every 0.1 s the highlight moves one slot forward until curGift
        // reaches rd, stepping over the slot won earlier.
        if (isRandomGift)
        {
            if (curGift < rd)
            {
                curTime += Time.deltaTime;
                if (curTime > .1f)
                {
                    curTime = 0;
                    curGift++;
                    // Stepping over the won slot keeps it out of the running, so a second spin
                    // cannot land on it.
                    if (curGift % 5 == giftRewarded)
                    {
                        curGift++;
                    }
                    // The slot images themselves act as the moving highlight; DOKill stops any
                    // color tween left on the slot from an earlier win before it is forced back to
                    // white.
                    gift[curGift % 5].gameObject.SetActive(true);
                    gift[curGift % 5].GetComponent<Image>().DOKill();
                    gift[curGift % 5].GetComponent<Image>().color = Color.white;
                    if (curGift > 0)
                    {
                        // When the previous step was the skipped slot, the slot two back is the
                        // one still lit: with giftRewarded 2, curGift jumps from 2 to 3 and slot 1
                        // is turned off.
                        if ((curGift - 1) % 5 == giftRewarded)
                        {
                            if (curGift > 1)
                            {
                                gift[(curGift - 2) % 5].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            gift[(curGift - 1) % 5].gameObject.SetActive(false);
                        }
                    }
                    // One spin sound per step.
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
                }
            }
            else
            {
                // EndRandomGiftCompleteBlackList clears isRandomGift before its first yield, so
                // this branch starts the coroutine only once per spin.
                StartCoroutine(EndRandomGiftCompleteBlackList());
            }
        }
    }

    public void PressedIconFalconMainPanel()
    {
        // Opens a fixed store listing outside the app; nothing is granted.
        Application.OpenURL("https://play.google.com/store/apps/details?id=invaders.os.galaxy.space.shooter.attack.classic");
    }

    public void ChangeBGInGame()
    {
        // rdBG selects one matching set: the same index is used into bg, cloud1 and cloud2, so
        // those GameController arrays must line up.
        bgInGame.GetComponent<Image>().sprite = GameController.instance.bg[GameController.instance.rdBG];
        bgMainPanel.GetComponent<Image>().sprite = GameController.instance.bg[GameController.instance.rdBG];

        for (int i = 0; i < cloudImg1.Length; i++)
        {
            cloudImg1[i].sprite = GameController.instance.cloud1[GameController.instance.rdBG];
            cloudImg2[i].sprite = GameController.instance.cloud2[GameController.instance.rdBG];
        }
    }

    public void OnHome()
    {
        // The menu icon is shown only when cross promotion is enabled and its menu icon flag is 1;
        // otherwise the icon's parent is hidden.
        if(CrossPromotionController.instance.EnableCrossPromotion && CrossPromotionController.instance.EnableIconOnMenu == 1) {
            CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconMainPanel);
        } else {
            CrossPromotionManager.instance.sprIconMainPanel.transform.parent.gameObject.SetActive(false);
        }

        // Fraction of the current boss range already cleared, (level - startLv) / (endLv - startLv
        // + 1): for startLv 10, endLv 13 and level 12 the bar is 2 / 4 = 0.5.
        progressBlackListMainPanel.fillAmount = (float)(GameController.instance.level - GameController.instance.startLv) / (GameController.instance.endLv - GameController.instance.startLv + 1);

        int outfitAmount = outfitUnlockeds.Count;
        // 30 regular bows minus those still locked; this relies on bowlockeds being fresh from
        // OnStartBowStorePanel.
        int bowAmount = 30 - bowlockeds.Count;

        // Pack and reward items sit outside the regular rows, so each one owned is added from its
        // flag: VIP adds a bow and an outfit, the starter pack a bow, the Noel pack two bows and
        // an outfit, the daily reward a bow.
        if (GameController.instance.isVipAccess == 1) {
            bowAmount += 1;//bow vip
            outfitAmount += 1;
        }
        if (PlayerPrefs.GetInt("IsStarterPack") == 1) {
            bowAmount += 1;
        }
        if (PlayerPrefs.GetInt("IsNoelPack") == 1) {
            bowAmount += 2;
            outfitAmount += 1;
        }
        if(PlayerPrefs.GetInt("IsRewarded") == 1) {
            bowAmount += 1;
        }
        // 35 is the 30 regular bows plus the five extra bows counted above, and outfits fill
        // against 20: 12 owned regular bows plus VIP fill the bow bar to 13 / 35.
        progressBowStoreMainPanel.fillAmount = (float)bowAmount / 35;
        progressOutfitMainPanel.fillAmount = (float)outfitAmount / 20;

        DailyBonusManager.instance.UpdateMissionIconOnHome();

        // The store notices depend on current gold and bow pieces, which is why OnHome is rerun
        // after purchases, upgrades and rewards.
        noticeOutfitStore.SetActive(SetNoticeOutfitStorePanel());
        noticeBowStore.SetActive(SetNoticeBowStorePanel());
    }

    public void PressedSettingBtnMainPanel()
    {
        mainPanel.SetActive(false);
        settingPanel.SetActive(true);
    }

    public void PressedAchiveBtnMainPanel()
    {
    }

    public void PressedModeCampainBtnMainPanel()
    {
        // The whole switch into the campaign happens inside the callback given to
        // ShowIntersitialAd, so the game starts only when the bridge reports the ad closed.
        UnityEvent onAdClosed = new UnityEvent();
        onAdClosed.AddListener(() =>
        {
            mainPanel.SetActive(false);
            bgMainPanel.SetActive(false);
            item.gameObject.SetActive(true);
            bgInGame.SetActive(true);
            modeCampainPanel.SetActive(true);
            // Manager sets up the match first, then this class resets the campaign HUD and marks
            // the game running.
            Manager.instance.OnStartGameModeCampain();
            OnStartModeCampain();
            GameController.instance.stateGame = StateGame.RunningGame;
            // Background music is re-enabled only when sound is on; isRunBG and curTime are reset
            // together so SoundAndAudioManager begins its background handling anew.
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(false, onAdClosed);
    }

    public void PressedMode2PlayerBtnMainPanel()
    {
        // Same flow as the campaign button, but the two-player panel and setup are used.
        UnityEvent onAdClosed = new UnityEvent();
        onAdClosed.AddListener(() =>
        {
            mainPanel.SetActive(false);
            bgMainPanel.SetActive(false);
            item.gameObject.SetActive(true);
            bgInGame.SetActive(true);
            mode2PlayerPanel.SetActive(true);
            Manager.instance.OnStartGameMode2Player();
            OnStartMode2Player();
            GameController.instance.stateGame = StateGame.RunningGame;
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(false, onAdClosed);
    }

    public void PressedVipAccessBtnMainPanel()
    {
        goldPanel.SetActive(false);
        // Hides the gold bar while the VIP carousel is open; the back button restores it.
        vipAccessPanel.SetActive(true);
        // Restarts the carousel animator from its first frame and lights the current card without
        // scrolling.
        vipAccessAnim.Play(0, 0, 0);
        SetOuterGlowVipAccessPanel(false, false);
    }

    public void PressedNoelPackBtnMainPanel()
    {
        goldPanel.SetActive(false);
        noelPackPanel.SetActive(true);
    }

    public void PressedBlackListBtnMainPanel()
    {
        OnStartBlackListPanel(false);
    }

    public void PressedOutFitBtnMainPanel()
    {
        mainPanel.SetActive(false);
        outfitPanel.SetActive(true);
        // The watch-ad coin button returns on every visit; its reward handler hides it again, so
        // the reward can be earned once per visit.
        watchAdsOutfitPanel.SetActive(true);
        OnStartOutfitPanel();
        // Indexes 0 and below use the default skin "0"; only positive indexes read an outfit's own
        // animation id.
        if (GameController.instance.currentOutfit <= 0)
        {
            animOutfit.SetSkinAndWeapon("0", Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        }
        else
        {
            animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        }
        animOutfit.OnCompleteTweenEndAnim();

        // Damage grows by 30% of base per bow level: base 10 at level 2 gives 10 + 2 × 0.3 × 10 =
        // 16, which fills 16 / 25 = 0.64 of the bar.
        float damage = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            damage += UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * 0.3f * damage;
        }
        progressDmgOutfit.fillAmount = damage / 25;

        // Health starts at 6 and gains 1 per outfit level, measured against 60; the >= 0 check
        // keeps currentOutfit -1, meaning no outfit, out of the outfitLevel lookup.
        float hp = 6;
        if (GameController.instance.currentOutfit >= 0 && UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
        {
            hp += 1 * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
        }
        progressHpOutfit.fillAmount = hp / 60;

        // Sets the upgrade button and its cost for the equipped outfit before the store's own
        // start-up call.
        SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        JalvenorCoiLamCCGiKoBiet.instance.OnStartShop();
    }

    public void PressedBowStoreBtnMainPanel()
    {
        mainPanel.SetActive(false);
        bowStorePanel.SetActive(true);
        OnStartBowStorePanel();
        SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, false);

        // Same formulas as the outfit screen: health 6 plus outfit level over 60, damage base × (1
        // + 0.3 × bow level) over 25.
        float hp = 6, dmg = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        if (GameController.instance.currentOutfit >= 0 && UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
        {
            hp += 1 * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
        }
        progressHpBowStore.fillAmount = hp / 60;
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            dmg += UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * 0.3f * dmg;
        }
        progressDmgBowStore.fillAmount = dmg / 25;

        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        // The bow and arrow previews are kept as a pair, and are replaced only when a preview
        // already exists; Recycle and Spawn return objects to and take them from a pool instead of
        // destroying them.
        if (bowParentSelectedBowStore.childCount > 0)
        {
            bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            GameObject newBow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero);
            newBow.transform.localScale = Vector3.one;

            arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            GameObject newArrow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore);
            newArrow.transform.localScale = Vector3.one;
        }

        // Restarts the preview character's move animation so the new bow is shown in motion.
        animBowSelectedBowStore.GetComponent<SkeletonGraphicAnimtion>().OnStartMove();

        JalvenorCoiLamCCGiKoBiet.instance.OnStartShop();
    }

    public void PressedCoinStoreMainPanel()
    {
        mainPanel.SetActive(false);
        coinStorePanel.SetActive(true);
    }

    public void SetGoldTxtMainPanel(int gold)
    {
        goldTxtMainPanel.text = "" + gold;
    }

    public void SetLevelTxtMainPanel()
    {
        // Rebuilt whenever the level or language changes, since the prefix comes from
        // LanguageManager.
        levelTxtMainPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void SetBestScoreTxtMainPanel()
    {
        bestScoreTxtMainPanel.text = LanguageManager.instance.best + ": " + GameController.instance.bestScore;
    }

    public void SetTimeGiftText()
    {
        if (!isGiftCollected)
        {
            // Elapsed time lives in PlayerPrefs and grows every fixed step, so the countdown
            // resumes where it stopped after a restart but does not advance while the app is
            // closed.
            PlayerPrefs.SetFloat("TimeGift", PlayerPrefs.GetFloat("TimeGift") + Time.fixedDeltaTime);
            if (mainPanel.activeSelf)
            {
                // Remaining seconds = timeGift × 60 minus the elapsed seconds rounded up: timeGift
                // 5 with 12.3 s elapsed leaves 300 - 13 = 287.
                timeGiftCur = timeGift * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift"));
                if (timeGiftCur <= 0)
                {
                    // The latch is cleared only on a change of state, so the open animation is
                    // started once rather than on every step.
                    if(stateGift == StateGift.Idle) {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(true);
                    timeGiftTxt.text = "00 00";
                }
                else
                {
                    if (stateGift == StateGift.Open) {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(false);
                    // 287 seconds splits into m 4 and s 47 and prints as "04 47"; the branches pad
                    // each part to two digits, while minutes of 100 or more print unpadded.
                    int m = timeGiftCur / 60, s = timeGiftCur % 60;
                    if (m < 10)
                    {
                        if (s < 10)
                        {
                            timeGiftTxt.text = "0" + m + " 0" + s;
                        }
                        else
                        {
                            timeGiftTxt.text = "0" + m + " " + s;
                        }
                    }
                    else
                    {
                        if (s < 10)
                        {
                            timeGiftTxt.text = m + " 0" + s;
                        }
                        else
                        {
                            timeGiftTxt.text = m + " " + s;
                        }
                    }
                }
            }
        }
    }

    public void SetGiftBtnMainPanel(bool isActive)
    {
        if (isActive)
        {
            // The raycast target gates taps, so the gift can be pressed only while it is open.
            giftMainPanel.raycastTarget = true;
            stateGift = StateGift.Open;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "open", true);
                isRunGiftAnim = true;
            }
        }
        else
        {
            giftMainPanel.raycastTarget = false;
            stateGift = StateGift.Idle;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim = true;
            }
        }
    }

    public void PressedWatchAdsBonusMainPanel() {
        OnStartWatchAdsBonusPanel();
    }

    public void SetOuterGlowVipAccessPanel(bool isLeft, bool isDoTween) {
        // The four benefit cards repeat, so the page mod 4 picks the card to light and isLeft says
        // which neighbour was lit before and must be dimmed: arriving at card 1 from the left dims
        // card 0, arriving from the right dims card 2.
        switch(curBenefitVipAccess % 4) {
            case 0:
                outerGlowArmor.SetActive(true);
                animVipPanel.AnimationState.SetAnimation(0, "BOW", false);
                infoArmor.SetActive(true);
                
                outerGlowRemoveAds.SetActive(false);
                infoRemoveAds.SetActive(false);
                // Card 3 is dimmed here in both directions, because moving forward from page 3
                // wraps to card 0; moving back also dims card 1.
                outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                if(isLeft) {
                    outerGlowDailyGift.SetActive(false);
                    infoDailyGift.SetActive(false);
                    outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 1:
                outerGlowDailyGift.SetActive(true);
                infoDailyGift.SetActive(true);
                outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                if(isLeft) {
                    outerGlowMoney.SetActive(false);
                    infoMoney.SetActive(false);
                    outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                } else {
                    outerGlowArmor.SetActive(false);
                    infoArmor.SetActive(false);
                    outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 2:
                outerGlowMoney.SetActive(true);
                infoMoney.SetActive(true);
                outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                if(isLeft) {
                    outerGlowRemoveAds.SetActive(false);
                    infoRemoveAds.SetActive(false);
                    outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                } else {
                    outerGlowDailyGift.SetActive(false);
                    infoDailyGift.SetActive(false);
                    outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 3:
                // Card 3 is reached going forward from card 2 or going back from card 0; only the
                // forward case has a lit card 2 to dim here.
                if (!isLeft) {
                    outerGlowMoney.SetActive(false);
                    infoMoney.SetActive(false);
                    outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                outerGlowRemoveAds.SetActive(true);
                infoRemoveAds.SetActive(true);
                outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                break;
        }
        // The strip slides to x = -581 × page in 0.5 s with linear easing, page 5 going to -2905;
        // the completion handler for the direction then moves one card so the strip never runs
        // out.
        if (isDoTween) {
            if (isLeft) {
                contentVipAccess.DOAnchorPos3D(new Vector3(-581 * curBenefitVipAccess, contentVipAccess.anchoredPosition3D.y, contentVipAccess.anchoredPosition3D.z), .5f).SetEase(Ease.Linear).OnComplete(OnEndScrollLeftVipAccessPanel);
            } else {
                contentVipAccess.DOAnchorPos3D(new Vector3(-581 * curBenefitVipAccess, contentVipAccess.anchoredPosition3D.y, contentVipAccess.anchoredPosition3D.z), .5f).SetEase(Ease.Linear).OnComplete(OnEndScrollRightVipAccessPanel);
            }
        }
    }

    public void OnEndScrollRightVipAccessPanel() {
        // The auto-scroll timer restarts after every manual or automatic move.
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();

        // After a forward scroll, the card that has just left the view on the left is placed 581
        // past lastAxisContent and becomes the new right end: on page 1 that is child 0, and on a
        // page that is a multiple of 4 it is child 3.
        if (curBenefitVipAccess % 4 == 0) {
            contentVipAccess.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent + 581, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            lastAxisContent = contentVipAccess.GetChild(3).GetComponent<RectTransform>().anchoredPosition.x;
        } else {
            contentVipAccess.GetChild(curBenefitVipAccess % 4 - 1).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent + 581, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            lastAxisContent = contentVipAccess.GetChild(curBenefitVipAccess % 4 - 1).GetComponent<RectTransform>().anchoredPosition.x;
        }
    }

    public void OnEndScrollLeftVipAccessPanel() {
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();
        
        // After a backward scroll, child page mod 4 + 1 is placed at lastAxisContent - 2324, four
        // card widths back, and its new x becomes lastAxisContent.
        contentVipAccess.GetChild(curBenefitVipAccess % 4 + 1).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent - 2324, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        lastAxisContent = contentVipAccess.GetChild(curBenefitVipAccess % 4 + 1).GetComponent<RectTransform>().anchoredPosition.x;
    }

    public void PressedBackBtnVipAccesPanel() {
        vipAccessPanel.SetActive(false);
        goldPanel.SetActive(true);
    }

    public void PressedGetVipAccessPanel()
    {
        string sku = "expert_package_499";
        UnityStringEvent onPurchased = new UnityStringEvent();
        // The listener grants only when the reported product equals this sku, so results for other
        // products are ignored.
        onPurchased.AddListener(result =>
        {
            if (result.Equals(sku))
            {
                GameController.instance.isVipAccess = 1;
                PlayerPrefs.SetInt("IsVipAccess", GameController.instance.isVipAccess);
                // Equips outfit index 18 and unlocks bowUI[30] through the normal unlock path,
                // which also opens the new-weapon panel.
                GameController.instance.currentOutfit = 18;
                PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
                vipAccessMainPanel.gameObject.SetActive(false);
                vipAccessSettingPanel.gameObject.SetActive(false);
                vipAccessPanel.SetActive(false);
                GetBowUnlockBowStorePanel(bowUI[30]);
                OnHome();
                goldPanel.SetActive(true);
                // Today's date is saved as text so CheckNoAds can count later days from it.
                PlayerPrefs.SetString("LastOpenDayVIP", System.DateTime.Now.Date.ToString());
            }
        });
        BridgeController.instance.PurchaseProduct(sku, onPurchased);
    }

    public bool CheckNoAds() {
        // Returns true only for VIP players whose DayOpenVIP count is below 3. A call on a later
        // calendar day than the saved date adds one and saves today, so the count rises at most
        // once per day: bought on day D, calls on D+1, D+2 and D+3 raise it to 3, and calls from
        // then on return false.
        if (GameController.instance.isVipAccess == 1 && PlayerPrefs.GetInt("DayOpenVIP") < 3) {
            // The date is stored and parsed with DateTime's default text format, so parsing
            // expects the same culture as when it was written; a missing key falls back to today,
            // which gives 0 days.
            var parsed = System.DateTime.Parse(PlayerPrefs.GetString("LastOpenDayVIP", System.DateTime.Now.Date.ToString()));
            var diff = System.DateTime.Now.Date - parsed;
            lastOpenedDaysVIP = diff.Days;
            if (lastOpenedDaysVIP >= 1) {
                PlayerPrefs.SetInt("DayOpenVIP", PlayerPrefs.GetInt("DayOpenVIP") + 1);
                PlayerPrefs.SetString("LastOpenDayVIP", System.DateTime.Now.Date.ToString());
            }
            return true;
        } else {
            return false;
        }
    }

    public void UpdateDateDataDailyMission() {
        // Same day difference as CheckNoAds, without touching the saved counter or date.
        var parsed = System.DateTime.Parse(PlayerPrefs.GetString("LastOpenDayVIP", System.DateTime.Now.Date.ToString()));
        var diff = System.DateTime.Now.Date - parsed;
        lastOpenedDaysVIP = diff.Days;
    }

    public void OnStartBlackListPanel(bool isComplete) {
        blackListPanel.SetActive(true);
        int startLv = 0, endLv = 0;
        rewardBtnBlackList.SetActive(false);
        // Old rows are destroyed; Destroy takes effect at the end of the frame, after the new rows
        // have been added.
        foreach (Transform item in contentParentBlackList) {
            Destroy(item.gameObject);
        }
        startLv = GameController.instance.startLv;
        endLv = GameController.instance.endLv;

        // One row per level of the range, endLv - startLv + 1 rows, so both boss lists need at
        // least that many entries.
        for (int i = 0; i <= endLv - startLv; i++) {
            GameObject newBlackList = Instantiate(contentBlackList, contentParentBlackList);
            newBlackList.transform.GetChild(0).GetChild(0).GetComponent<AddOutfitStickMan>().SetSkinStickManUI(Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().skin);
            Instantiate(Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().outfitUI, newBlackList.transform.GetChild(0).GetChild(0));
            Instantiate(Manager.instance.bows[bowBlackLists[i]].GetComponent<BowScript>().bowUI, newBlackList.transform.GetChild(0).GetChild(1));
            // A row counts as beaten when its position lies within the levels already cleared:
            // with startLv 4, endLv 6 and level 6, (6 - 4) % 3 = 2, so rows 0 and 1 play the
            // defeat mark and row 2 keeps it hidden.
            if (i + 1 > (GameController.instance.level - startLv) % (endLv - startLv + 1))
            {
                newBlackList.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                // Defeat marks wait until every row has made its staggered entrance: (rows + 1) ×
                // 0.25 s plus 0.25 s per row index.
                StartCoroutine(newBlackList.GetComponent<BlackListUI>().SetBossDefeat((endLv - startLv + 2) * .25f + .25f * i));
            }
            newBlackList.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().nameOutfit;
            // Rows enter 0.25 s apart in list order.
            StartCoroutine(newBlackList.GetComponent<BlackListUI>().OnStartBlackList(.25f * i));
        }
    }

    public void PressedBackBtnBlackListPanel()
    {
        blackListPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void PressedRewardBlackListPanel()
    {
        OnCompleteBlackListPanel(true);
    }

    public void PressedBackBtnCoinStorePanel()
    {
        coinStorePanel.SetActive(false);
        // Coins may have been bought, so outfit missions, the main-panel bars and the open store's
        // buttons are all refreshed.
        UpdateListOutfitUnlockeds();
        OnHome();

        // The coin store can be opened over a store panel as well as over the main panel; the main
        // panel is shown again only when no store panel is still open.
        if (bowStorePanel.activeSelf)
        {
            bowStorePanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
            SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        }
        else if (outfitPanel.activeSelf)
        {
            outfitPanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
            SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        }
        else
        {
            mainPanel.SetActive(true);
        }
    }

    public void PressedItemTabCoinStore()
    {
        // Each tab has a lit and a shadow version; the pressed tab's lit version and scroll list
        // are shown and the other tab falls back to its shadow.
        itemTabCoinStore.SetActive(true);
        itemTabShadowCoinStore.SetActive(false);
        coinTabCoinStore.SetActive(false);
        coinTabShadowCoinStore.SetActive(true);
        scrollItemCoinStore.SetActive(true);
        scrollCoinCoinStore.SetActive(false);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
    }

    public void PressedCoinTabCoinStore()
    {
        coinTabCoinStore.SetActive(true);
        coinTabShadowCoinStore.SetActive(false);
        itemTabCoinStore.SetActive(false);
        itemTabShadowCoinStore.SetActive(true);
        scrollItemCoinStore.SetActive(false);
        scrollCoinCoinStore.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
    }

    public void PressedBuyCoinCoinStore(int index)
    {
        // Each index has its own product id and coin amount; coins are credited through
        // EffectCoinMoneyPanel only when the purchase callback reports that same id, and indexes
        // outside 0 to 4 do nothing.
        switch (index)
        {
            case 0:
                string sku0 = "coin700_099";
                UnityStringEvent onPurchased0 = new UnityStringEvent();
                onPurchased0.AddListener(result =>
                {
                    if (result.Equals(sku0))
                    {
                        // true plays the coin sound during the count-up.
                        StartCoroutine(EffectCoinMoneyPanel(700, true));
                    }
                });
                BridgeController.instance.PurchaseProduct(sku0, onPurchased0);
                break;
            case 1:
                string sku1 = "coin2250_299";
                UnityStringEvent onPurchased1 = new UnityStringEvent();
                onPurchased1.AddListener(result =>
                {
                    if (result.Equals(sku1))
                    {
                        StartCoroutine(EffectCoinMoneyPanel(2250, true));
                    }
                });
                BridgeController.instance.PurchaseProduct(sku1, onPurchased1);
                break;
            case 2:
                string sku2 = "coin4500_499";
                UnityStringEvent onPurchased2 = new UnityStringEvent();
                onPurchased2.AddListener(result =>
                {
                    if (result.Equals(sku2))
                    {
                        StartCoroutine(EffectCoinMoneyPanel(4500, true));
                    }
                });
                BridgeController.instance.PurchaseProduct(sku2, onPurchased2);
                break;
            case 3:
                string sku3 = "coin8000_999";
                UnityStringEvent onPurchased3 = new UnityStringEvent();
                onPurchased3.AddListener(result =>
                {
                    if (result.Equals(sku3))
                    {
                        StartCoroutine(EffectCoinMoneyPanel(8000, true));
                    }
                });
                BridgeController.instance.PurchaseProduct(sku3, onPurchased3);
                break;
            case 4:
                string sku4 = "coin20000_1999";
                UnityStringEvent onPurchased4 = new UnityStringEvent();
                onPurchased4.AddListener(result =>
                {
                    if (result.Equals(sku4))
                    {
                        StartCoroutine(EffectCoinMoneyPanel(20000, true));
                    }
                });
                BridgeController.instance.PurchaseProduct(sku4, onPurchased4);
                break;
            default:
                break;
        }
    }

    public void PressedBuyItemCoinStore(int index)
    {
        // Heal and shield stock is raised by 15 and saved straight away; index 2 grants both.
        switch (index)
        {
            case 0:
                string sku0 = "health_15_199";
                UnityStringEvent onPurchased0 = new UnityStringEvent();
                onPurchased0.AddListener(result =>
                {
                    if (result.Equals(sku0))
                    {
                        GameController.instance.heal += 15;
                        PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    }
                });
                BridgeController.instance.PurchaseProduct(sku0, onPurchased0);
                break;
            case 1:
                string sku1 = "shield_15_199";
                UnityStringEvent onPurchased1 = new UnityStringEvent();
                onPurchased1.AddListener(result =>
                {
                    if (result.Equals(sku1))
                    {
                        GameController.instance.shield += 15;
                        PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    }
                });
                BridgeController.instance.PurchaseProduct(sku1, onPurchased1);
                break;
            case 2:
                string sku2 = "health_shield_15_299";
                UnityStringEvent onPurchased2 = new UnityStringEvent();
                onPurchased2.AddListener(result =>
                {
                    if (result.Equals(sku2))
                    {
                        GameController.instance.heal += 15;
                        PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                        GameController.instance.shield += 15;
                        PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    }
                });
                BridgeController.instance.PurchaseProduct(sku2, onPurchased2);
                break;
            default:
                break;
        }
    }

    public void OnCompleteBlackListPanel(bool isRandom)
    {
        // The old lists are copied before RandomBlackList overwrites both boss lists and the saved
        // range, so the panel can show the bosses just beaten while the next range is already
        // stored.
        oldOutfitBlackLists.Clear();
        oldBowBlackLists.Clear();
        for (int i = 0; i < outfitBlackLists.Count; i++)
        {
            oldOutfitBlackLists.Add(outfitBlackLists[i]);
        }
        for (int i = 0; i < bowBlackLists.Count; i++)
        {
            oldBowBlackLists.Add(bowBlackLists[i]);
        }
        RandomBlackList();

        // Coin slots return to their base amounts, undoing any refresh made during the previous
        // completion.
        for (int i = 0; i < goldBonus.Length; i++)
        {
            curGoldBonus[i] = goldBonus[i];
        }
        StartCoroutine(OnCompleteBlackListPanelCoroutine(isRandom));
    }

    public IEnumerator OnCompleteBlackListPanelCoroutine(bool isRandom)
    {
        yield return new WaitForSeconds(.25f);
        // Nothing is built when isRandom is false; the 0.25 s wait only delays the panel.
        if (isRandom)
        {
            isSpinAgain = true;
            // The bow scan runs first so bowlockeds is current while the wheel is open.
            OnStartBowStorePanel();
            spinAgain.SetActive(false);
            spinCompleteBlackList.SetActive(true);
            tradeCompleteBlackList.SetActive(false);
            // The first refresh ever is free; once IsFreeRefresh is saved as 1, each refresh costs
            // a rewarded ad.
            if (PlayerPrefs.GetInt("IsFreeRefresh") == 0) {
                freeRefreshCompleteBlackList.SetActive(true);
                watchAdsRefreshCompleteBlackList.SetActive(false);
            } else {
                freeRefreshCompleteBlackList.SetActive(false);
                watchAdsRefreshCompleteBlackList.SetActive(true);
            }
            // Claim and refresh start at zero scale, so they are invisible until something scales
            // them up.
            claimCompleteBlackList.transform.localScale = Vector3.zero;
            refreshCompleteBlackList.transform.localScale = Vector3.zero;
            backCompleteBlackList.SetActive(false);
            // Slots 0 to 3 show their coin amounts; slot 4 holds a freshly drawn bow from bowUI 1
            // to 11, replacing any earlier one.
            for (int i = 0; i < 5; i++)
            {
                if (i == 4)
                {
                    if (bowCompleteBlackList.transform.childCount > 0)
                    {
                        Destroy(bowCompleteBlackList.transform.GetChild(0).gameObject);
                    }
                    rdBowCompleteBlackList = UnityEngine.Random.Range(1, 12);
                    Instantiate(bowUI[rdBowCompleteBlackList].character, bowCompleteBlackList.transform);
                }
                else
                {
                    goldBonusTxt[i].text = "" + curGoldBonus[i];
                }
            }
            completeBlackListPanel.SetActive(true);
            // Rows here come from the saved copies. Every row but the last shows its defeat mark
            // at once, and the last plays it after all rows have entered; these rows are cleared
            // only by PressedBackBtnCompleteBlackListPanel.
            for (int i = 0; i < oldOutfitBlackLists.Count; i++)
            {
                GameObject newBlackList = Instantiate(contentBlackList, contentCompleteBlackList);
                newBlackList.transform.GetChild(0).GetChild(0).GetComponent<AddOutfitStickMan>().SetSkinStickManUI(Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().skin);
                Instantiate(Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().outfitUI, newBlackList.transform.GetChild(0).GetChild(0));
                Instantiate(Manager.instance.bows[oldBowBlackLists[i]].GetComponent<BowScript>().bowUI, newBlackList.transform.GetChild(0).GetChild(1));
                if (i < oldOutfitBlackLists.Count - 1)
                {
                    newBlackList.transform.GetChild(0).GetChild(2).GetChild(0).transform.localScale = Vector3.one;
                    newBlackList.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    StartCoroutine(newBlackList.GetComponent<BlackListUI>().SetEndBossDefeat((oldOutfitBlackLists.Count + 1) * .25f));
                }
                newBlackList.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().nameOutfit;
                StartCoroutine(newBlackList.GetComponent<BlackListUI>().OnStartBlackList(.25f * i));
            }
        }
    }

    public void RandomBlackList()
    {
        // The range grows with level: 3 levels up to level 9, 4 up to level 21, then 5.
        int time = 3;
        if (GameController.instance.level <= 9)
        {
            time = 3;
        }
        else if (GameController.instance.level <= 21)
        {
            time = 4;
        }
        else
        {
            time = 5;
        }
        // The range starts at the current level and is saved at once: at level 20 it spans 20 to
        // 23.
        GameController.instance.startLv = GameController.instance.level;
        PlayerPrefs.SetInt("StartLv", GameController.instance.startLv);
        GameController.instance.endLv = GameController.instance.level + time - 1;
        PlayerPrefs.SetInt("EndLv", GameController.instance.endLv);
        bowBlackLists.Clear();
        // No random source is used: each pick is (level - 1 + i) modulo a pool size, so the same
        // level always yields the same bosses.
        List<int> bowBlacklistCaculateAsset = new List<int>();
        outfitBlackLists.Clear();
        List<int> outfitBlacklistCaculateAsset = new List<int>();

        // This local rd shadows the field rd. level / 18 picks the bow pool: 0 below level 18, 1
        // for 18 to 35, 2 for 36 to 53, the last pool above that.
        int rd = GameController.instance.level / 18;
        switch (rd)
        {
            case 0:
                for (int i = 0; i < time; i++)
                {
                    // At level 5 with three bosses and a pool of 6 the indexes are 4, 5 and 0.
                    int bowIDRandom = (GameController.instance.level - 1 + i) % GameController.instance.bow1.Count;
                    bowBlacklistCaculateAsset.Add(GameController.instance.bow1[bowIDRandom]);
                    bowBlackLists.Add(GameController.instance.bow1[bowIDRandom]);
                }
                for (int i = 0; i < time; i++)
                {
                    int outfitIDRandom = (GameController.instance.level - 1 + i) % 18;
                    outfitBlacklistCaculateAsset.Add(outfitIDRandom);
                    outfitBlackLists.Add(outfitIDRandom);
                }
                break;
            case 1:
                for (int i = 0; i < time; i++)
                {
                    // At level 20 with four bosses and a pool of 7 the indexes are 19 % 7 = 5,
                    // then 6, 0 and 1.
                    int bowIDRandom = (GameController.instance.level - 1 + i) % GameController.instance.bow2Discrete.Count;
                    bowBlacklistCaculateAsset.Add(GameController.instance.bow2Discrete[bowIDRandom]);
                    bowBlackLists.Add(GameController.instance.bow2Discrete[bowIDRandom]);
                }
                for (int i = 0; i < time; i++)
                {
                    // Outfits cycle through 18 indexes: level 20 with four bosses gives outfits 1,
                    // 2, 3 and 4.
                    int outfitIDRandom = (GameController.instance.level - 1 + i) % 18;
                    outfitBlacklistCaculateAsset.Add(outfitIDRandom);
                    outfitBlackLists.Add(outfitIDRandom);
                }
                break;
            case 2:
                for (int i = 0; i < time; i++)
                {
                    // Tier 2 treats bow2Together followed by bow3Discrete as one pool; indexes
                    // below bow2Together.Count read from it, the rest read bow3Discrete after
                    // subtracting that count.
                    int rand = (GameController.instance.level - 1 + i) % (GameController.instance.bow2Together.Count + GameController.instance.bow3Discrete.Count);
                    if (rand < GameController.instance.bow2Together.Count)
                    {
                        bowBlacklistCaculateAsset.Add(GameController.instance.bow2Together[rand]);
                        bowBlackLists.Add(GameController.instance.bow2Together[rand]);
                    }
                    else
                    {
                        bowBlacklistCaculateAsset.Add(GameController.instance.bow3Discrete[rand - GameController.instance.bow2Together.Count]);
                        bowBlackLists.Add(GameController.instance.bow3Discrete[rand - GameController.instance.bow2Together.Count]);
                    }
                    
                }
                for (int i = 0; i < time; i++)
                {
                    int outfitIDRandom = (GameController.instance.level - 1 + i) % 18;
                    outfitBlacklistCaculateAsset.Add(outfitIDRandom);
                    outfitBlackLists.Add(outfitIDRandom);
                }
                break;
            default:
                for (int i = 0; i < time; i++)
                {
                    int bowIDRandom = (GameController.instance.level - 1 + i) % GameController.instance.bow3Together.Count;
                    bowBlacklistCaculateAsset.Add(GameController.instance.bow3Together[bowIDRandom]);
                    bowBlackLists.Add(GameController.instance.bow3Together[bowIDRandom]);
                }
                for (int i = 0; i < time; i++)
                {
                    int bowIDRandom = (GameController.instance.level - 1 + i) % 18;
                    outfitBlacklistCaculateAsset.Add(bowIDRandom);
                    outfitBlackLists.Add(bowIDRandom);
                }
                break;
        }
        // The arrays saved here hold the same entries as bowBlackLists and outfitBlackLists.
        PlayerPrefsX.SetIntArray("BowBoss", bowBlacklistCaculateAsset.ToArray());
        PlayerPrefsX.SetIntArray("OutfitBoss", outfitBlacklistCaculateAsset.ToArray());
    }

    public void PressedBackBtnCompleteBlackListPanel()
    {
        foreach (Transform item in contentCompleteBlackList)
        {
            Destroy(item.gameObject);
        }
        // Resetting the animator and giftRewarded lets the next completion start a fresh wheel
        // with nothing skipped.
        animCompleteBlackList.SetBool("IsRun", false);
        animCompleteBlackList.Play(0, 0, 0);
        completeBlackListPanel.SetActive(false);
        giftRewarded = -2;
        // Hides the slot left lit at the end of the last spin, then the won markers.
        gift[curGift % 5].gameObject.SetActive(false);
        for (int i = 0; i < giftRewardedImg.Length; i++)
        {
            giftRewardedImg[i].gameObject.SetActive(false);
        }
        // Outfit missions and the main-panel bars are refreshed after the rewards.
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    public IEnumerator RandomGiftCompleteBlackList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rd = UnityEngine.Random.Range(minRd, maxRd);
        // The weighted roll fixes the stop, and rd % 5 is the winning slot: below 0.04 gives 24
        // (bow, 4%), then 20 (slot 0, 26%), 21 (slot 1, 28%), 22 (slot 2, 24%) and 23 (slot 3,
        // 18%).
        float rdBonus = UnityEngine.Random.Range(0f, 1f);
        if(rdBonus < .04f) {
            rd = 24;
        } else if(rdBonus < .3f) {
            rd = 20;
        } else if(rdBonus < .58f) {
            rd = 21;
        } else if(rdBonus < .82f) {
            rd = 22;
        } else {
            rd = 23;
        }
        // On a second spin a stop on the already-won slot is pulled one step back: with
        // giftRewarded 3, rd 23 becomes 22.
        if (rd % 5 == giftRewarded && giftRewarded != 0)
        {
            rd -= 1;
        }
        // When slot 0 was won the count starts at 1 so the first lit slot is not the won one; a
        // stop at 20 is then stepped over by Update and lands on slot 1.
        if (giftRewarded == 0)
        {
            curGift = 1;
        }
        else
        {
            curGift = 0;
        }
        // The starting slot is lit before Update takes over.
        gift[curGift % 5].gameObject.SetActive(true);
        gift[curGift % 5].GetComponent<Image>().DOKill();
        gift[curGift % 5].GetComponent<Image>().color = Color.white;
        isRandomGift = true;
    }
    public IEnumerator EndRandomGiftCompleteBlackList()
    {
        // Cleared before the first yield so Update does not start this coroutine again.
        isRandomGift = false;
        // The slot it stopped on becomes the won slot, which a spin-again will step over.
        giftRewarded = curGift % 5;
        yield return new WaitForSeconds(.25f);
        // After 0.25 s the won slot plays its color tween, and 1.5 s later the trade offer opens.
        gift[giftRewarded].GetComponent<TweenUI>().OnStartTweenColor();
        yield return new WaitForSeconds(1.5f);
        OnTradeCompleteBlackList();
    }

    public void OnTradeCompleteBlackList()
    {
        // With all five ad tiers claimed the offer is coins for coins; otherwise the prize can be
        // traded for the next ad-tier bow from idBowBonusWatAdsBonusPanel.
        if (GameController.instance.countWatchAdsBonus >= 5)
        {
            coinToTrade.SetActive(true);
            coinFromTrade.SetActive(true);
            bowFromTrade.gameObject.SetActive(false);
            bowToTradeParent.gameObject.SetActive(false);
        }
        else
        {
            bowToTradeParent.gameObject.SetActive(true);
            if (bowToTrade.childCount > 0)
            {
                Destroy(bowToTrade.GetChild(0).gameObject);
            }
            GameObject bowToTradeInstantiate = Instantiate(bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].character, bowToTrade);
            bowToTradeInstantiate.transform.localScale = new Vector3(1, 1, 1);
            bowToTradeInstantiate.transform.localPosition = Vector3.zero;
            coinToTrade.SetActive(false);
            // The from side shows what was won: coins for slots 0 to 3, the wheel's bow for slot
            // 4.
            if (curGift % 5 < 4)
            {
                coinFromTrade.SetActive(true);
                bowFromTrade.gameObject.SetActive(false);
            }
            else
            {
                coinFromTrade.SetActive(false);
                bowFromTrade.gameObject.SetActive(true);
                if (bowFromTrade.childCount > 0)
                {
                    Destroy(bowFromTrade.GetChild(0).gameObject);
                }
                GameObject bowFromTradeInstantiate = Instantiate(bowUI[rdBowCompleteBlackList].character, bowFromTrade);
                bowFromTradeInstantiate.transform.localScale = new Vector3(1, 1, 1);
                bowFromTradeInstantiate.transform.localPosition = Vector3.zero;
            }
        }
        tradeCompleteBlackList.SetActive(true);
    }

    public void PressedNoTrade()
    {
        // Declining grants the won prize as it is.
        tradeCompleteBlackList.SetActive(false);
        EndCompleteBlackList();
    }

    public void PressedYesTrade()
    {
        UnityEvent onRewarded = new UnityEvent();
        // Runs only after the rewarded ad pays out.
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads trade bonus clear blacklist");
            tradeCompleteBlackList.SetActive(false);
            // With all tiers claimed, the trade shows double the coin slot or 500 for the bow
            // slot. Otherwise the next ad-tier reward is granted in place of the won prize, with
            // false so the ad-bonus panel is not reopened afterwards.
            if (GameController.instance.countWatchAdsBonus >= 5)
            {
                if (curGift % 5 < 4)
                {
                    goldAddEffectGoldGift.text = "+" + curGoldBonus[curGift % 5] * 2;
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                    EffectGoldGiftPanel.SetActive(true);
                    effectGoldGoldGift.Play();
                }
                else
                {
                    goldAddEffectGoldGift.text = "+" + 500;
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                    EffectGoldGiftPanel.SetActive(true);
                    effectGoldGoldGift.Play();
                }
            }
            else
            {
                GetVideoRewardWatchAdsBonusPanel(false);
            }
            spinAgain.SetActive(isSpinAgain);
            backCompleteBlackList.SetActive(true);
            giftRewardedImg[giftRewarded].SetActive(true);
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    public void EndCompleteBlackList()
    {
        // Coin slots show their current amount; the bow slot unlocks the wheel's bow while its
        // holder is active, and falls back to 250 coins when not.
        if (curGift % 5 < 4)
        {
            goldAddEffectGoldGift.text = "+" + curGoldBonus[curGift % 5];
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        }
        else if(bowCompleteBlackList.activeSelf)
        {
            GetBowUnlockBowStorePanel(bowUI[rdBowCompleteBlackList]);
        }
        else
        {
            goldAddEffectGoldGift.text = "+" + 250;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        }
        // Spin again is offered only while isSpinAgain is still set.
        spinAgain.SetActive(isSpinAgain);
        backCompleteBlackList.SetActive(true);
        giftRewardedImg[giftRewarded].SetActive(true);
    }

    public void PressedSpinAgainCompleteBlackListPanel()
    {
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads Spin Again clear blacklist");
            // The extra spin is used up before the wheel restarts, so each completion allows one
            // ad-paid spin; the saved WatchAds count also rises.
            isSpinAgain = false;
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            spinAgain.SetActive(false);
            gift[curGift % 5].gameObject.SetActive(false);
            StartCoroutine(RandomGiftCompleteBlackList(.25f));
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    public void PressedRefreshBtnCompleteBlackListPanel() {
        if (PlayerPrefs.GetInt("IsFreeRefresh") == 0) {
            freeRefreshCompleteBlackList.SetActive(false);
            watchAdsRefreshCompleteBlackList.SetActive(true);
            // IsFreeRefresh is saved, so the free refresh is used once and every later completion
            // pays with an ad.
            PlayerPrefs.SetInt("IsFreeRefresh", 1);
            RefreshBonus();
        } else {
            UnityEvent onRewarded = new UnityEvent();
            onRewarded.AddListener(() => {
                Debug.Log("Watch Ads Refresh bonus blacklist");
                RefreshBonus();
            });
            BridgeController.instance.ShowRewardedAd(onRewarded, null);
        }
    }

    public void RefreshBonus() {
        for (int i = 0; i < 5; i++) {
            if (i == 4) {
                if (bowCompleteBlackList.transform.childCount > 0) {
                    Destroy(bowCompleteBlackList.transform.GetChild(0).gameObject);
                }
                rdBowCompleteBlackList = UnityEngine.Random.Range(1, 12);
                Instantiate(bowUI[rdBowCompleteBlackList].character, bowCompleteBlackList.transform);
            } else {
                // Random.Range on ints excludes the upper bound, so a base of 100 rolls 100 to
                // 199.
                curGoldBonus[i] = UnityEngine.Random.Range(goldBonus[i], goldBonus[i] * 2);
                goldBonusTxt[i].text = "" + curGoldBonus[i];
            }
        }
    }

    public void PressedClaimBtnCompleteBlackList() {
        isSpinAgain = true;
        // Claim starts the first spin after 0.25 s and leaves one spin-again available.
        StartCoroutine(RandomGiftCompleteBlackList(.25f));
        spinCompleteBlackList.SetActive(false);
    }

    public void PressedTermOfService()
    {
        // Opens a fixed page outside the app.
        Application.OpenURL("http://studio.example/terms-of-service/");
    }

    public void PressedPrivacyPolicy()
    {
        // Opens a fixed page outside the app.
        Application.OpenURL("http://studio.example/privacy-policy/");
    }

    public bool SetNoticeOutfitStorePanel() {
        for (int i = 0; i < outfitUnlockeds.Count; i++) {
            // A notice shows when gold is above the next upgrade cost of any unlocked outfit, cost
            // × 2^level: an outfit costing 200 at level 2 needs more than 800. Stored IDs are
            // 1-based, hence the minus one.
            if (GameController.instance.gold > Manager.instance.outfitOfPlayers[outfitUnlockeds[i] - 1].outfit.GetComponent<OufitController>().costUpgrade * Mathf.Pow(2, UpgradeManager.instance.outfitLevel[outfitUnlockeds[i] - 1])) {
                Debug.Log("true outfitstore");
                return true;
            }
        }

        Debug.Log("false outfitstore");
        return false;
    }

    public int[] CaculateProgressDamageAndHPOutfitStore(int target)
    {
        // Splits a stat into ten bar segments whose values later index colorLevelHp. quotient =
        // target / 10 + 1 is the amount per segment, the first target / quotient segments get it,
        // the next gets the remainder and the rest stay 0: for 23, seven segments of 3, segment 7
        // gets 23 - 21 = 2, segments 8 and 9 get 0.
        int[] amountProgress = new int[10];
        int quotient = target / 10 + 1;
        int ratio = target / quotient;
        for (int i = 0; i < 10; i++)
        {
            if (i < ratio)
            {
                amountProgress[i] = quotient;
            }
            else
            {
                // For 10 the remainder segment is 10 - 2 × 5 = 0, and for 0 the first segment is
                // 0; the break leaves all later entries at their default 0. colorLevelHp needs an
                // entry for each value up to the largest quotient.
                amountProgress[i] = target - quotient * i;
                break;
            }
        }
        return amountProgress;
    }

    public void OnStartOutfitPanel()
    {
        infoObjOutfitPanel.SetActive(false);
        int outfitOrder = 0;
        outfitLockeds.Clear();
        // Rows with more than two children are regular outfit rows, walked in order so outfitOrder
        // matches ID - 1; the other rows hold one VIP or Noel outfit gated by its purchase flag.
        foreach (Transform item in contentOutfitPanel)
        {
            if(item.childCount > 2) {
                for (int i = 0; i < item.childCount; i++)
                {
                    int count2 = 0;
                    // count2 counts misses, and equals the list size only when the outfit is not
                    // unlocked, which includes an empty list.
                    for (int j = 0; j < outfitUnlockeds.Count; j++)
                    {
                        if (outfitUnlockeds[j] - 1 == outfitOrder)
                        {
                            item.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(true, 0);
                            break;
                        }
                        else
                        {
                            count2++;
                        }
                    }
                    if (count2 == outfitUnlockeds.Count)
                    {
                        // The mission target comes from valueAccessory in groups of six IDs: ID 8
                        // uses entry (8 - 1) / 6 = 1.
                        item.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(false, outfitPanel.GetComponent<SuperScrollUI>().valueAccessory[(item.GetChild(i).GetComponent<AccessoryUI>().ID - 1) / 6]);
                        outfitLockeds.Add(item.GetChild(i).GetComponent<AccessoryUI>());
                    }
                    outfitOrder++;
                }
            } else {
                if(item.GetChild(0).GetComponent<AccessoryUI>().isVipAccess) {
                    if(GameController.instance.isVipAccess == 1) {
                        item.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(false);
                        item.GetChild(0).GetComponent<AccessoryUI>().canUse = true;
                    } else {
                        item.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(true);
                        item.GetChild(0).GetComponent<AccessoryUI>().canUse = false;
                    }
                    item.GetChild(0).GetComponent<AccessoryUI>().SetLevelOutfit();
                } else if(item.GetChild(0).GetComponent<AccessoryUI>().isNoel) {
                    if(PlayerPrefs.GetInt("IsNoelPack") == 1) {
                        item.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(false);
                        item.GetChild(0).GetComponent<AccessoryUI>().canUse = true;
                    } else {
                        item.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(true);
                        item.GetChild(0).GetComponent<AccessoryUI>().canUse = false;
                    }
                    item.GetChild(0).GetComponent<AccessoryUI>().SetLevelOutfit();
                }
            }
        }
        // The scroll content is sized after the slots are updated, then the equipped outfit's bars
        // are drawn.
        outfitPanel.GetComponent<SuperScrollUI>().SetValueContentScroll();

        SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, false);
    }

    public void UpdateListOutfitUnlockeds()
    {
        int outfitOrder = 0;
        newOutfits.Clear();
        outfitLockeds.Clear();
        // Same walk as OnStartOutfitPanel over the regular rows only; the special rows are left
        // alone.
        foreach (Transform item in contentOutfitPanel)
        {
            if(item.childCount > 2) {
                for (int i = 0; i < item.childCount; i++)
                {
                    int count2 = 0;
                    for (int j = 0; j < outfitUnlockeds.Count; j++)
                    {
                        if (outfitUnlockeds[j] - 1 == outfitOrder)
                        {
                            item.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(true, 0);
                            break;
                        }
                        else
                        {
                            count2++;
                        }
                    }
                    if (count2 == outfitUnlockeds.Count)
                    {
                        AccessoryUI tmp;
                        // UpdateMission returns an AccessoryUI for some locked slots; each one
                        // returned is queued for the reveal panel.
                        tmp = item.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(false, outfitPanel.GetComponent<SuperScrollUI>().valueAccessory[(item.GetChild(i).GetComponent<AccessoryUI>().ID - 1) / 6]);
                        outfitLockeds.Add(item.GetChild(i).GetComponent<AccessoryUI>());
                        if (tmp != null) {
                            newOutfits.Add(tmp);
                        }
                    }
                    outfitOrder++;
                }
            }
        }
        // Only the first queued outfit is shown now, the rest follow as the reveal closes. The
        // rate prompt opens only when nothing is queued, on the fifth play, when never rated and
        // while isShowRatePanel is still false.
        if (newOutfits.Count > 0)
        {
            GetOutfitUnlockOutfitPanel(newOutfits[0]);
        }
        else if (GameController.instance.countPlay == 5 && PlayerPrefs.GetInt("IsRate") == 0 && !GameController.instance.isShowRatePanel)
        {
            OpenRatePanel();
            GameController.instance.isShowRatePanel = true;
        }
    }

    public void PressedBackBtnOutFitPanel()
    {
        outfitPanel.SetActive(false);
        mainPanel.SetActive(true);
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    public void PressedUpgradeOutfitStore()
    {
        // The cost is charged as a negative amount before UpgradeOutfit raises the level, so it
        // uses the current level: cost 200 at level 1 takes 400; no coin sound is played for
        // spending.
        StartCoroutine(EffectCoinMoneyPanel(-(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().costUpgrade * (int)Mathf.Pow(2, UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit])), false));
        UpgradeManager.instance.UpgradeOutfit(GameController.instance.currentOutfit);
        // Readouts are refreshed after the upgrade so they show the new level.
        animOutfit.OnUpgradeAnim();
        SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, true);
        outfitUI[GameController.instance.currentOutfit].SetLevelOutfit();
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.upgrade);
    }

    public void SetValueInfoOutfitSelectedOutfitStorePanel(int ID, bool isUpgrade)
    {
        Debug.Log(ID);
        // Health is 6 plus the outfit's hpAdded plus hpUpgraded per level, and ID -1 (no outfit)
        // leaves it at 6; both stats are rounded and drawn as ten colored segments.
        float hp = 6;
        if (ID >= 0)
        {
            hp += Manager.instance.outfitOfPlayers[ID].outfit.GetComponent<OufitController>().hpAdded;
            if (UpgradeManager.instance.outfitLevel[ID] > 0)
            {
                hp += Manager.instance.outfitOfPlayers[ID].outfit.GetComponent<OufitController>().hpUpgraded * UpgradeManager.instance.outfitLevel[ID];
            }
        }
        int[] amountProgress = CaculateProgressDamageAndHPOutfitStore(Mathf.RoundToInt(hp));
        for (int i = 0; i < 10; i++)
        {
            progressHpOutfitStore[i].color = colorLevelHp[amountProgress[i]];
        }

        // Damage always uses the equipped bow: base × (1 + 0.3 × level).
        float damage = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            damage += 0.3f * UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * damage;
        }
        amountProgress = CaculateProgressDamageAndHPOutfitStore(Mathf.RoundToInt(damage));
        for (int i = 0; i < 10; i++)
        {
            progressDamageOutfitStore[i].color = colorLevelHp[amountProgress[i]];
        }
    }

    public void SetValueUpgradeOutfitSelectedOufitStorePanel(int ID)
    {
        // The button is enabled only for an owned outfit below level 6 with enough gold; level 6
        // and the no-outfit case read COMING SOON. The cost comes from Mathf.Pow as a float and is
        // printed as is.
        if (ID >= 0) {
            if (outfitUI[ID].canUse) {
                if (UpgradeManager.instance.outfitLevel[ID] < 6) {
                    if (GameController.instance.gold >= Manager.instance.outfitOfPlayers[ID].outfit.GetComponent<OufitController>().costUpgrade * Mathf.Pow(2, UpgradeManager.instance.outfitLevel[ID])) {
                        upgradeBtnOutfitStore.raycastTarget = true;
                        upgradeBtnOutfitStore.color = enoughUpgrade;
                        goldEnoughUpgradeOutfitStore.text = "" + (Manager.instance.outfitOfPlayers[ID].outfit.GetComponent<OufitController>().costUpgrade * Mathf.Pow(2, UpgradeManager.instance.outfitLevel[ID]));
                    } else {
                        upgradeBtnOutfitStore.color = notCanUpgrade;
                        upgradeBtnOutfitStore.raycastTarget = false;
                        goldEnoughUpgradeOutfitStore.text = "" + (Manager.instance.outfitOfPlayers[ID].outfit.GetComponent<OufitController>().costUpgrade * Mathf.Pow(2, UpgradeManager.instance.outfitLevel[ID]));
                    }
                } else {
                    upgradeBtnOutfitStore.color = notCanUpgrade;
                    upgradeBtnOutfitStore.raycastTarget = false;
                    goldEnoughUpgradeOutfitStore.text = "COMING SOON";
                }
            } else {
                upgradeBtnOutfitStore.color = notCanUpgrade;
                upgradeBtnOutfitStore.raycastTarget = false;
                goldEnoughUpgradeOutfitStore.text = "" + (Manager.instance.outfitOfPlayers[ID].outfit.GetComponent<OufitController>().costUpgrade * Mathf.Pow(2, UpgradeManager.instance.outfitLevel[ID]));
            }
        } else {
            upgradeBtnOutfitStore.color = notCanUpgrade;
            upgradeBtnOutfitStore.raycastTarget = false;
            goldEnoughUpgradeOutfitStore.text = "COMING SOON";
        }
    }

    public void PressedOutfitBtnOutfitPanel(AccessoryUI accessoryUI)
    {
        // The preview switches to the tapped outfit whether or not it is owned; AccessoryUI IDs
        // are 1-based.
        animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[accessoryUI.ID - 1].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        animOutfit.OnCompleteTweenEndAnim();

        // Languages 0 to 2 pick one of the three mission texts; any other value keeps the previous
        // text.
        switch (GameController.instance.language)
        {
            case 0:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission1;
                break;
            case 1:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission2;
                break;
            case 2:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission3;
                break;
        }
        if (coInfoDmg != null)
        {
            StopCoroutine(coInfoDmg);
        }
        if (coInfoHp != null)
        {
            StopCoroutine(coInfoHp);
        }

        SetValueUpgradeOutfitSelectedOufitStorePanel(accessoryUI.ID - 1);
        SetValueInfoOutfitSelectedOutfitStorePanel(accessoryUI.ID - 1, false);
        outfitSelectedTxtOutfitPanel.text = accessoryUI.nameOutfit;
        // The mission progress is shown as current over target and as a bar fraction: 3 of 10
        // reads "3/10" and fills 0.3.
        progressTxtInfoOutfitPanel.text = accessoryUI.valueCurrent + "/" + accessoryUI.valueMission;
        progressInfoCharOutfitPanel.fillAmount = (float)accessoryUI.valueCurrent / accessoryUI.valueMission;
        // Only an owned outfit is equipped and saved; a locked one is only highlighted, with the
        // mission popup placed on its slot when it has a mission.
        if (accessoryUI.canUse)
        {
            infoObjOutfitPanel.SetActive(false);
            if (curOutfitSelectedOutfitPanel != null)
            {
                curOutfitSelectedOutfitPanel.SetColorShopSlot();
            }
            curOutfitSelectedOutfitPanel = accessoryUI;
            curOutfitSelectedOutfitPanel.shopSlotImg.color = useColorOutfitPanel;
            GameController.instance.currentOutfit = accessoryUI.ID - 1;
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
        }
        else
        {
            if (accessoryUI.missionToAchiveOutFit != MissionToAchiveOutFit.None)
            {
                infoObjOutfitPanel.SetActive(true);
                infoObjOutfitPanel.transform.position = accessoryUI.pick.position;
                infoObjOutfitPanel.transform.GetComponent<InfoCharStoreUI>().parent = accessoryUI.pick;
            }
            else
            {
                infoObjOutfitPanel.SetActive(false);
            }
            if (curOutfitSelectedOutfitPanel != null)
            {
                curOutfitSelectedOutfitPanel.SetColorShopSlot();
            }
            curOutfitSelectedOutfitPanel = accessoryUI;
        }
    }

    public IEnumerator SetAnimProgressInfoDamageOutfitPanel(float progress, float start)
    {
        // Seven steps of (progress - start) / 7, 0.02 s apart, with the last step clamped onto
        // progress: from 0 to 0.7 the bar moves by 0.1 each step.
        progressDmgOutfit.fillAmount = start;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressDmgOutfit.fillAmount + (progress - start) / count > progress)
            {
                progressDmgOutfit.fillAmount = progress;
            }
            else
            {
                progressDmgOutfit.fillAmount += (progress - start) / count;
            }
            yield return new WaitForSeconds(.02f);
        }
    }

    public IEnumerator SetAnimProgressInfoHpOutfitPanel(float progress, float start)
    {
        progressHpOutfit.fillAmount = start;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressHpOutfit.fillAmount + (progress - start) / count > progress)
            {
                progressHpOutfit.fillAmount = progress;
            }
            else
            {
                progressHpOutfit.fillAmount += (progress - start) / count;
            }
            yield return new WaitForSeconds(.02f);
        }
    }

    public void PressedInfoBtnOutfitPanel()
    {
        infoCharOutfitPanel.SetActive(true);
    }

    public void GetOutfitUnlockOutfitPanel(AccessoryUI bowUI)
    {
        getNewWeaponPanel.SetActive(true);
        // The parameter is an outfit slot despite its name; its ID is added to the unlocked list
        // and saved, the slot becomes usable and the reveal plays it with the equipped bow.
        nameNewWeapon.text = bowUI.nameOutfit;
        if (GameController.instance.music == 1)
        {
            getNewWeaponPanel.GetComponent<AudioSource>().Play();
        }
        animGetNewWeapon.gameObject.SetActive(true);
        newBowPanel.SetActive(true);
        effectNewBow.SetActive(true);
        outfitUnlockeds.Add(bowUI.ID);
        bowUI.canUse = true;
        bowUI.shopSlotImg.color = bowUI.unLockColor;
        bowUI.nameOutfitTxt.color = bowUI.lockColor;
        animGetNewWeapon.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[bowUI.ID - 1].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        animGetNewWeapon.OnStart(Manager.instance.outfitOfPlayers[bowUI.ID - 1].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim, true);
        PlayerPrefsX.SetIntArray("OutfitUnlocked", outfitUnlockeds.ToArray());
        idCurrentOutfitUnlock = bowUI.ID;

        // Any bow left in the reveal holder from an earlier bow reveal is removed.
        if (newBowGetNewWeaponPanel.childCount > 0)
        {
            Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
        }
        outfitLockeds.Remove(bowUI);

        // false tells the equip and no-thanks handlers that the open reveal is an outfit.
        isEquipBow = false;
    }

    public void PressedWatchVideooutfitPanel()
    {
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads outfit store bonus coin");
            // The button is hidden after the ad, so the 70-coin reward is earned once per store
            // visit.
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            watchAdsOutfitPanel.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 70;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    public void OnStartBowStorePanel()
    {
        // The watch-ad coin button comes back on every scan of the bow store.
        watchAdsBowStorePanel.SetActive(true);
        int bowOrder = 0;
        bowlockeds.Clear();
        // Rows with more than three children are regular bows, counted in order so bowOrder
        // matches the 0-based IDs in bowUnlockeds; two-child rows hold one VIP, starter-pack or
        // daily-reward bow, three-child rows the two Noel bows.
        foreach (Transform item in contentBowStorePanel)
        {
            if (item.childCount > 3) {
                for (int i = 0; i < item.childCount; i++) {
                    int count2 = 0;
                    for (int j = 0; j < bowUnlockeds.Count; j++) {
                        if (bowUnlockeds[j] == bowOrder) {
                            item.GetChild(i).GetComponent<BowUI>().UpdateMission(true);
                            break;
                        } else {
                            count2++;
                        }
                    }
                    // A bow absent from bowUnlockeds, or any bow when the list is empty, is locked
                    // and listed in bowlockeds.
                    if (count2 == bowUnlockeds.Count) {
                        item.GetChild(i).GetComponent<BowUI>().UpdateMission(false);
                        bowlockeds.Add(item.GetChild(i).GetComponent<BowUI>());
                    }
                    bowOrder++;
                }
            }else if(item.childCount == 2) {
                if (item.GetChild(0).GetComponent<BowUI>().isVipAccess) {
                    if (GameController.instance.isVipAccess == 1) {
                        item.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                        item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    } else {
                        item.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                        item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                    item.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                } else if (item.GetChild(0).GetComponent<BowUI>().isStarterPack) {
                    if (PlayerPrefs.GetInt("IsStarterPack") == 1) {
                        item.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                        item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    } else {
                        item.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                        item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                    item.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                } else if (item.GetChild(0).GetComponent<BowUI>().isDailyMission) {
                    if (PlayerPrefs.GetInt("IsRewarded") == 1) {
                        item.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                        item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    } else {
                        item.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                        item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                    item.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                }
            } else if(item.childCount == 3) {
                if(PlayerPrefs.GetInt("IsNoelPack") == 1) {
                    item.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                    item.GetChild(0).GetComponent<BowUI>().canUse = true;
                    item.GetChild(1).GetComponent<BowUI>().mask.SetActive(false);
                    item.GetChild(1).GetComponent<BowUI>().canUse = true;
                } else {
                    item.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                    item.GetChild(0).GetComponent<BowUI>().canUse = false;
                    item.GetChild(1).GetComponent<BowUI>().mask.SetActive(true);
                    item.GetChild(1).GetComponent<BowUI>().canUse = false;
                }
                item.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                item.GetChild(1).GetComponent<BowUI>().SetInfoBow();
            }
        }

        // The scroll content is sized after all slots are updated.
        bowStorePanel.GetComponent<SuperScrollUI>().SetValueContentScroll();
    }

    public bool SetNoticeBowStorePanel() {
        for (int i = 0; i < bowUI.Count; i++) {
            // The first piece is the bow itself, so pieces - 1 are spare and an upgrade needs
            // (level + 1) × 3 of them: 5 pieces at level 1 give 4, below the 6 needed, so no
            // notice. bowPiece and bowLevel must be at least as long as bowUI.
            if (UpgradeManager.instance.bowPiece[i] - 1 >= (UpgradeManager.instance.bowLevel[i] + 1) * 3) {
                Debug.Log("true bowstore");
                return true;
            }
        }
        Debug.Log("false bowstore");
        return false;
    }

    public void PressedBackBtnBowStorePanel()
    {
        bowStorePanel.SetActive(false);
        mainPanel.SetActive(true);
        OnHome();
    }

    public void PressedBowBtnBowStorePanel(BowUI accessoryUI)
    {
        // Bow and arrow previews are handled as a pair: both are recycled whenever the bow holder
        // has a child.
        if (bowParentSelectedBowStore.childCount > 0)
        {
            bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
        }

        GameObject newBow = Manager.instance.bows[accessoryUI.ID].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero);
        newBow.transform.localScale = Vector3.one;

        GameObject newArrow = Manager.instance.bows[accessoryUI.ID].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore);
        newArrow.transform.localScale = Vector3.one;

        animBowSelectedBowStore.GetComponent<SkeletonGraphicAnimtion>().OnStartMove();

        // bowSelected records the tapped bow even when it is locked; GetBowUnlockBowStorePanel
        // refreshes the readout for it.
        bowSelected = accessoryUI.ID;
        bowSelectedTxtBowStorePanel.text = accessoryUI.nameBow;

        if (coInfoDmg != null)
        {
            StopCoroutine(coInfoDmg);
        }
        if (coInfoHp != null)
        {
            StopCoroutine(coInfoHp);
        }

        SetValueUpgradeBowSelectedBowStorePanel(accessoryUI.ID);
        SetValueInfoBowSelecetedBowStorePanel(accessoryUI.ID, false);

        // This screen adds 2 health per outfit level to 6 plus hpAdded, and animates the bar to hp
        // / 60 starting from zero.
        float hp = 6;
        if (GameController.instance.currentOutfit >= 0)
        {
            hp += Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().hpAdded;
            if (UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
            {
                hp += 2 * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
            }
        }
        StartCoroutine(SetAnimProgressInfoHpBowStorePanel(hp / 60, 0));

        infoNameBowStorePanel.text = accessoryUI.nameBow;
        if (weaponSelectedBowStore.childCount > 0)
        {
            Destroy(weaponSelectedBowStore.GetChild(0).gameObject);
        }
        GameObject instantiateWeapon = Instantiate(accessoryUI.character, weaponSelectedBowStore);
        instantiateWeapon.transform.localScale = new Vector3(1, 1, 1);
        instantiateWeapon.transform.localPosition = Vector3.zero;

        // Owned bows are equipped and saved at once; regular ones show the info popup on their
        // slot, pack and reward bows open the character info panel instead. Locked bows only
        // change the preview.
        if (accessoryUI.canUse)
        {
            GameController.instance.currentBow = accessoryUI.ID;
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            if (!accessoryUI.isStarterPack && !accessoryUI.isVipAccess && !accessoryUI.isDailyMission && !accessoryUI.isNoel) {
                infoObjBowStorePanel.SetActive(true);
                infoObjBowStorePanel.transform.position = accessoryUI.pick.position;
                infoObjBowStorePanel.transform.GetComponent<InfoCharStoreUI>().parent = accessoryUI.pick;
            } else {
                infoCharBowStorePanel.SetActive(true);
            }
        }
        else
        {
            infoObjBowStorePanel.SetActive(false);
        }
    }

    public void PressedUpgraBowBowStore()
    {
        // Texts are set before UpgradeBow runs, so they name the next level and its color: level 0
        // shows +1 with colorLevelUpgrade[1], level 5 shows +6 with [2]; the added damage is 30%
        // of the bow's base damage.
        nameUpgradePanel.text = bowUI[GameController.instance.currentBow].nameBow + " +" + (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] + 1);
        damageAddedTxtUpgradePanel.text = "" + (Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage * 0.3f);
        nameUpgradePanel.color = colorLevelUpgrade[Mathf.CeilToInt(((float)UpgradeManager.instance.bowLevel[GameController.instance.currentBow] + 1) / 5)];

        if (bowParentUpgradePanel.childCount > 0)
        {
            bowParentUpgradePanel.GetChild(0).gameObject.Recycle();
            arrowParentUpgradePanel.GetChild(0).gameObject.Recycle();
        }

        GameObject newBow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentUpgradePanel);
        newBow.transform.localScale = Vector3.one;

        GameObject newArrow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentUpgradePanel);
        newArrow.transform.localScale = Vector3.one;

        upgradeBowPanel.SetActive(true);
        // Readouts are refreshed after UpgradeBow so they show the new level.
        UpgradeManager.instance.UpgradeBow(GameController.instance.currentBow);
        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, true);
        bowUI[GameController.instance.currentBow].SetInfoBow();
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.upgrade);
    }

    public void SetValueUpgradeBowSelectedBowStorePanel(int ID)
    {
        // Shows spare pieces over the pieces needed: 4 pieces at level 0 read "3/3" and enable
        // both upgrade buttons. Level 6 or more reads COMING SOON, and a bow with no pieces reads
        // 0 over the amount needed.
        if (UpgradeManager.instance.bowPiece[ID] > 0 && UpgradeManager.instance.bowLevel[ID] < 6)
        {
            pieceBowBowStore.text = "" + (UpgradeManager.instance.bowPiece[ID] - 1) + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
            infoPieceBowBowStore.text = "" + (UpgradeManager.instance.bowPiece[ID] - 1) + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
            if (UpgradeManager.instance.bowPiece[ID] - 1 >= (UpgradeManager.instance.bowLevel[ID] + 1) * 3)
            {
                upgradeBtnBowStore.raycastTarget = true;
                infoUpgradeBtnBowStore.raycastTarget = true;
                upgradeBtnBowStore.color = enoughUpgrade;
                infoUpgradeBtnBowStore.color = enoughUpgrade;
            }
            else
            {
                upgradeBtnBowStore.color = notCanUpgrade;
                infoUpgradeBtnBowStore.color = notCanUpgrade;
                upgradeBtnBowStore.raycastTarget = false;
                infoUpgradeBtnBowStore.raycastTarget = false;
            }
        }
        else
        {
            upgradeBtnBowStore.color = notCanUpgrade;
            upgradeBtnBowStore.raycastTarget = false;
            infoUpgradeBtnBowStore.color = notCanUpgrade;
            infoUpgradeBtnBowStore.raycastTarget = false;

            if (UpgradeManager.instance.bowLevel[ID] >= 6)
            {
                pieceBowBowStore.text = "COMING SOON";
                infoPieceBowBowStore.text = "COMING SOON";
            }
            else
            {
                pieceBowBowStore.text = "0/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
                infoPieceBowBowStore.text = "0/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
            }
        }
    }
    
    public void SetValueInfoBowSelecetedBowStorePanel(int ID, bool isUpgrade)
    {
        float hp = 6;
        // Health uses the equipped outfit, not the bow: 6 + hpAdded + hpUpgraded × level.
        if (GameController.instance.currentOutfit >= 0)
        {
            hp += Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().hpAdded;
            hp += Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().hpUpgraded * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
        }
        int[] amountProgress = CaculateProgressDamageAndHPOutfitStore(Mathf.RoundToInt(hp));
        for (int i = 0; i < 10; i++)
        {
            progressHealthBowStore[i].color = colorLevelHp[amountProgress[i]];
        }
        float damage = Manager.instance.bows[ID].GetComponent<BowScript>().damage;
        if (UpgradeManager.instance.bowLevel[ID] > 0)
        {
            damage += 0.3f * UpgradeManager.instance.bowLevel[ID] * damage;
        }
        amountProgress = CaculateProgressDamageAndHPOutfitStore(Mathf.RoundToInt(damage));
        for (int i = 0; i < 10; i++)
        {
            progressDamageBowStore[i].color = colorLevelHp[amountProgress[i]];
        }
        // Damage is printed unrounded: base 10 at level 1 prints 13.
        infoDamageBowStorePanel.text = "" + damage;
        // The arrow flags are checked in order and the first match sets the count: double modes
        // show 2 arrow icons, triple modes 3, any other bow 1; icons 3 and 4 are hidden in every
        // branch.
        if (GameController.instance.bows[ID].GetComponent<BowScript>().isDoubleArrowDiscrete)
        {
            infoRangeBowStorePanel.text = "" + 2;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        } else if (GameController.instance.bows[ID].GetComponent<BowScript>().isDoubleArrowTogether) {
            infoRangeBowStorePanel.text = "" + 2;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }else if(GameController.instance.bows[ID].GetComponent<BowScript>().isTrippleArrowDiscrete)
        {
            infoRangeBowStorePanel.text = "" + 3;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(true);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        } else if (GameController.instance.bows[ID].GetComponent<BowScript>().isTrippleArrowTogether) {
            infoRangeBowStorePanel.text = "" + 3;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(true);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else
        {
            infoRangeBowStorePanel.text = "" + 1;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(false);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
    }

    public IEnumerator SetAnimProgressInfoDamageBowStorePanel(float progress, float start)
    {
        progressDmgBowStore.fillAmount = start;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressDmgBowStore.fillAmount + (progress - start) / count > progress)
            {
                progressDmgBowStore.fillAmount = progress;
            }
            else
            {
                progressDmgBowStore.fillAmount += (progress - start) / count;
            }
            yield return new WaitForSeconds(.02f);
        }
    }

    public IEnumerator SetAnimProgressInfoHpBowStorePanel(float progress, float start)
    {
        // The bar is reset to zero rather than to start, then moved by (progress - start) / 7 per
        // step with the same clamp.
        progressHpBowStore.fillAmount = 0;
        int count = 7;
        for (int i = 0; i < count; i++)
        {
            if (progressHpBowStore.fillAmount + (progress - start) / count > progress)
            {
                progressHpBowStore.fillAmount = progress;
            }
            else
            {
                progressHpBowStore.fillAmount += (progress - start) / count;
            }
            yield return new WaitForSeconds(.02f);
        }
    }

    public void PressedInfoBtnBowStorePanel()
    {
        infoCharBowStorePanel.SetActive(true);
    }

    public void GetBowUnlockBowStorePanel(BowUI bowUI)
    {
        // Unlocking an owned bow again appends its ID again and adds one more piece, which is how
        // repeated rewards become upgrade pieces.
        bowUI.canUse = true;
        newBowPanel.SetActive(true);
        effectNewBow.SetActive(true);
        bowUnlockeds.Add(bowUI.ID);
        UpgradeManager.instance.bowPiece[bowUI.ID]++;
        // The readout refreshed here is for bowSelected, the bow last tapped in the store, which
        // need not be the new bow.
        SetValueUpgradeBowSelectedBowStorePanel(bowSelected);
        bowUI.pieceBowTxt.text = "" + UpgradeManager.instance.bowPiece[bowUI.ID];
        nameNewWeapon.text = bowUI.nameBow;
        bowUI.shopSlotImg.color = bowUI.unLockColor;
        bowUI.nameBowTxt.color = bowUI.unLockColorTxt;
        // The full list, duplicates included, is saved so Start can rebuild the piece counts.
        PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
        idCurrentBowUnlock = bowUI.ID;
        getNewWeaponPanel.SetActive(true);
        if (GameController.instance.music == 1)
        {
            getNewWeaponPanel.GetComponent<AudioSource>().Play();
        }
        
        if (newBowGetNewWeaponPanel.childCount > 0)
        {
            Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
        }
        GameObject newBow = Instantiate(bowUI.character, Vector3.zero, Quaternion.identity, newBowGetNewWeaponPanel);
        newBow.transform.localScale = Vector3.one;
        newBow.transform.localPosition = Vector3.zero;
        // Removing it from bowlockeds keeps OnHome's bow count right without a rescan; isEquipBow
        // true marks this reveal as a bow.
        bowlockeds.Remove(bowUI);
        isEquipBow = true;
    }

    public void PressedWatchVideoBowStorePanel()
    {
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads BowStore bonus coin");
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            watchAdsBowStorePanel.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 70;
            EffectGoldGiftPanel.SetActive(true);
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            effectGoldGoldGift.Play();
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    #region Setting Panel
    public void PressedBackBtnSettingPanel()
    {
        // Refreshes outfit missions and the main-panel bars on the way back to the menu.
        UpdateListOutfitUnlockeds();
        OnHome();
        settingPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void PressedControlBtnSettingPanel()
    {
        // Toggles between 0 and 1; the two score label references are swapped each time, so each
        // player's score stays on the side that matches the control.
        GameController.instance.control = 1 - GameController.instance.control;
        PlayerPrefs.SetInt("Control", GameController.instance.control);
        ConvertScoreTxtMode2PlayerFollowControl();
        SetControlSettingPanel();
    }

    public void SetControlSettingPanel()
    {
        if (GameController.instance.control == 0)
        {
            controlTxtSettingPanel.text = LanguageManager.instance.left;
        }
        else
        {
            controlTxtSettingPanel.text = LanguageManager.instance.right;
        }
    }

    public void PressedSoundBtnSettingPanel() {
        GameController.instance.sound = 1 - GameController.instance.sound;
        PlayerPrefs.SetInt("Sound", GameController.instance.sound);
        SetSoundSettingPanel();
    }

    public void SetSoundSettingPanel()
    {
        // Two-state icon pair: the entry at the current value is hidden and the other shown, so
        // sound 1 shows entry 0.
        soundSettingPanel[GameController.instance.sound].SetActive(false);
        soundSettingPanel[1 - GameController.instance.sound].SetActive(true);
        SoundAndAudioManager.instance.SetSound(SoundAndAudioManager.instance.GetComponent<AudioSource>());
    }

    public void PressedMusicBtnSettingPanel()
    {
        GameController.instance.music = 1 - GameController.instance.music;
        // The music flag is saved under the Audio key.
        PlayerPrefs.SetInt("Audio", GameController.instance.music);
        SetMusicSettingPanel();
    }

    public void SetMusicSettingPanel()
    {
        musicSettingPanel[GameController.instance.music].SetActive(false);
        musicSettingPanel[1 - GameController.instance.music].SetActive(true);
    }

    public void PressedLanguageBtnSettingPanel(bool isLeft)
    {
        if (isLeft)
        {
            // Adding 2 modulo 3 steps back by one: language 0 goes to 2.
            GameController.instance.language = (GameController.instance.language + 2) % 3;
        }
        else
        {
            GameController.instance.language = (GameController.instance.language + 1) % 3;
        }
        PlayerPrefs.SetInt("Language", GameController.instance.language);
        // Language strings are reloaded first, then every label built from them is refilled below.
        LanguageManager.instance.SetLanguageTxt();
        SetControlSettingPanel();
        SetLanguageSettingPanel();
        SetBestScoreTxtMainPanel();
        SetLevelTxtMainPanel();
        SetFbTxtSettingPanel();
        SetInsTxtSettingPanel();
    }

    public void SetLanguageSettingPanel()
    {
        switch (GameController.instance.language)
        {
            case 0:
                languageTxtSettingPanel.text = "ENG";
                break;
            case 1:
                languageTxtSettingPanel.text = "RUS";
                break;
            case 2:
                languageTxtSettingPanel.text = "GER";
                break;
        }
    }

    public void SetFbTxtSettingPanel()
    {
        // Only switches to the visited look; no branch sets the unvisited text back.
        if (PlayerPrefs.GetInt("isShareFb") == 1)
        {
            fbTxtSettingPanel.text = LanguageManager.instance.visitUs;
            fbImgSettingPanel.gameObject.SetActive(false);
        }
    }

    public void PressedFBBtnSettingPanel()
    {
        UnityEvent onVisited = new UnityEvent();
        onVisited.AddListener(() => {
            // The flag is checked inside the callback, so the 100-coin effect is shown only on the
            // first completed visit.
            if (PlayerPrefs.GetInt("isShareFb") == 0)
            {
                goldAddEffectGoldGift.text = "+" + 100;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();
                PlayerPrefs.SetInt("isShareFb", 1);
                SetFbTxtSettingPanel();
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            }
        });
        BridgeController.instance.ShowFacebook(onVisited);
    }

    public void PressedInsBtnSettingPanel()
    {
        UnityEvent onVisited = new UnityEvent();
        onVisited.AddListener(() => {
            // Same one-time 100-coin reward as the Facebook button, under its own flag.
            if (PlayerPrefs.GetInt("isShareIns") == 0)
            {
                goldAddEffectGoldGift.text = "+" + 100;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();
                PlayerPrefs.SetInt("isShareIns", 1);
                SetInsTxtSettingPanel();
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            }
        });
        BridgeController.instance.ShowInstagram(onVisited);
    }

    public void SetInsTxtSettingPanel()
    {
        if (PlayerPrefs.GetInt("isShareIns") == 1)
        {
            insTxtSettingPanel.text = LanguageManager.instance.visitUs;
            insImgSettingPanel.gameObject.SetActive(false);
        }
    }

    public void PressedRestoreBtnSettingPanel()
    {
        BridgeController.instance.RestorePurchase();
    }

    public void CancelVip()
    {
        // Only the saved VIP flag is reset here, not GameController.instance.isVipAccess; the
        // player falls back to bow 0 and no outfit (-1), and both VIP buttons are shown again.
        PlayerPrefs.SetInt("IsVipAccess", 0);
        GameController.instance.currentBow = 0;
        GameController.instance.currentOutfit = -1;
        PlayerPrefs.SetInt("CurBow", 0);
        PlayerPrefs.SetInt("CurOutfit", -1);
        vipAccessMainPanel.gameObject.SetActive(true);
        vipAccessSettingPanel.gameObject.SetActive(true);
    }

    public void PressedVipAccessBtnSettingPanel()
    {
        vipAccessPanel.SetActive(true);
        vipAccessAnim.Play(0, 0, 0);
        goldPanel.SetActive(false);
    }
    #endregion

    #region Mode Campain
    public void OnStartModeCampain()
    {
        // The gold label stops taking taps during play; the home handlers turn it back on.
        goldPanel.GetComponent<Text>().raycastTarget = false;
        item.gameObject.SetActive(true);
        animBoss.SetActive(false);
        // Control 1 mirrors the item button's x about the origin.
        if (GameController.instance.control == 0)
        {
            item.position = startPosItem;
        }
        else
        {
            item.position = new Vector3(-startPosItem.x, startPosItem.y, startPosItem.z);
        }
        // The campaign score label starts from the saved CurScore.
        scoreTxtModeCampainPanel.text = "" + PlayerPrefs.GetInt("CurScore");
        levelTxtModeCampainPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
        progressBarModeCampainPanel.transform.parent.gameObject.SetActive(true);
        progressBarModeCampainPanel.fillAmount = 0;
        SetHealTxtModeCampain();
        SetShieldTxtModeCampain();
        // When isPlayTutorial is 1 the tutorial animation is hidden and the super hint fire flag
        // is set.
        if (GameController.instance.isPlayTutorial == 1)
        {
            animTutorial.gameObject.SetActive(false);
            GameController.instance.isSpawnSuperHintFire = 1;
        }
    }

    public void SetScoreTxtModeCampain(int score)
    {
        scoreTxtModeCampainPanel.text = "" + score;
    }

    public void SetProgressBarLevel(float expEnough)
    {
        // At zero the bar is set directly, because the animation below can only grow the bar.
        if (GameController.instance.exp == 0)
        {
            progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
        }
        else
        {
            StartCoroutine(SetAnimProgressBarLevel(expEnough));
        }
    }

    public IEnumerator SetAnimProgressBarLevel(float expEnough)
    {
        // Grows by 0.1 every 0.02 s until it reaches exp / expEnough, the last step clamped: 35 of
        // 100 is reached as 0.1, 0.2, 0.3 and 0.35.
        while (progressBarModeCampainPanel.fillAmount < GameController.instance.exp / expEnough)
        {
            if (progressBarModeCampainPanel.fillAmount + .1f > GameController.instance.exp / expEnough)
            {
                progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
            }
            else
            {
                progressBarModeCampainPanel.fillAmount += .1f;
            }
            yield return new WaitForSeconds(.02f);
        }
    }

    public void OnBossStartAppear()
    {
        animBoss.transform.GetChild(0).gameObject.SetActive(true);
        animBoss.GetComponent<Animator>().enabled = true;
        animBoss.SetActive(true);
        if (GameController.instance.music == 1)
        {
            animBoss.GetComponent<AudioSource>().Play();
        }
        // The boss name comes from the outfit list at the current position in the range, found the
        // same way as on the boss-list panel.
        nameBoss.text = Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().nameOutfit;
        // The level bar is hidden while the boss fight runs; resuming after a win shows it again.
        progressBarModeCampainPanel.transform.parent.gameObject.SetActive(false);
    }

    public void OnBossEndAppear()
    {
        animBoss.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void PressedHealBtnModeCampain()
    {
        Manager.instance.player1.GetHealItem(false);
    }

    public void SetHealTxtModeCampain()
    {
        if (GameController.instance.heal == 0)
        {
            healTxtModeCampainPanel.text = "";
        }
        else
        {
            healTxtModeCampainPanel.text = "" + GameController.instance.heal;
        }
        // The button is dimmed and ignores taps only when none are left and gold is under 100;
        // otherwise it is active, and the extra value label is shown only when the count is zero.
        if (GameController.instance.gold < 100 && GameController.instance.heal == 0)
        {
            healImgModeCampainPanel.color = new Color(1, 1, 1, .3f);
            healImgModeCampainPanel.raycastTarget = false;
        }
        else
        {
            if (GameController.instance.heal > 0)
            {
                valueHealModeCampain.SetActive(false);
            }
            else
            {
                valueHealModeCampain.SetActive(true);
            }
            healImgModeCampainPanel.color = Color.white;
            healImgModeCampainPanel.raycastTarget = true;
        }
    }

    public void PressedShieldBtnModeCampain()
    {
        // Uses a shield of strength 5 outside a reward context.
        Manager.instance.player1.GetShieldItem(5, false);
    }

    public void SetShieldTxtModeCampain()
    {
        if (GameController.instance.shield == 0)
        {
            shieldTxtModeCampainPanel.text = "";
        }
        else
        {
            shieldTxtModeCampainPanel.text = "" + GameController.instance.shield;
        }
        // Same rule as the heal button, applied to the shield stock.
        if (GameController.instance.gold < 100 && GameController.instance.shield == 0)
        {
            shieldImgModeCampainPanel.color = new Color(1, 1, 1, .3f);
            shieldImgModeCampainPanel.raycastTarget = false;
        }
        else
        {
            if (GameController.instance.shield > 0)
            {
                valueShieldModeCampain.SetActive(false);
            }
            else
            {
                valueShieldModeCampain.SetActive(true);
            }
            shieldImgModeCampainPanel.color = Color.white;
            shieldImgModeCampainPanel.raycastTarget = true;
        }
    }

    public IEnumerator EffectScoreModeCampainPanel(int coinAdd)
    {
        // The score is committed and saved at once, and the best score with it; the label then
        // counts up from the old value. Under 10 it rises one point per 0.025 s, otherwise in ten
        // steps of coinAdd / 10 with the last taking the rest: 57 rises by 5 nine times, then by
        // 12.
        int score = GameController.instance.score;
        GameController.instance.score += coinAdd;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);
        if (GameController.instance.bestScore < GameController.instance.score)
        {
            GameController.instance.bestScore = GameController.instance.score;
            PlayerPrefs.SetInt("BestScore", GameController.instance.score);
            instance.SetBestScoreTxtMainPanel();
        }
        // Zero or negative amounts run this loop no times, leaving the label unchanged.
        if (coinAdd < 10)
        {
            for (int i = 0; i < coinAdd; i++)
            {
                yield return new WaitForSeconds(.025f);
                score++;
                SetScoreTxtModeCampain(score);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(.025f);
                if (i == 9)
                {
                    score += coinAdd - (coinAdd / 10) * 9;
                }
                else
                {
                    score += coinAdd / 10;
                }
                SetScoreTxtModeCampain(score);
            }
        }
    }

    public void RunEffectScoreModeCampain(int coinAdd)
    {
        StartCoroutine(EffectScoreModeCampainPanel(coinAdd));
    }

    public void OnLoseGameModeCampain()
    {
        // Icon and banner are controlled by separate flags; both are hidden when cross promotion
        // is off.
        if (CrossPromotionController.instance.EnableCrossPromotion) {
            if (CrossPromotionController.instance.EnableIconOnMenu == 1) {
                CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconLoseGame);
            } else {
                CrossPromotionManager.instance.sprIconLoseGame.transform.parent.gameObject.SetActive(false);
            }

            if (CrossPromotionController.instance.EnableBannerOnSetting == 1) {
                CrossPromotionManager.instance.ShowBanner(CrossPromotionManager.instance.sprBannerLoseGame);
            } else {
                CrossPromotionManager.instance.sprBannerLoseGame.transform.parent.gameObject.SetActive(false);
            }
        } else {
            CrossPromotionManager.instance.sprIconLoseGame.transform.parent.gameObject.SetActive(false);
            CrossPromotionManager.instance.sprBannerLoseGame.transform.parent.gameObject.SetActive(false);
        }
        // Background music stops before the lose sound plays.
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameLose);
        watchAdsLoseGame.SetActive(true);
        GameController.instance.stateGame = StateGame.EndGame;
        modeCampainPanel.SetActive(false);
        endLoseModeCampainPanel.SetActive(true);
        SetScoreTxtLoseGameModeCampain();
        SetLevelTxtLoseGameModeCampain();
        // Refreshes the main-panel bars and checks outfit missions, which may queue a reveal over
        // the lose screen.
        OnHome();
        UpdateListOutfitUnlockeds();
    }

    public void SetScoreTxtLoseGameModeCampain()
    {
        scoreTxtEndLoseGameModeCampain.text = "" + GameController.instance.bestScore;
    }

    public void SetLevelTxtLoseGameModeCampain()
    {
        levelTxtEndLoseGameModeCampain.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void PressedShareBtnLoseGameModeCampain()
    {
        UnityEvent onShared = new UnityEvent();
        onShared.AddListener(() => {
            PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
        });
        BridgeController.instance.ShareGame(onShared);
    }

    public void PressedAdsBtnLoseGameModeCampain()
    {
        // Called before the ad request, whatever the ad's outcome.
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnReward();
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads bonus coin end lose game");
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            watchAdsLoseGame.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 70;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    public void PressedRestartLoseGameModeCampain()
    {
        // Restarting waits for the interstitial to close, then sets up the campaign again just
        // like the menu button does.
        UnityEvent onAdClosed = new UnityEvent();
        onAdClosed.AddListener(() => {
            Manager.instance.OnStartGameModeCampain();
            OnStartModeCampain();
            GameController.instance.stateGame = StateGame.RunningGame;
            modeCampainPanel.SetActive(true);
            endLoseModeCampainPanel.SetActive(false);
            if (GameController.instance.sound == 1) {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(true, onAdClosed);
    }

    public void PressedHomeLoseGameModeCampain()
    {
        // With a null callback the screen changes at once, without waiting for the ad.
        BridgeController.instance.ShowIntersitialAd(true, null);
        goldPanel.GetComponent<Text>().raycastTarget = true;
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        endLoseModeCampainPanel.SetActive(false);
        modeCampainPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1) {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }

    public void OnWinGameModeCampain(bool isCheckMission)
    {
        if (CrossPromotionController.instance.EnableCrossPromotion && CrossPromotionController.instance.EnableIconOnMenu == 1) {
            CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconWinGame);
        } else {
            CrossPromotionManager.instance.sprIconWinGame.transform.parent.gameObject.SetActive(false);
        }
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        watchAdsWinGame.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        GameController.instance.stateGame = StateGame.EndGame;
        SetScoreTxtWinGameModeCampain();
        SetLevelTxtWinGameModeCampain();
        // The win screen prints level - 1, so the level is expected to be advanced already, and
        // the next boss below is the one for the current level.
        SetLevelTxtMainPanel();
        modeCampainPanel.SetActive(false);
        endWinModeCampainPanel.SetActive(true);
        // Next boss: entry (level - startLv) % (endLv - startLv + 1) of both boss lists, so range
        // 4 to 6 at level 6 uses entry 2.
        nameNextBossEndWinGameModeCampain.text = Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().nameOutfit;
        animEndWinGame.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().idAnim);
        animEndWinGame.OnStart(Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().idAnim, true);
        // Missions and the main-panel bars are refreshed only when the caller asks.
        if (isCheckMission)
        {
            OnHome();
            UpdateListOutfitUnlockeds();
        }
    }

    public void SetScoreTxtWinGameModeCampain()
    {
        scoreTxtEndWinGameModeCampain.text = "" + GameController.instance.score;
    }

    public void SetLevelTxtWinGameModeCampain()
    {
        levelTxtEndWinGameModeCampain.text = LanguageManager.instance.level + " " + (GameController.instance.level - 1);
    }

    public void SetImageNextBossWinGameModeCampain()
    {

    }

    public void PressedShareBtnWinGameModeCampain()
    {
        UnityEvent onShared = new UnityEvent();
        onShared.AddListener(() => {
            PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
        });
        BridgeController.instance.ShareGame(onShared);
    }

    public void PressedAdsBtnWinGameModeCampain()
    {
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnReward();
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads bonus coin end win game ");
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            watchAdsWinGame.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 70;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    public void PressedResumeWinGameModeCampain()
    {
        UnityEvent onAdClosed = new UnityEvent();
        // Resuming skips the menu: the campaign HUD, stocks and bar are restored and Manager
        // starts the next match.
        onAdClosed.AddListener(() => {
            GameController.instance.stateGame = StateGame.RunningGame;
            modeCampainPanel.SetActive(true);
            endWinModeCampainPanel.SetActive(false);
            progressBarModeCampainPanel.transform.parent.gameObject.SetActive(true);
            SetShieldTxtModeCampain();
            SetHealTxtModeCampain();
            Manager.instance.OnStartGameModeCampain();
            animBoss.SetActive(false);
            // The level shown here comes from the saved Level key rather than GameController.
            levelTxtModeCampainPanel.text = LanguageManager.instance.level + " " + PlayerPrefs.GetInt("Level");
            if (GameController.instance.sound == 1) {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(true, onAdClosed);
    }

    public void PressedHomeWinGameModeCampain()
    {
        BridgeController.instance.ShowIntersitialAd(true, null);
        goldPanel.GetComponent<Text>().raycastTarget = true;
        GameController.instance.stateGame = StateGame.StartGame;
        modeCampainPanel.SetActive(false);
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        endWinModeCampainPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1) {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }
    #endregion

    #region Mode 2 Player
    public void OnStartMode2Player()
    {
        item.gameObject.SetActive(false);
        goldPanel.SetActive(false);
        scorePlayer1TxtMode2Player.text = "" + 0;
        scorePlayer2TxtMode2Player.text = "" + 0;
        // Resets the two-player timer and score labels for a new match.
        GameController.instance.timePlayCurMode2Player = 0;
        GameController.instance.isPlayMode2Player = true;
    }

    public void ConvertScoreTxtMode2PlayerFollowControl()
    {
        // Swaps the two label references, not their texts, so SetScoreTxtPlayer writes to the
        // other label afterwards.
        Text tmp = scorePlayer1TxtMode2Player;
        scorePlayer1TxtMode2Player = scorePlayer2TxtMode2Player;
        scorePlayer2TxtMode2Player = tmp;
    }

    public void SetTimeTxtMode2Player(int time)
    {
        // 125 seconds splits into m 2 and s 5 and prints as "02 05".
        int m = time / 60, s = time % 60;
        if (m < 10)
        {
            if (s < 10)
            {
                timeMode2PlayerTxt.text = "0" + m + " 0" + s;
            }
            else
            {
                timeMode2PlayerTxt.text = "0" + m + " " + s;
            }
        }
        else
        {
            if (s < 10)
            {
                timeMode2PlayerTxt.text = m + " 0" + s;
            }
            else
            {
                timeMode2PlayerTxt.text = m + " " + s;
            }
        }
    }

    public void PressedBackBtnMode2Player()
    {
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        mode2PlayerPanel.SetActive(false);
        // Manager tears the match down after the menu is shown again.
        Manager.instance.OnEndGamePvP();
    }

    public void SetScoreTxtPlayer(bool isPlayer1)
    {
        if (isPlayer1)
        {
            scorePlayer1TxtMode2Player.text = "" + GameController.instance.score1;
        }
        else
        {
            scorePlayer2TxtMode2Player.text = "" + GameController.instance.score2;
        }
    }

    public void OnEndGamePvP()
    {
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        Manager.instance.OnEndGamePvP();
        // The higher score wins; equal scores show the draw text and sound.
        if (GameController.instance.score1 > GameController.instance.score2)
        {
            noticeEndgameModePvP.text = LanguageManager.instance.player + " 1 " + LanguageManager.instance.win;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        }
        else if (GameController.instance.score1 < GameController.instance.score2)
        {
            noticeEndgameModePvP.text = LanguageManager.instance.player + " 2 " + LanguageManager.instance.win;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        }
        else
        {
            noticeEndgameModePvP.text = LanguageManager.instance.draw;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameDraw);
        }
        score1EndPvP.text = "" + GameController.instance.score1;
        headShot1EndPvP.text = "" + GameController.instance.headShot1;
        score2EndPvP.text = "" + GameController.instance.score2;
        headShot2EndPvP.text = "" + GameController.instance.headShot2;
        endgamePvPPanel.SetActive(true);
        // Outfit missions are checked after a match, so a reveal can appear over the result.
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    public void PressedShareBtnEndGamePvP()
    {
        UnityEvent onShared = new UnityEvent();
        onShared.AddListener(() => {
            PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
        });
        BridgeController.instance.ShareGame(onShared);
    }

    public void PressedReplayBtnEndGamePvP()
    {
        UnityEvent onAdClosed = new UnityEvent();
        // Replay waits for the interstitial to close, then restarts the two-player match.
        onAdClosed.AddListener(() => {
            endgamePvPPanel.SetActive(false);
            GameController.instance.stateGame = StateGame.RunningGame;
            Manager.instance.OnStartGameMode2Player();
            OnStartMode2Player();
            if (GameController.instance.sound == 1) {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(true, onAdClosed);
    }

    public void PressedHomeBtnEndGamePvP()
    {
        BridgeController.instance.ShowIntersitialAd(true, null);
        endgamePvPPanel.SetActive(false);
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        mode2PlayerPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1) {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }
    #endregion

    public void PressedEquipGetNewWeaponPanel()
    {
        effectNewBow.SetActive(false);
        getNewWeaponPanel.SetActive(false);
        newBowPanel.SetActive(false);
        // isEquipBow tells which reveal was open: true equips idCurrentBowUnlock, false equips
        // outfit idCurrentOutfitUnlock - 1.
        if (isEquipBow)
        {
            GameController.instance.currentBow = idCurrentBowUnlock;
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            if (newBowGetNewWeaponPanel.childCount > 0) {
                Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
            }

            if (bowStorePanel.activeSelf)
            {
                if (bowParentSelectedBowStore.childCount > 0)
                {
                    bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
                    GameObject newBow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero);
                    newBow.transform.localScale = Vector3.one;

                    arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
                    GameObject newArrow = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore);
                    newArrow.transform.localScale = Vector3.one;
                }

                animBowSelectedBowStore.GetComponent<SkeletonGraphicAnimtion>().OnStartMove();

                SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
                SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, false);
            }

            // The ad-bonus panel is reopened only after a bow reveal, while tiers remain.
            if(isOpenWatchAdsPanel) {
                OnStartWatchAdsBonusPanel();
            }
        }
        else
        {
            GameController.instance.currentOutfit = idCurrentOutfitUnlock - 1;
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
            if (outfitPanel.activeSelf)
            {
                // Indexes 0 and below use the default skin "0", as on the outfit store.
                if (GameController.instance.currentOutfit <= 0)
                {
                    animOutfit.SetSkinAndWeapon("0", Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
                }
                else
                {
                    animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
                }
                animOutfit.OnCompleteTweenEndAnim();

                SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
                SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, false);
            }
            animGetNewWeapon.gameObject.SetActive(false);
        }
        // The outfit just shown is at the head of the queue; removing it and revealing the next
        // chains the reveals.
        if(newOutfits.Count > 0) {
            newOutfits.RemoveAt(0);
            if(newOutfits.Count > 0) {
                GetOutfitUnlockOutfitPanel(newOutfits[0]);
            }
        }
    }

    public void PressedNoThankGetNewWeaponPanel()
    {
        effectNewBow.SetActive(false);
        getNewWeaponPanel.SetActive(false);
        newBowPanel.SetActive(false);
        // Closing without equipping still clears the reveal and advances the outfit queue.
        if (!isEquipBow)
        {
            animGetNewWeapon.gameObject.SetActive(false);
        }
        else
        {
            if (newBowGetNewWeaponPanel.childCount > 0)
            {
                Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
            }
            if(isOpenWatchAdsPanel) {
                OnStartWatchAdsBonusPanel();
            }
        }
        if(newOutfits.Count > 0) {
            newOutfits.RemoveAt(0);
            if(newOutfits.Count > 0) {
                GetOutfitUnlockOutfitPanel(newOutfits[0]);
            }
        }
    }

    public IEnumerator EffectCoinMoneyPanel(int coinAdd, bool isSound)
    {
        // Gold is changed and saved at once; only the label animates from the old value.
        int gold = GameController.instance.gold;
        GameController.instance.gold += coinAdd;
        // maxGold grows only with earnings; spending leaves it alone.
        if(coinAdd > 0) {
            GameController.instance.maxGold += coinAdd;
            PlayerPrefs.SetInt("MaxGold", GameController.instance.maxGold);
        }
        // The open store's unlock buttons are refreshed, since the new gold may change what can be
        // bought.
        if (bowStorePanel.activeSelf)
        {
            bowStorePanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
        }
        else if (outfitPanel.activeSelf)
        {
            outfitPanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
        }
        // Gold is saved through ObscuredPrefs rather than PlayerPrefs.
        ObscuredPrefs.SetInt("Gold", GameController.instance.gold);
        // Under 10 in size the label climbs one coin per step, so small negative amounts leave it
        // unchanged; larger amounts, negative included, use ten steps of coinAdd / 10 with the
        // last taking the rest: -400 moves -40 nine times, then -40.
        if (Mathf.Abs(coinAdd) < 10)
        {
            for (int i = 0; i < coinAdd; i++)
            {
                yield return new WaitForSeconds(.025f);
                if (isSound)
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                gold++;
                SetGoldTxtMainPanel(gold);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(.025f);
                if (isSound)
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold); 
                if (i == 9)
                {
                    gold += coinAdd - (coinAdd / 10) * 9;
                }
                else
                {
                    gold += coinAdd / 10;
                }
                SetGoldTxtMainPanel(gold);
            }
        }
    }

    public void RunEffectGold(int goldAdded, bool isSound)
    {
        StartCoroutine(EffectCoinMoneyPanel(goldAdded, isSound));
    }

    public void OnStartStarterPackPanel()
    {
        starterPackPanel.SetActive(true);
    }

    public void PressedBackBtnStarterPanel()
    {
        starterPackPanel.SetActive(false);
    }

    public void PressedBuyNowStarterPackPanel()
    {
        string sku = "begineer_pack_299";
        UnityStringEvent onPurchased = new UnityStringEvent();
        onPurchased.AddListener(result =>
        {
            if (result.Equals(sku))
            {
                Debug.Log("Buy Beginner pack");
                // Adds 10 heal, 10 shield and 1000 coins, then unlocks bowUI[31] through the
                // normal path, which opens the new-weapon panel.
                GameController.instance.heal += 10;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 10;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                StartCoroutine(EffectCoinMoneyPanel(1000, true));
                starterPackPanel.SetActive(false);
                // The saved flag hides the pack button and unlocks the starter-pack bow slot at
                // the next bow-store scan.
                PlayerPrefs.SetInt("IsStarterPack", 1);
                iconStarterPack.SetActive(false);
                GetBowUnlockBowStorePanel(bowUI[31]);
            }
        });
        BridgeController.instance.PurchaseProduct(sku, onPurchased);
    }

    public void OnStartNoelPackPanel()
    {
        noelPackPanel.SetActive(true);
    }

    public void PressedBackBenNoelPackPanel()
    {
        noelPackPanel.SetActive(false);
    }

    public void PressedBuyNowNoelPackPanel()
    {
        string sku = "christmast_pack_999";
        UnityStringEvent onPurchased = new UnityStringEvent();
        onPurchased.AddListener(result =>
        {
            if (result.Equals(sku))
            {
                // Adds 8 heal, 7 shield and 1500 coins, and equips bow 32 with outfit 19 at once.
                GameController.instance.heal += 8;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 7;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                StartCoroutine(EffectCoinMoneyPanel(1500, true));
                noelPackPanel.SetActive(false);
                GameController.instance.currentBow = 32;
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
                PlayerPrefs.SetInt("IsNoelPack", 1);
                GameController.instance.currentOutfit = 19;
                PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
                iconNoelPack.SetActive(false);
                // Bows 32 and 33 are added directly with one piece each, without the reveal panel;
                // bowlockeds and the store slots catch up at the next OnStartBowStorePanel.
                bowUnlockeds.Add(32);
                UpgradeManager.instance.bowPiece[32] += 1;
                bowUnlockeds.Add(33);
                UpgradeManager.instance.bowPiece[33] += 1;
                PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
            }
        });
        BridgeController.instance.PurchaseProduct(sku, onPurchased);
    }

    public void OpenRatePanel()
    {
        ratePanel.SetActive(true);
    }

    public void PressedRateNowRatePanel()
    {
        UnityEvent onRated = new UnityEvent();
        onRated.AddListener(() => {
            PlayerPrefs.SetInt("IsRate", 1);
            ratePanel.SetActive(false);
        });
        BridgeController.instance.RateGame(onRated);
    }

    public void PressedLaterNowRatePanel()
    {
        ratePanel.SetActive(false);
    }

    public void ShowWatchAdsBonusPanel() {
        OnStartWatchAdsBonusPanel();
    }

    public void OnStartWatchAdsBonusPanel() {
        // The panel opens on the next unclaimed tier.
        curBonusWatAdsBonusPanel = GameController.instance.countWatchAdsBonus;

        //Init bow bonus watch ads
        idBowBonusWatAdsBonusPanel = PlayerPrefsX.GetIntArray("IDBowBonusWatAdsBonusPanel");
        var tmpListBow = new List<int>();
        var tmpListIdBonusBow = new List<int>();
        // The tier equal to the count is claimable; tiers below it show as claimed and tiers above
        // as unclaimed.
        for (int i = 0; i < 5; i++) {
            if(i == GameController.instance.countWatchAdsBonus) {
                contentWatchAdsBonusPanel.GetChild(i).gameObject.SetActive(true);
                btnTabWatchAdsBonusPanel[i].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
                glowBtntWatchAdsBonusPanel[i].SetActive(true);
                claimTabWatchAdsBonusPanel[i].SetActive(true);
                unClaimTabWatchAdsBonusPanel[i].SetActive(false);
            } else {
                btnTabWatchAdsBonusPanel[i].GetComponent<TweenUI>().OnEndScaleUpdate();
                contentWatchAdsBonusPanel.GetChild(i).gameObject.SetActive(false);
                glowBtntWatchAdsBonusPanel[i].SetActive(false);
                if (i < GameController.instance.countWatchAdsBonus) {
                    claimTabWatchAdsBonusPanel[i].SetActive(false);
                    unClaimTabWatchAdsBonusPanel[i].SetActive(true);
                } else {
                    claimTabWatchAdsBonusPanel[i].SetActive(true);
                    unClaimTabWatchAdsBonusPanel[i].SetActive(false);
                }
            }
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        }
        // Bows are drawn once and saved; later openings reuse the saved list.
        if (idBowBonusWatAdsBonusPanel.Length > 0) {
            for (int j = 0; j < 5; j++) {
                if (bowParentWatchAdsBonusPanel[j].childCount > 0) {
                    Destroy(bowParentWatchAdsBonusPanel[j].GetChild(0).gameObject);
                }
                GameObject newBow = Instantiate(bowUI[idBowBonusWatAdsBonusPanel[j]].character, bowParentWatchAdsBonusPanel[j]);
                newBow.transform.localScale = new Vector3(1, 1, 1);
                newBow.transform.localPosition = Vector3.zero;
            }
        } else {
            // One bow from 0 to 5, one from 6 to 11 without 8, one from 12 to 16, and two
            // different ones from 18 to 23 without 22, five bows for the five tiers.
            int randomBow = -1;
            for (int i = 0; i < 4; i++) {
                tmpListBow.Clear();
                switch (i) {
                    case 0:
                        for(int j = 0; j < 6; j++) {
                            tmpListBow.Add(j);
                        }
                        randomBow = UnityEngine.Random.Range(0, tmpListBow.Count);
                        tmpListIdBonusBow.Add(tmpListBow[randomBow]);
                        break;
                    case 1:
                        for(int j = 6; j < 12; j++) {
                            if(j == 8) {
                                continue;
                            }
                            tmpListBow.Add(j);
                        }
                        randomBow = UnityEngine.Random.Range(0, tmpListBow.Count);
                        tmpListIdBonusBow.Add(tmpListBow[randomBow]);
                        break;
                    case 2:
                        for(int j = 12; j < 18; j++) {
                            if(j == 17) {
                                continue;
                            }
                            tmpListBow.Add(j);
                        }
                        randomBow = UnityEngine.Random.Range(0, tmpListBow.Count);
                        tmpListIdBonusBow.Add(tmpListBow[randomBow]);
                        break;
                    case 3:
                        for(int j = 18; j < 24; j++) {
                            if(j == 22) {
                                continue;
                            }
                            tmpListBow.Add(j);
                        }
                        randomBow = UnityEngine.Random.Range(0, tmpListBow.Count);
                        tmpListIdBonusBow.Add(tmpListBow[randomBow]);
                        // The first pick is removed so the second draw cannot repeat it.
                        tmpListBow.RemoveAt(randomBow);
                        randomBow = UnityEngine.Random.Range(0, tmpListBow.Count);
                        tmpListIdBonusBow.Add(tmpListBow[randomBow]);
                        break;
                    case 4:
                        break;
                }
            }
            for (int i = 0; i < 5; i++) {
                if(bowParentWatchAdsBonusPanel[i].childCount > 0) {
                    Destroy(bowParentWatchAdsBonusPanel[i].GetChild(0).gameObject);
                }
                GameObject newBow = Instantiate(bowUI[tmpListIdBonusBow[i]].character, bowParentWatchAdsBonusPanel[i]);
                newBow.transform.localScale = new Vector3(1, 1, 1);
                newBow.transform.localPosition = Vector3.zero;
            }
            // Saved so the same bows are offered until the key changes.
            PlayerPrefsX.SetIntArray("IDBowBonusWatAdsBonusPanel", tmpListIdBonusBow.ToArray());
            idBowBonusWatAdsBonusPanel = tmpListIdBonusBow.ToArray();
        }
        // Edge tabs hide the arrow that would leave the five tabs.
        if(curBonusWatAdsBonusPanel == 4) {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(false);
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        } else if (curBonusWatAdsBonusPanel == 0) {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(false);
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        } else {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        }
        watchAdsBonusPanel.SetActive(true);
    }

    public void PressedWatchAdsBonusBtn() {
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() => {
            Debug.Log("Watch Ads Bonus Video Reward");
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            // true lets the reward panels reopen this panel while tiers remain.
            GetVideoRewardWatchAdsBonusPanel(true);
            watchAdsBonusPanel.SetActive(false);
        });
        BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }

    public void GetVideoRewardWatchAdsBonusPanel(bool isOpenWatchAds) {
        // The tier's bow is unlocked and given a piece before the count rises, because
        // OnStartGetVideoRewardPanel and the switch below read the current tier.
        bowUnlockeds.Add(bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].ID);
        UpgradeManager.instance.bowPiece[bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].ID]++;
        PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
        OnStartGetVideoRewardPanel();
        // Tier rewards: 0 gives 1 heal and 35 coins, 1 gives 1 shield and 50 coins, 2 one heal and
        // one shield, 3 two of each, 4 three shields and 500 coins.
        switch (GameController.instance.countWatchAdsBonus) {
            case 0:
                GameController.instance.heal += 1;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                RunEffectGold(35, true);
                break;
            case 1:
                GameController.instance.shield += 1;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                RunEffectGold(50, true);
                break;
            case 2:
                GameController.instance.heal += 1;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 1;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                break;
            case 3:
                GameController.instance.heal += 2;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 2;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                break;
            case 4:
                RunEffectGold(500, true);
                GameController.instance.shield += 3;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                break;
        }

        // Incremented and saved after granting; at five the bonus icons on all three screens are
        // hidden.
        GameController.instance.countWatchAdsBonus++;
        PlayerPrefs.SetInt("CountWatchAdsBonus", GameController.instance.countWatchAdsBonus);
        if(isOpenWatchAds) {
            if (GameController.instance.countWatchAdsBonus >= 5) {
                watchAdsBonusIcon.SetActive(false);
                watchAdsBonusIconLosePanel.SetActive(false);
                watchAdsBonusIconWinPanel.SetActive(false);
                isOpenWatchAdsPanel = false;
            } else {
                isOpenWatchAdsPanel = true;
            }
        } else {
            isOpenWatchAdsPanel = false;
            if (GameController.instance.countWatchAdsBonus >= 5) {
                watchAdsBonusIcon.SetActive(false);
                watchAdsBonusIconLosePanel.SetActive(false);
                watchAdsBonusIconWinPanel.SetActive(false);
            }
        }
    }

    public void PressedTabBtnWatchAdsBonusPanel(int tabIndex) {
        // The current tab's content and glow are turned off before the tapped tab's are turned on.
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(false);
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(false);
        contentWatchAdsBonusPanel.GetChild(tabIndex).gameObject.SetActive(true);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnEndScaleUpdate();
        btnTabWatchAdsBonusPanel[tabIndex].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        glowBtntWatchAdsBonusPanel[tabIndex].gameObject.SetActive(true);
        curBonusWatAdsBonusPanel = tabIndex;

        if (curBonusWatAdsBonusPanel == 4) {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(false);
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        } else if (curBonusWatAdsBonusPanel == 0) {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(false);
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        } else {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        }

        // Tab equal to the count is claimable, below it is masked as claimed, above it names the
        // tier to claim first; tab 0 can never be above the count, so it has no message.
        if(tabIndex == GameController.instance.countWatchAdsBonus) {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        } else if (tabIndex < GameController.instance.countWatchAdsBonus) {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = false;
            maskWatchAdsBonusPanel.SetActive(true);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnEndScaleUpdateWatchAds();
        } else {
            switch (tabIndex) {
                case 1:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim iron video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 2:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim bronze video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 3:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim silver video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 4:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim gold video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
            }
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnEndScaleUpdateWatchAds();
        }
    }

    public void PressedLeftBtnWatchAdsBonusPanel() {
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(false);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnEndScaleUpdate();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(false);
        if(curBonusWatAdsBonusPanel == 4) {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        }
        // The arrows keep the index between 0 and 4: the left arrow hides on reaching 0.
        curBonusWatAdsBonusPanel--;
        if(curBonusWatAdsBonusPanel == 0) {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(false);
        }
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(true);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(true);

        // Same tab states as PressedTabBtnWatchAdsBonusPanel.
        if(curBonusWatAdsBonusPanel == GameController.instance.countWatchAdsBonus) {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        } else if (curBonusWatAdsBonusPanel < GameController.instance.countWatchAdsBonus) {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = false;
            maskWatchAdsBonusPanel.SetActive(true);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnEndScaleUpdateWatchAds();
        } else {
            switch (curBonusWatAdsBonusPanel) {
                case 1:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim iron video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 2:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim bronze video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 3:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim silver video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 4:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim gold video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
            }
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnEndScaleUpdateWatchAds();
        }
    }

    public void PressedRightBtnWatchAdsBonusPanel() {
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(false);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnEndScaleUpdate();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(false);
        if (curBonusWatAdsBonusPanel == 0) {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        }
        // The right arrow hides on reaching 4.
        curBonusWatAdsBonusPanel++;
        if (curBonusWatAdsBonusPanel == 4) {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(false);
        }
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(true);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(true);

        // Same tab states as PressedTabBtnWatchAdsBonusPanel.
        if (curBonusWatAdsBonusPanel == GameController.instance.countWatchAdsBonus) {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        } else if (curBonusWatAdsBonusPanel < GameController.instance.countWatchAdsBonus) {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = false;
            maskWatchAdsBonusPanel.SetActive(true);
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnEndScaleUpdateWatchAds();
        } else {
            switch (curBonusWatAdsBonusPanel) {
                case 1:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim iron video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 2:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim bronze video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 3:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim silver video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 4:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim gold video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
            }
            raycastWatchAdsBonusPanel.GetComponent<TweenUI>().OnEndScaleUpdateWatchAds();
        }
    }

    public void PressedBackWatchAdsBonusPanel() {
        isOpenWatchAdsPanel = false;
        watchAdsBonusPanel.SetActive(false);
        // The compensation panel shows once, to players past level 1; the flag is saved either
        // way, so it never shows later.
        if (PlayerPrefs.GetInt("IsReceiveRecompense") == 0 && GameController.instance.level > 1) {
            OnStartRecompense();
        }
        PlayerPrefs.SetInt("IsReceiveRecompense", 1);
    }

    public void OnStartGetVideoRewardPanel() {
        if (bowParentGetVideoRewardPanel.childCount > 0) {
            Destroy(bowParentGetVideoRewardPanel.GetChild(0).gameObject);
        }
        // Read before the count is incremented: tier 0 shows "+35" and "x1", tier 1 "x1" and
        // "+50", tier 4 "x3" and "+500".
        switch (GameController.instance.countWatchAdsBonus) {
            case 0:
                coin1GetVideoRewardPanel.SetActive(true);
                shieldGetVideoRewardPanel.SetActive(false);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "+35";
                healBonusGetVideoRewardPanel.text = "x1";
                break;
            case 1:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(true);
                healGetVideoRewardPanel.SetActive(false);
                shieldBonusGetVideoRewardPanel.text = "x1";
                healBonusGetVideoRewardPanel.text = "+50";
                break;
            case 2:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "x1";
                healBonusGetVideoRewardPanel.text = "x1";
                break;
            case 3:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "x2";
                healBonusGetVideoRewardPanel.text = "x2";
                break;
            case 4:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(true);
                healGetVideoRewardPanel.SetActive(false);
                shieldBonusGetVideoRewardPanel.text = "x3";
                healBonusGetVideoRewardPanel.text = "+500";
                break;
        }
        GameObject newBow = Instantiate(bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].character, bowParentGetVideoRewardPanel);
        // The bow leaves bowlockeds here so OnHome counts it without a rescan.
        bowlockeds.Remove(bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]]);
        newBow.transform.localScale = new Vector3(1, 1, 1);
        newBow.transform.localPosition = Vector3.zero;
        getVideoRewardPanel.SetActive(true);
    }

    public void PressedEquipGetVideoRewardPanel() {
        getVideoRewardPanel.SetActive(false);
        // count - 1 because GetVideoRewardWatchAdsBonusPanel has already moved to the next tier.
        GameController.instance.currentBow = bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus - 1]].ID;
        PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
        if (bowParentGetVideoRewardPanel.childCount > 0) {
            Destroy(bowParentGetVideoRewardPanel.GetChild(0).gameObject);
        }
        OnHome();
        // Either reopens the ad-bonus panel or, when that is done, offers the one-time
        // compensation.
        if(isOpenWatchAdsPanel) {
            OnStartWatchAdsBonusPanel();
        } else {
            if (PlayerPrefs.GetInt("IsReceiveRecompense") == 0 && GameController.instance.level > 1) {
                OnStartRecompense();
            }
            PlayerPrefs.SetInt("IsReceiveRecompense", 1);
        }
    }    

    public void PressedNoThanksGetVideoRewardPanel() {
        // Same follow-up as equipping, without changing the equipped bow.
        getVideoRewardPanel.SetActive(false);
        if (bowParentGetVideoRewardPanel.childCount > 0) {
            Destroy(bowParentGetVideoRewardPanel.GetChild(0).gameObject);
        }
        OnHome();
        if (isOpenWatchAdsPanel) {
            OnStartWatchAdsBonusPanel();
        } else {
            if (PlayerPrefs.GetInt("IsReceiveRecompense") == 0 && GameController.instance.level > 1) {
                OnStartRecompense();
            }
            PlayerPrefs.SetInt("IsReceiveRecompense", 1);
        }
    }

    public void OnStartRecompense() {
        recompensePanel.SetActive(true);
    }

    public void PressedOkRecompensePanel()
    {
        // Grants 2 heal, 2 shield and 500 coins; IsReceiveRecompense is saved by the callers that
        // open this panel.
        GameController.instance.heal += 2;
        PlayerPrefs.SetInt("Heal", GameController.instance.heal);
        GameController.instance.shield += 2;
        PlayerPrefs.SetInt("Shield", GameController.instance.shield);

        RunEffectGold(500, true);
        recompensePanel.SetActive(false);
        OnHome();
    }
}
