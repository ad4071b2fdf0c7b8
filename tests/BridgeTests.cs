using UnityEngine;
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
        public void AnInterstitialStartsTheLevelWhenItCloses()
        {
            Player.Start();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 0.1");
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
            Assert.NotNull(Manager.instance.player1);
        }
    }
}
