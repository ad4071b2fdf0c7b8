using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BlackListTests
    {
        [Fact]
        public void TheListShowsTheBlocksBossesAndStampsTheBeatenOnes()
        {
            // Starting at level 2 means only the first block's first boss is beaten, which the
            // stamp checks below rely on.
            Player.StartPlayed(2);
            Player.Do("press UIManager.PressedBlackListBtnMainPanel", "wait 3");
            Transform rows = UIManager.instance.contentParentBlackList;
            Assert.Equal(3, rows.childCount);
            // Each row's name text is found by child position, so reordering the row prefab's
            // children breaks this test.
            Assert.Equal(new[] { "Knight", "Viking", "Ninja" }, rows.Cast<Transform>().Select(r => r.GetChild(0).GetChild(3).GetComponent<UnityEngine.UI.Text>().text));
            // Only the first row's stamp shows, because level 1 is the only one of the block
            // already won.
            Assert.True(rows.GetChild(0).GetChild(0).GetChild(2).gameObject.activeSelf);
            Assert.False(rows.GetChild(1).GetChild(0).GetChild(2).gameObject.activeSelf);
        }

        // Level 3 ends the first block (1..3); the saved pref decides the way the game takes after the session's first win.
        static void WinTheBlocksLastLevel(string pref, int value)
        {
            Player.StartPlayed(3);
            PlayerPrefs.SetInt(pref, value);
            Player.Restart();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            Player.WinLevel();
        }

        [Fact]
        public void BeatingTheBlocksLastBossSpinsToAGiftAndDealsANewBlock()
        {
            // IsFirstGetGift set to 1 is what leads this win into the block completion.
            WinTheBlocksLastLevel("IsFirstGetGift", 1);
            int gold = GameController.instance.gold;
            Player.Do("wait 4");
            Assert.True(UIManager.instance.completeBlackListPanel.activeSelf);
            // After the block of levels 1 to 3, the next block is levels 4 to 6, and its boss
            // outfits are 3, 4 and 5.
            Assert.Equal(4, PlayerPrefs.GetInt("StartLv"));
            Assert.Equal(6, PlayerPrefs.GetInt("EndLv"));
            Assert.Equal(new[] { 3, 4, 5 }, PlayerPrefsX.GetIntArray("OutfitBoss"));
            // The first refresh is free and uses up IsFreeRefresh, so the button turns into the
            // watch-ads one.
            Player.Do("press UIManager.PressedRefreshBtnCompleteBlackListPanel");
            Assert.Equal(1, PlayerPrefs.GetInt("IsFreeRefresh"));
            Assert.True(UIManager.instance.watchAdsRefreshCompleteBlackList.activeSelf);
            Player.Do("press UIManager.PressedRefreshBtnCompleteBlackListPanel", "wait 6");
            // The ad-paid refresh still leaves WatchAds at 0; only the spin-again below counts an
            // ad.
            Assert.Equal(0, PlayerPrefs.GetInt("WatchAds"));
            Assert.True(UIManager.instance.tradeCompleteBlackList.activeSelf);
            Player.Do("press UIManager.PressedNoTrade", "wait 3");
            // The gift is random, so either gold rose or a new weapon was offered.
            Assert.True(GameController.instance.gold > gold || UIManager.instance.getNewWeaponPanel.activeSelf);
            Assert.True(UIManager.instance.backCompleteBlackList.activeSelf);
            Player.Do("press UIManager.PressedSpinAgainCompleteBlackListPanel", "wait 0.5");
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
            Assert.True(UIManager.instance.isRandomGift);
            Player.Do("wait 3", "press UIManager.PressedBackBtnCompleteBlackListPanel");
            Assert.False(UIManager.instance.completeBlackListPanel.activeSelf);
            Assert.Equal(0, Host.Errors);
        }

        [Fact]
        public void AfterTheFiveDayBonusTheBlocksLastWinStillOpensItsCompletion()
        {
            // Day 5 is the five-day bonus; the completion panel and the new block must still
            // follow.
            WinTheBlocksLastLevel("Day", 5);
            Player.Do("wait 1");
            Assert.True(UIManager.instance.completeBlackListPanel.activeSelf);
            Assert.Equal(4, PlayerPrefs.GetInt("StartLv"));
        }
    }
}
