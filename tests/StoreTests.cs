/*
 * Exercises the bow and outfit stores. StartWith seeds gold and the owned-bow list, then restarts
 * so that the game loads them. Each test then buys, drags, upgrades or equips through Player.Do
 * and checks the saved gold and arrays. It also checks the bow or hp that the next campaign round
 * uses. Prices and damage are checked as concrete numbers worked out from the starting gold.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Writes gold through ObscuredPrefs and BowUnlocked as a comma-separated string, then
        /// restarts so the game reads both on load. By default only bow 0 is owned.
        /// </summary>
        static void StartWith(int gold, string bows = "0")
        {
            Player.StartPlayed();
            ObscuredPrefs.SetInt("Gold", gold);
            PlayerPrefs.SetString("BowUnlocked", bows);
            Player.Restart();
        }

        [Fact]
        public void ABowBoughtWithGoldIsEquippedAndTheNextLevelUsesIt()
        {
            StartWith(1000);
            // The five-second wait lets the unlock finish before the new-weapon panel is checked.
            Player.Do("press UIManager.PressedBowStoreBtnMainPanel", "press SuperScrollUI.PressedUnlockBowBtn", "wait 5");
            Assert.True(UIManager.instance.getNewWeaponPanel.activeSelf);
            // The bow that was bought is read back as the last entry of bowUnlockeds, because the
            // test does not assume which id it is.
            int bought = UIManager.instance.bowUnlockeds.Last();
            // 1000 - 800 = 200 gold for a first-page bow.
            Assert.Equal(800, ObscuredPrefs.GetInt("Gold"));
            Player.Do("press UIManager.PressedEquipGetNewWeaponPanel");
            Assert.Equal(bought, PlayerPrefs.GetInt("CurBow"));
            Assert.Contains(bought, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Player.Do("press UIManager.PressedBackBtnBowStorePanel", "press UIManager.PressedModeCampainBtnMainPanel", "wait 0.5");
            // The equipped bow is spawned as an instance of its prefab, so its name is Bow, then
            // the id, then (Clone).
            Assert.Equal("Bow" + bought + "(Clone)", Manager.instance.player1.bow.name);
        }

        [Fact]
        public void DraggingTheStoreTurnsToTheNextPageWhoseBowsCostMore()
        {
            StartWith(1000);
            // A drag from x 900 to x 600 at y 360, followed by one second, should settle the
            // content at x -1200, which is the next page.
            Player.Do("press UIManager.PressedBowStoreBtnMainPanel", "drag 900 360 600 360", "wait 1");
            Assert.Equal(-1200, UIManager.instance.contentBowStorePanel.GetComponent<RectTransform>().anchoredPosition.x, 1);
            Player.Do("press SuperScrollUI.PressedUnlockBowBtn", "wait 5");
            int bought = UIManager.instance.bowUnlockeds.Last();
            // Bows 6 to 11 lie on that page, and 1000 - 600 = 400 gold, twice the first-page
            // price.
            Assert.InRange(bought, 6, 11);
            Assert.Equal(600, ObscuredPrefs.GetInt("Gold"));
        }

        [Fact]
        public void TooLittleGoldBuysNothing()
        {
            // 150 gold is below the 200 price, so the unlock must leave gold, the panel and
            // BowUnlocked unchanged.
            StartWith(150);
            Player.Do("press UIManager.PressedBowStoreBtnMainPanel", "press SuperScrollUI.PressedUnlockBowBtn", "wait 5");
            Assert.False(UIManager.instance.getNewWeaponPanel.activeSelf);
            Assert.Equal(150, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(new[] { 0 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
        }

        [Fact]
        public void ThreeSparePiecesUpgradeTheBowByThirtyPercentDamage()
        {
            // Four entries of bow 0 mean three spare copies beyond the one owned, shown as 3/3
            // pieces.
            StartWith(0, "0,0,0,0");
            Player.Do("press UIManager.PressedBowStoreBtnMainPanel");
            Assert.Equal("3/3", UIManager.instance.pieceBowBowStore.text);
            // The damage bar starts at 1/25, which is 0.04, checked to three decimals.
            Assert.Equal(1 / 25f, UIManager.instance.progressDmgBowStore.fillAmount, 3);
            // The upgrade uses up the pieces, so BowLevel[0] becomes 1 and BowUnlocked drops back
            // to just 0.
            Player.Do("press UIManager.PressedUpgraBowBowStore");
            Assert.Equal(1, PlayerPrefsX.GetIntArray("BowLevel")[0]);
            Assert.Equal(new[] { 0 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Assert.True(UIManager.instance.upgradeBowPanel.activeSelf);
            Player.Do("press UIManager.PressedBackBtnBowStorePanel", "press UIManager.PressedModeCampainBtnMainPanel", "wait 0.5");
            // Level 1 gives damage 1.3, checked to three decimals.
            Assert.Equal(1.3f, Manager.instance.player1.bow.damage, 3);
        }

        [Fact]
        public void AnOlderSaveWithFewerBowsAndOutfitsKeepsTheirLevels()
        {
            Player.StartPlayed();
            // Arrays shorter than the current item count, as an older save would hold.
            PlayerPrefsX.SetIntArray("BowLevel", new[] { 2, 0, 1 });
            PlayerPrefsX.SetIntArray("OutfitLevel", new[] { 1 });
            Player.Restart();
            Assert.Equal(new[] { 2, 0, 1 }, PlayerPrefsX.GetIntArray("BowLevel").Take(3));
            // On load the array is grown to 35 entries, and the first three values are kept.
            Assert.Equal(35, PlayerPrefsX.GetIntArray("BowLevel").Length);
            Assert.Equal(1, PlayerPrefsX.GetIntArray("OutfitLevel")[0]);
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 0.5");
            // Bow 0 at level 2 deals 1.6, and level 1 above dealt 1.3, so each level adds 0.3.
            Assert.Equal(1.6f, Manager.instance.player1.bow.damage, 3);
        }

        [Fact]
        public void AnOutfitBoughtWithGoldIsWornAndUpgraded()
        {
            StartWith(2000);
            Player.Do("press UIManager.PressedOutFitBtnMainPanel", "press SuperScrollUI.PressedUnlockBowBtn", "wait 5");
            Assert.True(UIManager.instance.getNewWeaponPanel.activeSelf);
            // The ids in outfitUnlockeds are one higher than the index used by CurOutfit and
            // outfitOfPlayers, which is why 1 is subtracted.
            int outfit = UIManager.instance.outfitUnlockeds.Last() - 1;
            Player.Do("press UIManager.PressedEquipGetNewWeaponPanel");
            Assert.Equal(outfit, PlayerPrefs.GetInt("CurOutfit"));
            int cost = Manager.instance.outfitOfPlayers[outfit].outfit.GetComponent<OufitController>().costUpgrade;
            Player.Do("press UIManager.PressedUpgradeOutfitStore", "wait 1");
            Assert.Equal(1, PlayerPrefsX.GetIntArray("OutfitLevel")[outfit]);
            // 2000 - 1700 = 300 for the outfit, and then the upgrade cost read from its
            // OufitController is subtracted.
            Assert.Equal(1700 - cost, ObscuredPrefs.GetInt("Gold"));
            Player.Do("press UIManager.PressedBackBtnOutFitPanel", "press UIManager.PressedModeCampainBtnMainPanel", "wait 0.5");
            PlayerController p = Manager.instance.player1;
            // The expected hp is 10, plus the outfit's hpAdded, plus 2, checked after the level-1
            // upgrade.
            Assert.Equal(10 + Manager.instance.outfitOfPlayers[outfit].outfit.GetComponent<OufitController>().hpAdded + 2, p.hp);
            Assert.NotNull(p.helmet);
        }
    }
}
