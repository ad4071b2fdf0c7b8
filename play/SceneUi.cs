// Scene 1's store items and in-level UI, and the laying of the canvas placeholders into their panels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Thirty-five names indexed by bow ID, matching the 35 store slots built in StoreItems: 0
        /// to 29 fill the five pages, 30 goes to the VIP item, 31 to the starter item, 32 and 33
        /// share the Noel item, and 34 goes to the mission item.
        /// </summary>
        static readonly string[] bowNames =
        {
            "Twig", "Hunter", "Longbow", "Flame", "Frost", "Thunder", "Twin", "Raven", "Falcon", "Ember", "Glacier", "Storm",
            "Pair", "Viper", "Cobra", "Inferno", "Blizzard", "Quake", "Trident", "Eagle", "Hawk", "Phoenix", "Avalanche", "Tempest",
            "Triad", "Dragon", "Titan", "Volcano", "Polar", "Doom", "VIP", "Starter", "Pine", "Reindeer", "Champion"
        };

        /// <summary>
        /// Twenty outfit names, indexed by outfit ID minus one because outfit IDs start at 1. ID 19
        /// (index 18) is the VIP outfit and ID 20 (index 19) is the Noel outfit.
        /// </summary>
        static readonly string[] outfitNames =
        {
            "Knight", "Viking", "Ninja", "Samurai", "Pirate", "Cowboy", "Spartan", "Wizard", "Robot", "Pharaoh", "Gladiator", "Soldier",
            "Hunter", "Mummy", "King", "Shogun", "Barbarian", "Assassin", "VIP", "Santa"
        };

        // A picture: an image with a blank sprite of that name (the art is not here).
        static Image Picture(object obj, string sprite)
        {
            // Accepts either a GameObject or any Component on one. Any other object fails the cast
            // to Component and throws.
            Image i = Add<Image>(obj as GameObject ?? ((Component)obj).gameObject);
            // The sprite carries only its name, so later code can only tell pictures apart by that
            // name.
            i.sprite = new Sprite { name = sprite };
            return i;
        }

        /// <summary>
        /// Builds the bow store and the outfit store, and fills the SuperScrollUI on each. bows is
        /// indexed by bow ID, so it must hold at least 35 objects, each with a BowScript whose
        /// bowUI has an Image.
        /// </summary>
        static void StoreItems(UIManager ui, GameObject[] bows)
        {
            // The content object is the first child created under the panel here, and Scroll later
            // relies on it being child 0.
            GameObject bowStore = Panel(ui, "bowStorePanel", false, typeof(SuperScrollUI));
            ui.contentBowStorePanel = Ui("contentBowStorePanel", bowStore.transform).transform;
            // Five pages of six fill IDs 0 to 29 (for example, p = 2 and j = 3 give slot and ID
            // 15, "Inferno"). The four special items then fill slots 30 to 34.
            var bowItems = new BowUI[35];
            for (int p = 0; p < 5; p++)
            {
                Transform page = Ui("BowPage" + p, ui.contentBowStorePanel).transform;
                for (int j = 0; j < 6; j++) bowItems[p * 6 + j] = BowItem(page, p * 6 + j);
            }
            // Each special item stands directly under the content object, not on a page, and gets
            // its own Label child after its bow entry.
            Transform vipItem = Ui("VipBowItem", ui.contentBowStorePanel).transform;
            bowItems[30] = BowItem(vipItem, 30);
            bowItems[30].isVipAccess = true;
            Ui("Label", vipItem);
            Transform starterItem = Ui("StarterBowItem", ui.contentBowStorePanel).transform;
            bowItems[31] = BowItem(starterItem, 31);
            bowItems[31].isStarterPack = true;
            Ui("Label", starterItem);
            Transform noelItem = Ui("NoelBowItem", ui.contentBowStorePanel).transform;
            bowItems[32] = BowItem(noelItem, 32);
            // The two Noel bows, 32 and 33, share one item object, and both are flagged isNoel.
            bowItems[33] = BowItem(noelItem, 33);
            bowItems[32].isNoel = bowItems[33].isNoel = true;
            Ui("Label", noelItem);
            Transform missionItem = Ui("MissionBowItem", ui.contentBowStorePanel).transform;
            bowItems[34] = BowItem(missionItem, 34);
            bowItems[34].isDailyMission = true;
            Ui("Label", missionItem);
            // The list index equals the bow ID, because every slot was filled at bowItems[id].
            ui.bowUI = bowItems.ToList();
            // Gives each bow's own store picture a sprite named "bow" plus its ID, so IDs 0 to 34
            // must all exist in bows.
            for (int i = 0; i < 35; i++) bows[i].GetComponent<BowScript>().bowUI.GetComponent<Image>().sprite = new Sprite { name = "bow" + i };
            // Five pages with five values. The outfit store below passes three pages with three
            // values, so the array length follows the page count.
            Scroll(bowStore, 5, new[] { 200, 400, 600, 800, 1000 });
            ui.bowParentSelectedBowStore = Ui("bowParentSelectedBowStore", bowStore.transform).transform;
            ui.arrowParentSelectedBowStore = Ui("arrowParentSelectedBowStore", bowStore.transform).transform;
            Ui("selectedBow", ui.bowParentSelectedBowStore, typeof(Image));
            Ui("selectedArrow", ui.arrowParentSelectedBowStore, typeof(Image));
            ui.animBowSelectedBowStore = SpineFigure("animBowSelectedBowStore", bowStore.transform).GetComponent<Animator>();
            // The info object is created inactive and then fetched again by name. Transform.Find
            // also finds inactive children.
            Ui("infoObjBowStorePanel", bowStore.transform, typeof(InfoCharStoreUI)).SetActive(false);
            ui.infoObjBowStorePanel = bowStore.transform.Find("infoObjBowStorePanel").gameObject;

            GameObject outfitStore = Panel(ui, "outfitPanel", false, typeof(SuperScrollUI));
            ui.contentOutfitPanel = Ui("contentOutfitPanel", outfitStore.transform).transform;
            // Outfit slots start at 0 but outfit IDs start at 1. For example, p = 0 and j = 0 put
            // ID 1 in slot 0, and p = 2 and j = 5 put ID 18 in slot 17.
            var outfitItems = new AccessoryUI[20];
            for (int p = 0; p < 3; p++)
            {
                Transform page = Ui("OutfitPage" + p, ui.contentOutfitPanel).transform;
                for (int j = 0; j < 6; j++) outfitItems[p * 6 + j] = OutfitItem(page, p * 6 + j + 1);
            }
            // Slot 18 holds ID 19 (VIP) and slot 19 holds ID 20 (Noel). Neither gets a mission,
            // because OutfitItem only assigns missions up to ID 18.
            outfitItems[18] = OutfitItem(Ui("VipOutfitItem", ui.contentOutfitPanel).transform, 19);
            outfitItems[18].isVipAccess = true;
            outfitItems[19] = OutfitItem(Ui("NoelOutfitItem", ui.contentOutfitPanel).transform, 20);
            outfitItems[19].isNoel = true;
            ui.outfitUI = outfitItems.ToList();
            Scroll(outfitStore, 3, new[] { 300, 600, 900 });
            Ui("infoObjOutfitPanel", outfitStore.transform, typeof(InfoCharStoreUI)).SetActive(false);
            ui.infoObjOutfitPanel = outfitStore.transform.Find("infoObjOutfitPanel").gameObject;
        }

        /// <summary>
        /// Three mission kinds, each with three translations in a row: index kind * 3 is the first
        /// text of a kind and the next two follow it. Each text has one {0} placeholder for the
        /// target count.
        /// </summary>
        static string[] outfitMissions = { "Kill {0} enemies", "Убейте {0} врагов", "Töte {0} Gegner", "Make {0} headshots", "Сделайте {0} выстрелов в голову", "Triff {0} Mal den Kopf", "Shoot {0} arrows", "Выпустите {0} стрел", "Schieße {0} Pfeile" };

        /// <summary>
        /// Builds one store entry under parent with the bow's ID and name. Every entry's button
        /// gets the same tag.
        /// </summary>
        static BowUI BowItem(Transform parent, int id)
        {
            GameObject g = Ui("BowItem" + id, parent, typeof(BowUI));
            Ui("Button", g.transform, typeof(Image)).tag = "HetTenDep";
            BowUI b = g.GetComponent<BowUI>();
            b.ID = id;
            b.nameBow = bowNames[id];
            // The bow's character picture is built with no parent and handed to Host.Asset, rather
            // than placed under the item. Its sprite name is the bow's name.
            b.character = Picture(Host.Asset(Ui("BowCharacter" + id, null)), bowNames[id]).gameObject;
            b.lockColor = Color.gray;
            b.unLockColor = Color.white;
            b.unLockColorTxt = Color.yellow;
            return b;
        }

        /// <summary>
        /// id is 1-based and must be between 1 and 20, because the name comes from outfitNames[id -
        /// 1].
        /// </summary>
        static AccessoryUI OutfitItem(Transform parent, int id)
        {
            GameObject g = Ui("OutfitItem" + id, parent, typeof(AccessoryUI));
            Ui("Button", g.transform, typeof(Image)).tag = "HetTenDep";
            AccessoryUI a = g.GetComponent<AccessoryUI>();
            a.ID = id;
            a.nameOutfit = outfitNames[id - 1];
            a.lockColor = Color.gray;
            a.unLockColor = Color.white;
            if (id <= 18)
            {
                // The kind cycles with the ID: IDs 1, 2 and 3 give kinds 0, 1 and 2, and then the
                // cycle repeats. The mission enum value is kind + 1, so it is 1 to 3.
                int kind = (id - 1) % 3;
                a.missionToAchiveOutFit = (MissionToAchiveOutFit)(kind + 1);
                // Targets grow every three IDs: kind 2 uses steps of 50 and the others steps of
                // 10. For example, ID 4 gives 10 * (1 + 1) = 20, ID 3 gives 50 * 1 = 50, and ID 18
                // gives 50 * 6 = 300.
                a.valueMission = (kind == 2 ? 50 : 10) * (1 + (id - 1) / 3);
                a.contentMission1 = string.Format(outfitMissions[kind * 3], a.valueMission);
                a.contentMission2 = string.Format(outfitMissions[kind * 3 + 1], a.valueMission);
                a.contentMission3 = string.Format(outfitMissions[kind * 3 + 2], a.valueMission);
            }
            return a;
        }

        /// <summary>
        /// Fills a store panel's SuperScrollUI, partly through named-field Set and Get calls. The
        /// panel's child 0 must be its content object, which both contentScroll and the ScrollRect
        /// use.
        /// </summary>
        static void Scroll(GameObject panel, int pages, int[] prices)
        {
            SuperScrollUI s = panel.GetComponent<SuperScrollUI>();
            Set(s, "sizeX", 1200);
            // The same setup serves both stores; only the panel named "outfitPanel" is marked as
            // the outfit store.
            Set(s, "isOutfit", panel.name == "outfitPanel");
            Set(s, "contentScroll", (RectTransform)panel.transform.GetChild(0));
            // One scrollHorizontal entry is requested per page under a single scrollHorizontal
            // parent, so the page count here must match the pages built in StoreItems.
            Many(s, "scrollHorizontal", pages, Ui("scrollHorizontal", panel.transform).transform, true, typeof(Image));
            s.valueAccessory = prices;
            Set(s, "unlock", Ui("unlock", panel.transform, typeof(Image), typeof(Animator)));
            // The unlock object becomes a button that calls PressedUnlockBowBtn on the scroll
            // component. This is the same for both stores.
            OnClick(Get(s, "unlock"), s, "PressedUnlockBowBtn");
            Set(s, "valueUnlock", Ui("valueUnlock", panel.transform, typeof(Text)).GetComponent<Text>());
            s.randomSpin = Ui("randomSpin", panel.transform, typeof(Image), typeof(TweenUI));
            s.randomSpin.SetActive(false);
            s.scroll = panel.AddComponent<ScrollRect>();
            s.scroll.content = (RectTransform)panel.transform.GetChild(0);
            // The listener ignores the scroll value and calls the component's own handler, which
            // reads the state itself.
            s.scroll.onValueChanged.AddListener(v => s.OnValueScrollChanged());
            Set(s, "infoObj", Ui("infoObj", panel.transform));
        }

        // The Noel gifts: three timed gifts on the home screen, and a gift that falls in a level.
        static void NoelGifts(Transform main)
        {
            // The NoelManager is built with no parent. Its gift fields are filled by name, one
            // numbered set for each gift 1 to 3.
            NoelManager noel = Go("NoelManager", null, typeof(NoelManager)).GetComponent<NoelManager>();
            // Wait times for gifts 1, 2 and 3, read at minutes[i - 1]. For example, gift 2 gets
            // 10.
            int[] minutes = { 5, 10, 20 };
            for (int i = 1; i <= 3; i++)
            {
                Transform gift = Ui("noelGift" + i, main).transform;
                Set(noel, "giftAnim" + i, Ui("giftAnim" + i, gift, typeof(Spine.Unity.SkeletonGraphic)).GetComponent<Spine.Unity.SkeletonGraphic>());
                // Passes the gift number i as the argument, so each of the three buttons calls
                // PressedGiftBtnNoel with its own number.
                OnClick(Get(noel, "giftAnim" + i), noel, "PressedGiftBtnNoel", i);
                Set(noel, "timeGiftTxt" + i, Ui("timeGiftTxt" + i, gift, typeof(Text)).GetComponent<Text>());
                Set(noel, "giftTxt" + i, Ui("giftTxt" + i, gift, typeof(Text)).GetComponent<Text>());
                Set(noel, "timeGift" + i, minutes[i - 1]);
            }
            // The two markers sit 8 units up, at x = -4 and x = 4. Their positions are world
            // positions set after parenting.
            noel.minX = Go("giftMinX", noel.transform).transform;
            noel.minX.position = new Vector3(-4, 8, 0);
            noel.maxX = Go("giftMaxX", noel.transform).transform;
            noel.maxX.position = new Vector3(4, 8, 0);
            // The falling gift is a trigger with a 1.5 by 1.5 box under half gravity. It is tagged
            // Gift, and the trigger setting means it sends overlap events instead of colliding.
            noel.giftNoelPrefab = Host.Asset(Go("GiftNoel", null, typeof(GiftNoel), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer)));
            noel.giftNoelPrefab.tag = "Gift";
            noel.giftNoelPrefab.GetComponent<BoxCollider2D>().isTrigger = true;
            noel.giftNoelPrefab.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            noel.giftNoelPrefab.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            noel.prefabEffectGift = Effect("GiftExplosion");
        }

        /// <summary>
        /// Builds the in-level pieces under the campaign panel: heal and shield counters, the
        /// progress bar, the boss banner, the tutorial hand, and the row template for the black
        /// list.
        /// </summary>
        static void CharacterUi(UIManager ui)
        {
            Transform level = ui.modeCampainPanel.transform;
            ui.item = Ui("item", level).transform;
            ui.healImgModeCampainPanel = Picture(Ui("healImgModeCampainPanel", ui.item), "heal");
            ui.shieldImgModeCampainPanel = Picture(Ui("shieldImgModeCampainPanel", ui.item), "shield");
            ui.healTxtModeCampainPanel = Ui("healTxtModeCampainPanel", ui.item, typeof(Text)).GetComponent<Text>();
            ui.shieldTxtModeCampainPanel = Ui("shieldTxtModeCampainPanel", ui.item, typeof(Text)).GetComponent<Text>();
            ui.progressBarModeCampainPanel = Ui("progressBarModeCampainPanel", Ui("progressBarFrame", level).transform, typeof(Image)).GetComponent<Image>();
            // Filled images show their value as a fill fraction, so the progress and health bars
            // must use this type.
            ui.progressBarModeCampainPanel.type = Image.Type.Filled;
            ui.animBoss = Ui("animBoss", level, typeof(Animator), typeof(AudioSource));
            Picture(Ui("bossBanner", ui.animBoss.transform), "bossBanner");
            ui.nameBoss = Ui("nameBoss", ui.animBoss.transform, typeof(Text)).GetComponent<Text>();
            ui.healthBarModeCampainPanel = Ui("healthBarModeCampainPanel", ui.animBoss.transform, typeof(Image)).GetComponent<Image>();
            ui.healthBarModeCampainPanel.type = Image.Type.Filled;
            // The boss banner starts hidden. The tutorial's two hand objects are hidden in the
            // same way below.
            ui.animBoss.SetActive(false);
            ui.animTutorial = Ui("animTutorial", level, typeof(Animator), typeof(UIEffect), typeof(TutorialHand)).GetComponent<Animator>();
            TutorialHand hand = ui.animTutorial.GetComponent<TutorialHand>();
            // The tutorial hand moves between these two points, from x = -6 to x = -12 and
            // slightly down.
            hand.from = new Vector3(-6, 0, 0);
            hand.to = new Vector3(-12, -0.9f, 0);
            ui.tay0 = Ui("tay0", ui.animTutorial.transform);
            ui.tay1 = Ui("tay1", ui.animTutorial.transform);
            ui.tay0.SetActive(false);
            ui.tay1.SetActive(false);
            // The black-list row is a template passed to Host.Asset with no parent. Its children
            // are built in a fixed order, and the index lookups below depend on it.
            ui.contentBlackList = Host.Asset(Ui("BlackListRow", null, typeof(BlackListUI), typeof(AudioSource)));
            Transform row = Ui("Row", ui.contentBlackList.transform).transform;
            Ui("StickMan", row, typeof(AddOutfitStickMan)).GetComponent<AddOutfitStickMan>().skinPartsUI = new Image[0];
            Ui("BowParent", row);
            Ui("StampParent", row);
            // Child 2 of the row is StampParent, after StickMan (0) and BowParent (1). The stamp
            // starts at zero scale, so it is invisible until scaled up.
            Picture(Ui("Stamp", row.GetChild(2)), "stamp").transform.localScale = Vector3.zero;
            Ui("Name", row, typeof(Text));
            BlackListUI blu = ui.contentBlackList.GetComponent<BlackListUI>();
            // Child 0 of StampParent is the Stamp just created. This only holds while the children
            // are added in the order above.
            Set(blu, "defeatRect", (RectTransform)row.GetChild(2).GetChild(0));
            Set(blu, "anim", Ui("anim", ui.contentBlackList.transform, typeof(Animator)).GetComponent<Animator>());
        }

        // The placeholders Unity's loader made on the canvas go into the panel their field name belongs to.
        static readonly (string suffix, string panel)[] homes =
        {
            ("EndLoseGameModeCampain", "endLoseModeCampainPanel"), ("EndWinGameModeCampain", "endWinModeCampainPanel"),
            ("CompleteBlackListPanel", "completeBlackListPanel"), ("CompleteBlackList", "completeBlackListPanel"),
            ("EndgameModePvP", "endgamePvPPanel"), ("EndPvP", "endgamePvPPanel"), ("EndPvp", "endgamePvPPanel"),
            ("LoseGame", "endLoseModeCampainPanel"), ("LosePanel", "endLoseModeCampainPanel"), ("EndLose", "endLoseModeCampainPanel"),
            ("WinGame", "endWinModeCampainPanel"), ("WinPanel", "endWinModeCampainPanel"), ("EndWin", "endWinModeCampainPanel"),
            ("ModeCampainPanel", "modeCampainPanel"), ("ModeCampain", "modeCampainPanel"), ("Mode2Player", "mode2PlayerPanel"),
            ("GetNewWeaponPanel", "getNewWeaponPanel"), ("GetVideoRewardPanel", "getVideoRewardPanel"), ("WatchAdsBonusPanel", "watchAdsBonusPanel"),
            ("UpgradePanel", "upgradeBowPanel"), ("SettingPanel", "settingPanel"), ("Setting", "settingPanel"),
            ("BowStorePanel", "bowStorePanel"), ("BowStore", "bowStorePanel"), ("OutfitPanel", "outfitPanel"), ("OutFitPanel", "outfitPanel"),
            ("OutfitStore", "outfitPanel"), ("CoinStorePanel", "coinStorePanel"), ("CoinStore", "coinStorePanel"),
            ("VipAccessPanel", "vipAccessPanel"), ("BlackListPanel", "blackListPanel"), ("BlackList", "blackListPanel"),
            ("NotiPanel", "getNewWeaponPanel"), ("MainPanel", "mainPanel"), ("Main", "mainPanel"),
        };

        /// <summary>
        /// Exact placeholder names and the panel each belongs in. Arrange checks this table before
        /// the suffix table, so an exact name overrides any suffix it also ends with.
        /// </summary>
        static readonly Dictionary<string, string> named = new Dictionary<string, string>
        {
            { "goldTxtMainPanel", "goldPanel" }, { "goldMainPanel", "goldPanel" }, { "goldEffectMainPanel", "goldPanel" },
            { "newBowPanel", "getNewWeaponPanel" }, { "effectNewBow", "getNewWeaponPanel" }, { "nameNewWeapon", "getNewWeaponPanel" },
            { "animGetNewWeapon", "getNewWeaponPanel" }, { "newBowGetNewWeaponPanel", "getNewWeaponPanel" }, { "equip", "getNewWeaponPanel" },
            { "noThank", "getNewWeaponPanel" }, { "goldAddEffectGoldGift", "EffectGoldGiftPanel" }, { "effectGoldGoldGift", "EffectGoldGiftPanel" },
            { "animOutfit", "outfitPanel" }, { "outfitOutFitPanel", "outfitPanel" }, { "animEndWinGame", "endWinModeCampainPanel" },
            { "nextLevel", "endWinModeCampainPanel" }, { "crushYourEnemyTotally", "endWinModeCampainPanel" }, { "fxWin", "endWinModeCampainPanel" },
            { "startHintFire1", "modeCampainPanel" }, { "endHintFire1", "modeCampainPanel" },
            { "lineHintFire1", "modeCampainPanel" }, { "startHintFire2", "mode2PlayerPanel" }, { "endHintFire2", "mode2PlayerPanel" },
            { "lineHintFire2", "mode2PlayerPanel" }, { "howToPlay", "modeCampainPanel" }, { "killHim", "modeCampainPanel" },
            { "continueTitle", "revivePanel" }, { "continueBtn", "revivePanel" }, { "noThankBtn", "revivePanel" }, { "time", "revivePanel" },
            { "modeCampain", "mainPanel" }, { "mode2Player", "mainPanel" }, { "vipMain", "mainPanel" }, { "outfitMain", "mainPanel" },
            { "bowStoreMain", "mainPanel" }, { "coinStoreMain", "mainPanel" }, { "blackListMain", "mainPanel" }, { "iconStarterPack", "mainPanel" },
            { "iconNoelPack", "mainPanel" }, { "watchAdsBonusIcon", "mainPanel" }, { "noticeBowStore", "mainPanel" }, { "noticeOutfitStore", "mainPanel" },
            { "vipHelmet", "vipAccessPanel" }, { "dailyGift", "vipAccessPanel" }, { "money", "vipAccessPanel" }, { "removeAds", "vipAccessPanel" },
            { "startForFree", "vipAccessPanel" }, { "infoArmor", "vipAccessPanel" }, { "infoDailyGift", "vipAccessPanel" }, { "infoMoney", "vipAccessPanel" },
            { "infoRemoveAds", "vipAccessPanel" }, { "getAReward", "completeBlackListPanel" }, { "spinAgain", "completeBlackListPanel" },
            { "titleCompletBlackList", "completeBlackListPanel" }, { "bowCompleteBlackList", "completeBlackListPanel" },
            { "coinFromTrade", "completeBlackListPanel" }, { "coinToTrade", "completeBlackListPanel" }, { "bowFromTrade", "completeBlackListPanel" },
            { "bowToTrade", "completeBlackListPanel" }, { "bowToTradeParent", "completeBlackListPanel" }, { "spinCompleteBlackList", "completeBlackListPanel" },
            { "dailyReward", "dailyBonusPanel" }, { "comeBackDailyToGiftBetterReward", "dailyBonusPanel" }, { "day1", "dailyBonusPanel" },
            { "day2", "dailyBonusPanel" }, { "day3", "dailyBonusPanel" }, { "day4", "dailyBonusPanel" }, { "day5", "dailyBonusPanel" },
            { "ok", "dailyBonusPanel" }, { "sound", "settingPanel" }, { "music", "settingPanel" }, { "control", "settingPanel" },
            { "language", "settingPanel" }, { "restorePurchase", "settingPanel" }, { "onSound", "settingPanel" }, { "onMusic", "settingPanel" },
            { "offSound", "settingPanel" }, { "offMusic", "settingPanel" }, { "setting", "settingPanel" }, { "unLockRandom", "bowStorePanel" },
            { "coinStorePanel", "coinStorePanel" }, { "player1EndPvP", "endgamePvPPanel" }, { "player2EndPvP", "endgamePvPPanel" },
            { "scorePlayer1TxtMode2Player", "mode2PlayerPanel" }, { "scorePlayer2TxtMode2Player", "mode2PlayerPanel" },
            { "timeMode2PlayerTxt", "mode2PlayerPanel" }, { "timeGiftTxt", "mainPanel" }, { "giftAnim", "mainPanel" }, { "beatMeIfYouCan", "mainPanel" },
            { "archer", "mainPanel" }, { "stickManAnim", "outfitPanel" }, { "progressDmgOutfit", "outfitPanel" }, { "progressHpOutfit", "outfitPanel" },
            { "takePhotoAnim", "takePhotoPanel" }, { "endgamePvPAnim", "endgamePvPPanel" }, { "daysFreeTrialThen0000PerWeek", "vipAccessPanel" },
            { "list", "blackListPanel" }, { "progressDamageOutfitStore", "outfitPanel" }, { "progressHpOutfitStore", "outfitPanel" },
            { "progressDamageBowStore", "bowStorePanel" }, { "progressHealthBowStore", "bowStorePanel" }, { "amountArrowBowStore", "bowStorePanel" },
            { "bowDailyBonus", "dailyBonusPanel" }, { "coinDailyBonus", "dailyBonusPanel" }, { "okBtn", "dailyBonusPanel" },
            { "iconDailyMission", "mainPanel" }, { "haveGiftMission", "mainPanel" }, { "skeletonGraphicGetGiftPanel", "GetGiftDailyMissionPanel" },
        };

        // The on/off labels stand inside the switch each shows (index 0 is shown while the setting is on).
        static readonly Dictionary<string, string> switches = new Dictionary<string, string>
        {
            { "onSound", "soundSettingPanel0" }, { "offSound", "soundSettingPanel1" }, { "onMusic", "musicSettingPanel0" }, { "offMusic", "musicSettingPanel1" },
        };

        // A Button whose onClick calls target.method(arg), as the scene file sets it; cover: the image the game turns on over it.
        public sealed class Tap { public Button button; public Component target; public string method; public object arg; public GameObject cover; }
        /// <summary>
        /// Each OnClick call appends one entry, in wiring order. Gift, mission and store buttons
        /// are recorded here together with their target, method and argument.
        /// </summary>
        public static readonly List<Tap> Taps = new List<Tap>();

        /// <summary>
        /// obj may be a GameObject or a Component on one. The method is looked up by name once,
        /// when the button is wired. GetMethod with only a name finds public methods only.
        /// </summary>
        static void OnClick(object obj, Component target, string method, object arg = null, GameObject cover = null)
        {
            Button b = Add<Button>(obj as GameObject ?? ((Component)obj).gameObject);
            MethodInfo m = target.GetType().GetMethod(method);
            // The method is invoked with arg as its only argument, or with no arguments when arg
            // is null. arg is a parameter, so each call keeps its own value; in a loop, every
            // button keeps its own index.
            b.onClick.AddListener(() => m.Invoke(target, arg == null ? null : new[] { arg }));
            Taps.Add(new Tap { button = b, target = target, method = method, arg = arg, cover = cover });
        }

        // The buttons whose objects the game greys out, hides or covers through its own fields.
        static readonly (string field, string method)[] uiButtons =
        {
            ("upgradeBtnBowStore", "PressedUpgraBowBowStore"), ("infoUpgradeBtnBowStore", "PressedUpgraBowBowStore"),
            ("upgradeBtnOutfitStore", "PressedUpgradeOutfitStore"), ("healImgModeCampainPanel", "PressedHealBtnModeCampain"),
            ("shieldImgModeCampainPanel", "PressedShieldBtnModeCampain"), ("raycastWatchAdsBonusPanel", "PressedWatchAdsBonusBtn"),
            ("watchAdsBonusIcon", "PressedWatchAdsBonusMainPanel"), ("watchAdsBonusIconWinPanel", "PressedWatchAdsBonusMainPanel"),
            ("watchAdsBonusIconLosePanel", "PressedWatchAdsBonusMainPanel"), ("leftBtnWatchAdsBonusPanel", "PressedLeftBtnWatchAdsBonusPanel"),
            ("rightBtnWatchAdsBonusPanel", "PressedRightBtnWatchAdsBonusPanel"), ("watchAdsBowStorePanel", "PressedWatchVideoBowStorePanel"),
            ("watchAdsOutfitPanel", "PressedWatchVideooutfitPanel"), ("watchAdsWinGame", "PressedAdsBtnWinGameModeCampain"),
            ("watchAdsLoseGame", "PressedAdsBtnLoseGameModeCampain"), ("spinAgain", "PressedSpinAgainCompleteBlackListPanel"),
            ("claimCompleteBlackList", "PressedClaimBtnCompleteBlackList"), ("rewardBtnBlackList", "PressedRewardBlackListPanel"),
            ("iconStarterPack", "OnStartStarterPackPanel"), ("iconNoelPack", "PressedNoelPackBtnMainPanel"),
            ("vipAccessMainPanel", "PressedVipAccessBtnMainPanel"), ("vipAccessSettingPanel", "PressedVipAccessBtnSettingPanel"),
        };

        /// <summary>
        /// Runs after Arrange has placed the placeholders. It wires the named UIManager, daily and
        /// revive buttons, makes four of them visible, and moves labels and pictures into the
        /// objects that hold them.
        /// </summary>
        static void Buttons(UIManager ui, LanguageManager lm, DailyBonusManager daily)
        {
            // Each field is fetched by name from UIManager. Several fields share one method, such
            // as the two upgrade buttons of the bow store.
            foreach (var (field, method) in uiButtons) OnClick(Get(ui, field), ui, method);
            foreach (GameObject shown in new[] { ui.iconStarterPack, ui.iconNoelPack, ui.vipAccessMainPanel, ui.claimCompleteBlackList }) shown.SetActive(true);
            // The claim button is moved under the spin object. SetParent with false keeps its
            // local position, rotation and scale relative to the new parent.
            ui.claimCompleteBlackList.transform.SetParent(ui.spinCompleteBlackList.transform, false);
            OnClick(daily.okBtn, daily, "GetGiftDaily");
            OnClick(daily.rewardBtn, daily, "PressedRewardButton");
            OnClick(Ui("claimGiftDailyMission", daily.GetGiftDailyMissionPanel.transform, typeof(Image)), daily, "PressedClaimGiftDailyMission");
            // Six mission buttons, each passing its index 0 to 5. The matching get-gift button is
            // recorded as the cover that the game turns on over it.
            for (int i = 0; i < 6; i++) OnClick(daily.unLockMission[i], daily, "PressedGetGoldMission", i, daily.btnGetGiftMission[i].gameObject);
            ReviveController revive = ui.revivePanel.GetComponent<ReviveController>();
            OnClick(revive.noThankBtn, revive, "NoThanksBtn");
            // Each label sits inside its button.
            lm.vipMain.transform.SetParent(ui.vipAccessMainPanel.transform, false);
            // These labels were first placed in their panels by Arrange and are moved here one
            // step further, into their buttons.
            lm.noThankBtn.transform.SetParent(revive.noThankBtn.transform, false);
            lm.spinAgain.transform.SetParent(ui.spinAgain.transform, false);
            lm.getAReward.transform.SetParent(ui.claimCompleteBlackList.transform, false);
            lm.ok.transform.SetParent(daily.okBtn.transform, false);
            // The daily bonus: each day's gift holds its label and check mark; the coin is a picture.
            for (int i = 0; i < 5; i++)
            {
                ((Text)Get(lm, "day" + (i + 1))).transform.SetParent(daily.gift[i].transform, false);
                // Day i + 1 uses gift[i], so day1 goes into gift[0]. The five days require five
                // gifts and five check marks.
                daily.check[i].transform.SetParent(daily.gift[i].transform, false);
            }
            Picture(daily.coinDailyBonus, "coin");
            // The trade offered after the spin: what the spin gave (coins or bow) for what an ad gives (coins or bow).
            foreach (GameObject coin in new[] { ui.coinFromTrade, ui.coinToTrade }) Picture(coin, "coin");
            // All four parts of the trade go under one trade object. The bow being offered then
            // goes inside its own parent.
            foreach (Transform part in new[] { ui.coinFromTrade.transform, ui.bowFromTrade, ui.bowToTradeParent, ui.coinToTrade.transform })
                part.SetParent(ui.tradeCompleteBlackList.transform, false);
            ui.bowToTrade.SetParent(ui.bowToTradeParent, false);
            // The coin store opens on its coin packs; the item packs are on the other tab.
            foreach (GameObject shown in new[] { ui.coinTabCoinStore, ui.itemTabShadowCoinStore, ui.scrollCoinCoinStore }) shown.SetActive(true);
            // The first five packs go into the coin scroll and the rest into the item scroll. For
            // example, index 4 is a coin pack and index 5 is an item pack. Each picture is named
            // after its entry in consumables.
            for (int i = 0; i < consumables.Length; i++) Picture(Ui("pack" + i, (i < 5 ? ui.scrollCoinCoinStore : ui.scrollItemCoinStore).transform), consumables[i]);
        }

        /// <summary>
        /// Records the canvas children that exist now, treating them as the panels. The placing and
        /// button wiring are left to Host.AfterFill, which runs Arrange and then Buttons.
        /// </summary>
        static void Arrange(UIManager ui, LanguageManager lm, DailyBonusManager daily)
        {
            var panels = new Dictionary<string, Transform>();
            // Panels are keyed by object name; if two children share a name, the later one wins.
            foreach (Transform t in canvas) panels[t.name] = t;
            Host.AfterFill = () =>
            {
                Arrange(panels);
                Buttons(ui, lm, daily);
            };
        }

        /// <summary>
        /// Moves each loose child of the canvas, and of its DailyBonusManager, into the panel its
        /// name picks. Children listed as panels are left where they are.
        /// </summary>
        static void Arrange(Dictionary<string, Transform> panels)
        {
            // DailyBonusManager must be a direct child of the canvas. Otherwise daily is null and
            // enumerating its children fails.
            Transform daily = canvas.Find("DailyBonusManager");
            // The children are copied to a list first, because moving them while enumerating the
            // live child list would change that list during the loop.
            foreach (Transform t in canvas.Cast<Transform>().Concat(daily.Cast<Transform>()).ToList())
            {
                if (panels.ContainsValue(t)) continue;
                // Lookup order: the exact name, then the first matching suffix in homes' order,
                // then dailyMissionPanel for children of the daily manager. Earlier suffixes win,
                // so vipAccessMainPanel matches "MainPanel" before the shorter "Main". With no
                // match, FirstOrDefault yields a null panel.
                string home = named.TryGetValue(t.name, out string h) ? h : homes.FirstOrDefault(x => t.name.EndsWith(x.suffix)).panel
                    ?? (t.parent == daily ? "dailyMissionPanel" : null);
                // If no panel is found, or the panel named is not one of the recorded ones, the
                // object stays where it was.
                if (home != null && panels.TryGetValue(home, out Transform panel)) t.SetParent(panel, false);
                // Any placeholder whose name starts with "progress" and that has an Image becomes
                // a filled bar, whether or not it was moved.
                if (t.name.StartsWith("progress") && t.GetComponent<Image>() != null) t.GetComponent<Image>().type = Image.Type.Filled;
            }
            // Find searches only direct children, so each label and its switch must already sit
            // directly under settingPanel. The labels get there through named in the loop above.
            foreach (var kv in switches) panels["settingPanel"].Find(kv.Key).SetParent(panels["settingPanel"].Find(kv.Value), false);
        }
    }
}
