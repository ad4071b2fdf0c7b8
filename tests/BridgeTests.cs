/*
 * Checks two paths through the ad bridge. A rewarded video from the bow store must count one
 * watched ad and show its +70 gold gift. A campaign level must start whether or not the
 * interstitial before it is shown, and that interstitial is logged only for a non-VIP save.
 */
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
            Player.Do("press UIManager.PressedBowStoreBtnMainPanel", "press UIManager.PressedWatchVideoBowStorePanel", "wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
            Assert.Equal("+70", UIManager.instance.goldAddEffectGoldGift.text);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void TheLevelStartsWhenTheInterstitialClosesAndAVipPlayerSeesNone(int vip, bool shown)
        {
            Player.StartPlayed();
            PlayerPrefs.SetInt("IsVipAccess", vip);
            Player.Restart();
            var said = new System.IO.StringWriter();
            // Host output goes to a StringWriter and is put back before the asserts, so the
            // interstitial log line can be searched in it.
            Application.Out = said;
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 0.1");
            Application.Out = System.Console.Out;
            Assert.Equal(shown, said.ToString().Contains("ad: admob interstitial"));
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
            Assert.NotNull(Manager.instance.player1);
        }
    }
}
