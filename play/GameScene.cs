// Scene 1, the game: the objects its scene file would hold, in code. Fields not set here are given by
// Host.Build as Unity's loader does (empty values, blank placeholders named after the field); the
// placeholders that land on the canvas are then laid into the panel their name belongs to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeTix.AdNetwork;
using LormeTix.Bridge;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The UI canvas, set at the start of GameScene's UI section. Panel, BuildUi and
        /// DailyBonusManager parent their objects to it, so it must be set before them.
        /// </summary>
        static Transform canvas;
        /// <summary>
        /// Product ids handed to the bridge as its consumable products.
        /// </summary>
        static readonly string[] consumables = { "coin700_099", "coin2250_299", "coin4500_499", "coin8000_999", "coin20000_1999", "health_15_199", "shield_15_199", "health_shield_15_299" };

        static void GameScene()
        {
            // Registered taps are cleared first, so a rebuilt scene does not keep buttons from an
            // earlier build.
            Taps.Clear();
            GameObject cam = Go("Main Camera", null, typeof(Camera));
            cam.tag = "MainCamera";
            cam.GetComponent<Camera>().orthographicSize = 10;
            // The camera sits at z -10 with the default rotation, looking along +z toward the z 0
            // plane the game objects are placed on.
            cam.transform.position = new Vector3(0, 0, -10);
            Go("EventSystem", null, typeof(EventSystem));
            GameObject ground = Go("Ground", null, typeof(BoxCollider2D));
            ground.tag = "Ground";
            // The collider is 200 wide and 1 high, centred at y -9.5, so its top edge, the floor,
            // is at y -9.
            ground.transform.position = new Vector3(0, -9.5f, 0);
            ground.GetComponent<BoxCollider2D>().size = new Vector2(200, 1);

            // Must run before Character is called, since each character reads the health bar, text
            // and coin prefabs these fields hold.
            SmallPrefabs();
            // The single hint object is made an asset and handed to every bow.
            GameObject hint = Host.Asset(Go("HintFire", null, typeof(SpriteRenderer)));
            hint.tag = "HintFire";
            GameObject[] bows = Bows(hint);
            OutfitOfPlayer[] outfits = Outfits();

            GameController gc = Go("GameController", null, typeof(GameController)).GetComponent<GameController>();
            gc.bows = bows;
            gc.outfitOfPlayers = outfits;
            // The 30 store bows are split into five groups of six by i / 6: 0-5, 6-11, 12-17,
            // 18-23 and 24-29. These match the kind that Bows gives each page.
            gc.bow1 = Enumerable.Range(0, 30).Where(i => i / 6 == 0).ToList();
            gc.bow2Discrete = Enumerable.Range(0, 30).Where(i => i / 6 == 1).ToList();
            gc.bow2Together = Enumerable.Range(0, 30).Where(i => i / 6 == 2).ToList();
            gc.bow3Discrete = Enumerable.Range(0, 30).Where(i => i / 6 == 3).ToList();
            gc.bow3Together = Enumerable.Range(0, 30).Where(i => i / 6 == 4).ToList();
            gc.bg = new[] { new Sprite { name = "bgDay" }, new Sprite { name = "bgDusk" }, new Sprite { name = "bgNight" } };
            // The cloud sprites are named after each background, so index k of cloud1 and cloud2
            // pairs with bg[k].
            gc.cloud1 = gc.bg.Select(s => new Sprite { name = s.name + "Cloud1" }).ToArray();
            gc.cloud2 = gc.bg.Select(s => new Sprite { name = s.name + "Cloud2" }).ToArray();

            Go("SoundAndAudioManager", null, typeof(SoundAndAudioManager), typeof(AudioSource));
            Go("UpgradeManager", null, typeof(UpgradeManager));
            Go("JalvenorCoiLamCCGiKoBiet", null, typeof(JalvenorCoiLamCCGiKoBiet));
            Go("ShakeCamera", null, typeof(ShakeCamera)).GetComponent<ShakeCamera>().cam = cam.transform;
            // The bridge and the ad network controllers share one object.
            BridgeController bridge = Go("BridgeController", null, typeof(BridgeController), typeof(AdmobController), typeof(AudienceNetworkController), typeof(UnityAdsController), typeof(VungleController)).GetComponent<BridgeController>();
            // Each network's ids are its name plus a suffix, so a network "X" gets app id "X-app"
            // and banner "X-banner". The list follows AdNetworkOrder.
            bridge.adNetworks = AdNetworkOrder().Select(n => new AdNetworkIDs { network = n, appID = n + "-app", banner = n + "-banner", intersitial = n + "-interstitial", rewarded = n + "-rewarded", native = n + "-native" }).ToList();
            bridge.consumableProducts = consumables;
            bridge.nonConsumableProducts = new[] { "expert_package_499", "begineer_pack_299", "christmast_pack_999" };
            bridge.storeURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
            bridge.facebookURL = "https://www.facebook.com/stickman.archery";
            bridge.instagramURL = "https://www.instagram.com/stickman.archery";
            // The cross-promotion components share one object. The manager's image spots are
            // filled after BuildUi, once the panels they sit in exist.
            CrossPromotionController promotion = Go("CrossPromotion", null, typeof(CrossPromotionController), typeof(CrossPromotionManager),
                typeof(LormeTix.CrossPromotion.Controller), typeof(LormeTix.CrossPromotion.Loader)).GetComponent<CrossPromotionController>();
            promotion.EnableCrossPromotion = true;
            promotion.EnableIconOnMenu = 1;
            promotion.EnableBannerOnSetting = 1;

            // A second root canvas at unit scale, given to UIManager as its canvas. Being a root
            // Canvas, Commands.Show prints its children too.
            GameObject world = Go("GameCanvas", null, typeof(Canvas));
            world.transform.localScale = Vector3.one;

            // The UI canvas carries the UI manager, language, banner and audio components
            // together. Its transform is kept in the static canvas before any Panel call.
            canvas = Ui("Canvas", null, typeof(Canvas), typeof(UIManager), typeof(AudioSource), typeof(LanguageManager), typeof(BannerManager)).transform;
            UIManager ui = canvas.GetComponent<UIManager>();
            ui.canvas = world.transform;
            LanguageManager lm = canvas.GetComponent<LanguageManager>();
            // Language data comes from the embedded JSON through Data.
            lm.dataLanguage = Data<ScriptableObjectLanguage>();

            Manager manager = Go("Manager", null, typeof(Manager)).GetComponent<Manager>();
            manager.bows = bows;
            manager.outfitOfPlayers = outfits;
            manager.startExpEnough = 3;
            manager.startHp = 10;
            manager.characterTF = Go("Characters", null).transform;
            manager.poolTF = Go("Pool", null).transform;
            manager.audioGold = Go("audioGold", null, typeof(AudioSource)).GetComponent<AudioSource>();
            manager.playerPrefab = Character<PlayerController>("Player", "Player", 10);
            manager.playerPrefab.transform.position = new Vector3(-12, -7, 0);
            // The player's box runs from (-14, -7) to (-10, -4). The spawn point (-12, -7) sits on
            // its bottom edge. The fields are set by name through Set.
            Set(manager.playerPrefab.GetComponent<PlayerController>(), "minXAndMinY", new Vector2(-14, -7));
            Set(manager.playerPrefab.GetComponent<PlayerController>(), "maxXAndMaxY", new Vector2(-10, -4));
            manager.enemyPrefab = Character<EnemyController>("Enemy", "Enemy", 6);
            manager.enemyPrefab.transform.position = new Vector3(12, -7, 0);
            // The negative x scale mirrors the enemy to face left, toward the player. Its box runs
            // from (8, -7) to (15, 1).
            manager.enemyPrefab.transform.localScale = new Vector3(-1, 1, 1);
            EnemyController enemy = manager.enemyPrefab.GetComponent<EnemyController>();
            enemy.minXAndMinY = new Vector2(8, -7);
            enemy.maxXAndMaxY = new Vector2(15, 1);
            enemy.accelAngle = 200;
            enemy.accelForce = 10;
            // Three spawn rows at y -7, -4 and -1, each spanning x 9 to 14.
            enemy.postionEnemys = new[]
            {
                new PostionEnemy { minXAndY = new Vector2(9, -7), maxXAndY = new Vector2(14, -7) },
                new PostionEnemy { minXAndY = new Vector2(9, -4), maxXAndY = new Vector2(14, -4) },
                new PostionEnemy { minXAndY = new Vector2(9, -1), maxXAndY = new Vector2(14, -1) }
            };
            // The boss uses the Enemy tag and hp 10. It is given the same postionEnemys array
            // object as the enemy, so a change to one array is seen by both.
            manager.bossPrefab = Character<BossController>("Boss", "Enemy", 10);
            BossController boss = manager.bossPrefab.GetComponent<BossController>();
            boss.isBoss = true;
            boss.minXAndMinY = enemy.minXAndMinY;
            boss.maxXAndMaxY = enemy.maxXAndMaxY;
            boss.accelAngle = 200;
            boss.accelForce = 10;
            boss.postionEnemys = enemy.postionEnemys;
            // Placed under the boss's first child, Body, the first object Character creates under
            // the root. The trigger box is 6 by 6, 2.5 up, and starts inactive.
            boss.checkTeleport = Go("CheckTeleport", manager.bossPrefab.transform.GetChild(0), typeof(CheckTeleport), typeof(BoxCollider2D));
            boss.checkTeleport.tag = "CheckTeleport";
            boss.checkTeleport.transform.localPosition = new Vector3(0, 2.5f, 0);
            boss.checkTeleport.GetComponent<BoxCollider2D>().size = new Vector2(6, 6);
            boss.checkTeleport.GetComponent<CheckTeleport>().boss = boss;
            boss.checkTeleport.SetActive(false);
            manager.effectBloodBody = Effect("BloodBody");
            manager.effectBloodHead = Effect("BloodHead");
            manager.effectFireArrow = Effect("FireArrow");
            // The ice effect is a plain object without a ParticleSystem, unlike the other effects.
            manager.effectIceArrow = Effect("IceArrow", false);
            manager.effectExplosionArrow = Effect("ExplosionArrow");
            manager.effectSmallFire = Effect("SmallFire");
            manager.effectBigFire = Effect("BigFire");
            manager.effectTeleport = Go("effectTeleport", null, typeof(ParticleSystem));
            manager.effectTeleport.SetActive(false);
            manager.barrier = Go("Barrier", null, typeof(BarrierController), typeof(BoxCollider2D)).GetComponent<BarrierController>();
            manager.barrier.tag = "Ground";
            manager.barrier.transform.position = new Vector3(0, -2, 0);
            // The barrier's 1 by 6 box centred at y -2 spans y -5 to 1. It is tagged Ground and
            // stays inactive until used.
            manager.barrier.GetComponent<BoxCollider2D>().size = new Vector2(1, 6);
            Set(manager.barrier, "minY", -4f);
            Set(manager.barrier, "maxY", 2f);
            manager.barrier.gameObject.SetActive(false);

            // Parented to the UI canvas. Its mission and week mission data come from embedded
            // JSON.
            DailyBonusManager daily = Go("DailyBonusManager", canvas, typeof(DailyBonusManager)).GetComponent<DailyBonusManager>();
            daily.scriptableObjectMission = Data<ScriptableObjectMission>();
            daily.scriptableObjectWeekMission = Data<ScriptableObjectWeekMission>();

            // Must come before the Spot calls below, which read mainPanel, revivePanel and the end
            // panels that BuildUi assigns.
            BuildUi(ui, lm, daily, bows, outfits);
            CrossPromotionManager spots = promotion.GetComponent<CrossPromotionManager>();
            spots.sprIconMainPanel = Spot("sprIconMainPanel", ui.mainPanel.transform);
            spots.sprIconRevive = Spot("sprIconRevive", ui.revivePanel.transform);
            spots.sprIconLoseGame = Spot("sprIconLoseGame", ui.endLoseModeCampainPanel.transform);
            spots.sprBannerLoseGame = Spot("sprBannerLoseGame", ui.endLoseModeCampainPanel.transform);
            spots.sprIconWinGame = Spot("sprIconWinGame", ui.endWinModeCampainPanel.transform);
        }

        // The bridge's order of ad networks: the setting AD_NETWORKS ("Admob,AudienceNetwork,UnityAds,Vungle" when unset).
        static string[] AdNetworkOrder() =>
            (Environment.GetEnvironmentVariable("AD_NETWORKS") is string s && s.Length > 0 ? s : "Admob,AudienceNetwork,UnityAds,Vungle").Split(',');

        // A ScriptableObject asset: its JSON file shipped with the game, read as Unity's loader reads it.
        static T Data<T>() where T : ScriptableObject, new()
        {
            using Stream s = typeof(GameController).Assembly.GetManifestResourceStream(typeof(T).Name + ".json");
            // The asset is named after its type. The resource is looked up as TypeName.json, and a
            // missing resource gives a null stream, which StreamReader rejects with
            // ArgumentNullException.
            T asset = new T { name = typeof(T).Name };
            // FromJsonOverwrite fills the fields of an existing instance. This is needed because
            // JsonUtility.FromJson cannot create a ScriptableObject.
            JsonUtility.FromJsonOverwrite(new StreamReader(s).ReadToEnd(), asset);
            return asset;
        }

        // A cross-promotion spot: an image in a frame that is shown while something has loaded into it.
        static Image Spot(string name, Transform panel) => Ui(name, Ui(name + "Frame", panel).transform, typeof(Image)).GetComponent<Image>();

        /// <summary>
        /// Creates the panel under the canvas, sets its starting state, and stores it in the
        /// UIManager field of the same name through Set. The name must therefore match a field.
        /// </summary>
        static GameObject Panel(UIManager ui, string field, bool active = false, params Type[] components)
        {
            GameObject p = Ui(field, canvas, components);
            p.SetActive(active);
            Set(ui, field, p);
            return p;
        }

        static void BuildUi(UIManager ui, LanguageManager lm, DailyBonusManager daily, GameObject[] bows, OutfitOfPlayer[] outfits)
        {
            string[] panels = { "takePhotoPanel", "settingPanel", "blackListPanel", "coinStorePanel", "completeBlackListPanel",
                "modeCampainPanel", "endLoseModeCampainPanel", "endWinModeCampainPanel", "endgamePvPPanel",
                "starterPackPanel", "noelPackPanel", "upgradeBowPanel", "ratePanel", "watchAdsBonusPanel", "getVideoRewardPanel", "recompensePanel" };
            // These sixteen panels start hidden and carry no extra components.
            foreach (string p in panels) Panel(ui, p);
            // The main panel and, below, the gold panel are the only panels shown at start.
            GameObject main = Panel(ui, "mainPanel", true);
            Panel(ui, "EffectGoldGiftPanel", false, typeof(EffectGoldGift));
            Panel(ui, "goldPanel", true, typeof(Text));
            Panel(ui, "getNewWeaponPanel", false, typeof(AudioSource));
            GameObject revive = Panel(ui, "revivePanel", false, typeof(ReviveController), typeof(AudioSource));
            revive.GetComponent<ReviveController>().revivePanel = revive;
            // The revive panel points its controller back at itself and counts down from 5
            // seconds.
            Set(revive.GetComponent<ReviveController>(), "timeCountDown", 5f);
            Panel(ui, "mode2PlayerPanel", false, typeof(Mode2PlayerController)).GetComponent<Mode2PlayerController>().timeMode2Player = 1;
            GameObject vip = Panel(ui, "vipAccessPanel", false, typeof(VipAccessScroll));
            ui.contentVipAccess = (RectTransform)Ui("contentVipAccess", vip.transform).transform;
            // Four benefit pages side by side at x 0, 581, 1162 and 1743.
            for (int i = 0; i < 4; i++) Ui("benefit" + i, ui.contentVipAccess).GetComponent<RectTransform>().anchoredPosition = new Vector2(581 * i, 0);
            foreach (string glow in new[] { "outerGlowArmor", "outerGlowDailyGift", "outerGlowMoney", "outerGlowRemoveAds" })
                Set(ui, glow, Ui(glow, Ui(glow + "Tween", vip.transform, typeof(TweenUI)).transform));
            ui.vipAccessAnim = Ui("vipAccessAnim", vip.transform, typeof(Animator)).GetComponent<Animator>();
            ui.animVipPanel = Ui("animVipPanel", vip.transform, typeof(Spine.Unity.SkeletonGraphic)).GetComponent<Spine.Unity.SkeletonGraphic>();

            // The daily panels are built directly rather than through Panel, because they belong
            // to DailyBonusManager, not UIManager. All three start hidden.
            daily.dailyBonusPanel = Ui("dailyBonusPanel", canvas);
            daily.dailyBonusPanel.SetActive(false);
            daily.dailyMissionPanel = Ui("dailyMissionPanel", canvas);
            daily.dailyMissionPanel.SetActive(false);
            daily.GetGiftDailyMissionPanel = Ui("GetGiftDailyMissionPanel", canvas);
            daily.GetGiftDailyMissionPanel.SetActive(false);
            // Five gift and five check images, against four gold bonus values set below.
            Many(daily, "gift", 5, daily.dailyBonusPanel.transform, true, typeof(Image));
            Many(daily, "check", 5, daily.dailyBonusPanel.transform, false, typeof(Image));
            foreach (Image g in daily.gift) Picture(g, "gift");
            foreach (Image c in daily.check) Picture(c, "check");
            Set(daily, "goldBonus", new[] { 50, 100, 150, 200 });
            Many(daily, "notDay", 7, daily.dailyMissionPanel.transform, false);
            Many(daily, "notiGiftMission", 7, daily.dailyMissionPanel.transform, false);
            Many(daily, "lockMission", 6, daily.dailyMissionPanel.transform, false);
            Many(daily, "unLockMission", 6, daily.dailyMissionPanel.transform, false);
            Many(daily, "btnGetGiftMission", 6, daily.dailyMissionPanel.transform, true, typeof(Image));
            Many(daily, "contentMission", 6, daily.dailyMissionPanel.transform, true, typeof(Text));
            Many(daily, "contentGoldMission", 6, daily.dailyMissionPanel.transform, true, typeof(Text));

            Transform complete = ui.completeBlackListPanel.transform;
            // The complete black list panel gets five gift images with tweens, five reward marks,
            // and four gold texts for the four bonus values from 100 to 250.
            Many(ui, "gift", 5, complete, false, typeof(Image), typeof(TweenUI));
            Many(ui, "giftRewardedImg", 5, complete, false);
            foreach (Image g in ui.gift) Picture(g, "highlight");
            foreach (GameObject r in ui.giftRewardedImg) Picture(r, "rewarded");
            Set(ui, "goldBonus", new[] { 100, 150, 200, 250 });
            Many(ui, "goldBonusTxt", 4, complete, true, typeof(Text));
            ui.bowCompleteBlackList = Ui("bowCompleteBlackList", complete);
            // Animator, UIEffect and CompleteBlackListClip sit on one object, because the clip
            // reads IsRun from the Animator and then calls UIEffect on its own object.
            ui.animCompleteBlackList = Ui("animCompleteBlackList", complete, typeof(Animator), typeof(UIEffect), typeof(CompleteBlackListClip)).GetComponent<Animator>();

            Many(ui, "cloudImg1", 2, main.transform, true, typeof(Image));
            Many(ui, "cloudImg2", 2, main.transform, true, typeof(Image));
            ui.bgMainPanel = Ui("bgMainPanel", main.transform, typeof(Image));
            ui.bgInGame = Ui("bgInGame", canvas, typeof(Image));
            ui.bgInGame.SetActive(false);
            ui.colorLevelUpgrade = new[] { Color.white, Color.green, Color.blue, Color.red };
            // Eight hp colours from yellow toward red, with green 1 - i / 8. For example, i 0 is
            // (1, 1, 0), i 4 is (1, 0.5, 0) and i 7 is (1, 0.125, 0).
            ui.colorLevelHp = Enumerable.Range(0, 8).Select(i => new Color(1, 1 - i / 8f, 0)).ToArray();
            Many(ui, "soundSettingPanel", 2, ui.settingPanel.transform, false);
            Many(ui, "musicSettingPanel", 2, ui.settingPanel.transform, false);
            NoelGifts(main.transform);
            StoreItems(ui, bows);
            Transform outfitStore = ui.outfitPanel.transform, bowStore = ui.bowStorePanel.transform;
            // Ten segments each for outfit damage and hp and for bow damage and health, plus five
            // arrow-count images. Each set sits under a holder of the same name.
            Many(ui, "progressDamageOutfitStore", 10, Ui("progressDamageOutfitStore", outfitStore).transform, true, typeof(Image));
            Many(ui, "progressHpOutfitStore", 10, Ui("progressHpOutfitStore", outfitStore).transform, true, typeof(Image));
            Many(ui, "progressDamageBowStore", 10, Ui("progressDamageBowStore", bowStore).transform, true, typeof(Image));
            Many(ui, "progressHealthBowStore", 10, Ui("progressHealthBowStore", bowStore).transform, true, typeof(Image));
            Many(ui, "amountArrowBowStore", 5, Ui("amountArrowBowStore", bowStore).transform, true, typeof(Image));
            Many(ui, "skinStickManEndWinGameModeCampain", 2, ui.endWinModeCampainPanel.transform, true, typeof(Image));

            Transform watch = ui.watchAdsBonusPanel.transform;
            // Five tabs, each with a bow holder, a hidden glow, a tab button, a hidden claimed
            // mark and a shown unclaimed mark. Five steps go under the content.
            Many(ui, "bowParentWatchAdsBonusPanel", 5, watch, true);
            Many(ui, "glowBtntWatchAdsBonusPanel", 5, watch, false);
            foreach (GameObject glow in ui.glowBtntWatchAdsBonusPanel) Picture(glow, "glow");
            Many(ui, "btnTabWatchAdsBonusPanel", 5, watch, true, typeof(TweenUI), typeof(Image));
            Many(ui, "claimTabWatchAdsBonusPanel", 5, watch, false);
            Many(ui, "unClaimTabWatchAdsBonusPanel", 5, watch, true);
            ui.contentWatchAdsBonusPanel = Ui("contentWatchAdsBonusPanel", watch).transform;
            for (int i = 0; i < 5; i++) Ui("step" + i, ui.contentWatchAdsBonusPanel);
            ui.raycastWatchAdsBonusPanel = Ui("raycastWatchAdsBonusPanel", watch, typeof(Text), typeof(TweenUI)).GetComponent<Text>();

            ui.animOutfit = SpineFigure("animOutfit", outfitStore);
            ui.animGetNewWeapon = SpineFigure("animGetNewWeapon", ui.getNewWeaponPanel.transform);
            ui.animEndWinGame = SpineFigure("animEndWinGame", ui.endWinModeCampainPanel.transform);
            CharacterUi(ui);
            Arrange(ui, lm, daily);
        }

        static SkeletonGraphicAnimtion SpineFigure(string name, Transform parent)
        {
            // The Spine graphic, its Animator and the driving script share one object.
            GameObject g = Ui(name, parent, typeof(Spine.Unity.SkeletonGraphic), typeof(Animator), typeof(SkeletonGraphicAnimtion));
            // The attachment slots "arrow" and "bow" are set by name through Set.
            Set(g.GetComponent<SkeletonGraphicAnimtion>(), "attachments", new List<SlotRegionPair> { new SlotRegionPair { slot = "arrow" }, new SlotRegionPair { slot = "bow" } });
            return g.GetComponent<SkeletonGraphicAnimtion>();
        }
    }
}
