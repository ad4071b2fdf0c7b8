using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class BridgeTests
    {
        [Fact]
        public void ARewardedAdReachesItsRewardThroughTheBridge()
        {
            Player.Start();
            Player.Do("press UIManager.PressedWatchVideoBowStorePanel", "wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
            Assert.Equal("+70", UIManager.instance.goldAddEffectGoldGift.text);
        }

        [Fact]
        public void APurchaseOnTheUnpaidStoreGivesNothing()
        {
            Player.Start();
            TestStore.Reset();
            Player.Do("press UIManager.PressedBuyCoinCoinStore 4", "press UIManager.PressedBuyItemCoinStore 2", "wait 1");
            Assert.Equal(0, GameController.instance.gold);
            Assert.Equal(0, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(0, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
        }

        [Fact]
        public void AnInterstitialStartsTheLevelWhenItCloses()
        {
            Player.Start();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 0.1");
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
            Assert.NotNull(Manager.instance.player1);
        }
    }
}
