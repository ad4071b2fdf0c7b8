/*
 * Checks in-app purchase handling against TestStore, where Reset leaves every product unpaid and
 * Pay marks one product as paid. Unpaid presses on each pack, coin and item button, and on
 * restore, must leave every reward pref at its starting value. Each paid-pack test presses its buy
 * button and checks the rewards written to prefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class PurchaseTests
    {
        [Fact]
        public void UnpaidPacksGiveNothing()
        {
            Player.StartPlayed();
            // With nothing paid, every buy below and restore must grant nothing and raise no host
            // errors, and the VIP panel stays open.
            TestStore.Reset();
            Player.Do("press UIManager.PressedVipAccessBtnMainPanel", "wait 4", "press UIManager.PressedGetVipAccessPanel",
                "press UIManager.PressedBuyNowStarterPackPanel", "press UIManager.PressedBuyNowNoelPackPanel", "press UIManager.PressedBuyCoinCoinStore 4",
                "press UIManager.PressedBuyItemCoinStore 2", "press UIManager.PressedRestoreBtnSettingPanel", "wait 1");
            Assert.Equal(0, PlayerPrefs.GetInt("IsVipAccess"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsStarterPack"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsNoelPack"));
            // CurOutfit stays -1 and BowUnlocked keeps only the starting bow 0.
            Assert.Equal(-1, PlayerPrefs.GetInt("CurOutfit"));
            Assert.Equal(new[] { 0 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Assert.Equal(0, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(0, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
            Assert.True(UIManager.instance.vipAccessPanel.activeSelf);
            Assert.Equal(0, Host.Errors);
        }

        [Fact]
        public void APaidCoinPackAddsItsGold()
        {
            Player.StartPlayed();
            // Coin store entry 1 is the paid 2250 pack. Gold, MaxGold and the home label all reach
            // 2250 from a start at zero.
            TestStore.Pay("coin2250_299");
            Player.Do("press UIManager.PressedCoinStoreMainPanel", "press UIManager.PressedBuyCoinCoinStore 1", "wait 1");
            Assert.Equal(2250, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(2250, PlayerPrefs.GetInt("MaxGold"));
            Assert.Equal("2250", UIManager.instance.goldTxtMainPanel.text);
        }

        [Fact]
        public void APaidVipPackGivesTheVipOutfitBowAndNoInterstitials()
        {
            Player.StartPlayed();
            TestStore.Pay("expert_package_499");
            Player.Do("press UIManager.PressedVipAccessBtnMainPanel", "press UIManager.PressedGetVipAccessPanel", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("IsVipAccess"));
            // The VIP pack sets outfit 18, unlocks bow 30 and makes CheckNoAds true.
            Assert.Equal(18, PlayerPrefs.GetInt("CurOutfit"));
            Assert.Contains(30, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Assert.True(UIManager.instance.CheckNoAds());
        }

        [Fact]
        public void APaidNoelPackGivesItsBowsOutfitGoldHealAndShield()
        {
            Player.StartPlayed();
            TestStore.Pay("christmast_pack_999");
            Player.Do("press UIManager.PressedNoelPackBtnMainPanel", "press UIManager.PressedBuyNowNoelPackPanel", "wait 1");
            // The Noel pack appends bows 32 and 33 after the starting bow 0 and equips bow 32 and
            // outfit 19. It adds 1500 gold, 8 heal and 7 shield to a save that starts at zero.
            Assert.Equal(new[] { 0, 32, 33 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Assert.Equal(32, PlayerPrefs.GetInt("CurBow"));
            Assert.Equal(19, PlayerPrefs.GetInt("CurOutfit"));
            Assert.Equal(1500, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(8, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(7, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(1, PlayerPrefs.GetInt("IsNoelPack"));
        }
    }
}
