/*
 * Drives campaign levels end to end through Player's command strings: winning by repeated aimed
 * drags, dying and then declining or accepting a revival, the first-run tutorial, a bomb bow, and
 * the heal and shield buttons. Each test starts a fresh save, sets prefs and restarts so the game
 * reads them. It then presses UI handlers and advances simulated time with wait commands before
 * checking prefs, panels and live objects.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CampaignTests
    {
        [Fact]
        public void DragsKillTheEnemiesAndTheBossAndWinTheLevel()
        {
            Player.StartPlayed();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            Player.WinLevel();
            Assert.True(UIManager.instance.endWinModeCampainPanel.activeSelf);
            // Winning level 1 must save Level 2, while the win panel still names Level 1, the
            // level just played.
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.True(GameController.instance.gold > 0);
            Assert.Equal(GameController.instance.gold, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(1, PlayerPrefs.GetInt("PlayModeCampainNTime"));
            Assert.Contains("levelTxtEndWinGameModeCampain \"Level 1\"", Player.Do("show"));
            Player.Do("press UIManager.PressedHomeWinGameModeCampain");
            Assert.Contains("levelTxtMainPanel \"Level 2\"", Player.Do("show"));
            Assert.Equal(0, Host.Errors);
        }

        [Fact]
        public void AKilledPlayerIsOfferedARevivalThenNoThanksLosesTheLevel()
        {
            Player.StartPlayed(25);
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            // One hit point makes the next enemy hit fatal; the loop then waits up to 120
            // simulated seconds for the revive panel to open.
            Manager.instance.player1.curHp = 1;
            for (int i = 0; i < 120 && !UIManager.instance.revivePanel.activeSelf; i++) Player.Do("wait 1");
            Assert.True(Manager.instance.isRevive);
            // The no-thanks button is checked only after three more seconds, so it need not be
            // visible as soon as the panel opens.
            Player.Do("wait 3");
            Assert.True(UIManager.instance.revivePanel.GetComponent<ReviveController>().noThankBtn.activeSelf);
            Player.Do("press ReviveController.NoThanksBtn");
            Assert.True(UIManager.instance.endLoseModeCampainPanel.activeSelf);
            // The lose panel's cross-promotion banner is identified by its texture width of 9.
            Assert.Equal(9, CrossPromotionManager.instance.sprBannerLoseGame.sprite.texture.width);
            Assert.True(CrossPromotionManager.instance.sprBannerLoseGame.transform.parent.gameObject.activeInHierarchy);
            Assert.Equal(StateGame.EndGame, GameController.instance.stateGame);
            // A loss leaves the saved level at 25, and the restart below must bring back a living
            // player in a running game.
            Assert.Equal(25, PlayerPrefs.GetInt("Level"));
            Assert.Equal(1, PlayerPrefs.GetInt("PlayModeCampainNTime"));
            Player.Do("press UIManager.PressedRestartLoseGameModeCampain", "wait 0.5");
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
            Assert.False(Manager.instance.player1.isDie);
        }

        [Fact]
        public void ARewardedAdRevivesThePlayerBehindAShield()
        {
            Player.StartPlayed(25);
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            PlayerController dead = Manager.instance.player1;
            dead.curHp = 1;
            for (int i = 0; i < 120 && !UIManager.instance.revivePanel.activeSelf; i++) Player.Do("wait 1");
            Player.Do("press ReviveController.PressedReviveBtn", "wait 0.1");
            Assert.False(UIManager.instance.revivePanel.activeSelf);
            // Revival puts a new PlayerController in player1 instead of reviving the old one, so
            // the dead reference must differ from it.
            Assert.NotSame(dead, Manager.instance.player1);
            Assert.True(Manager.instance.player1.isShield);
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
        }

        [Fact]
        public void TheTutorialHandShootsTheFirstArrowAndEndsTheTutorial()
        {
            Player.Start();
            // Player.Start, unlike StartPlayed, leaves IsPlayTutorial unset, so the tutorial hand
            // plays and must hit the enemy within five seconds.
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 5");
            Assert.Equal(1, PlayerPrefs.GetInt("IsPlayTutorial"));
            Assert.True(Player.Target().curHp < Player.Target().hp);
        }

        [Fact]
        public void ABombBowsTwinArrowsHitAndBlastTheEnemy()
        {
            Player.StartPlayed();
            // The bow is unlocked and equipped through prefs before the restart that loads them.
            PlayerPrefs.SetString("BowUnlocked", "0,17");
            PlayerPrefs.SetInt("CurBow", 17);
            Player.Restart();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            StickMan enemy = Player.Target();
            // The aim point is one unit below bodyPart[1], the same point that WinLevel uses.
            Player.Do(Player.AimAt(enemy.bodyPart[1].transform.position + Vector3.down), "wait 2");
            Assert.True(enemy.isDie);
            Assert.Equal(0, Host.Errors);
        }

        /// <summary>
        /// Row 1: two of each in stock are used, leaving one of each and gold at 0. Row 2: with no
        /// stock, 250 gold buys both at 100 each, leaving 50. Row 3: 50 gold buys neither, so hp
        /// stays 3, there is no shield and gold stays 50.
        /// </summary>
        [Theory]
        [InlineData(2, 0, 1, 0)]
        [InlineData(0, 250, 0, 50)]
        [InlineData(0, 50, 0, 50)]
        public void HealAndShieldUseTheStockElseAHundredGold(int stock, int gold, int stockLeft, int goldLeft)
        {
            Player.StartPlayed();
            PlayerPrefs.SetInt("Heal", stock);
            PlayerPrefs.SetInt("Shield", stock);
            ObscuredPrefs.SetInt("Gold", gold);
            Player.Restart();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            PlayerController p = Manager.instance.player1;
            p.curHp = 3;
            Player.Do("press UIManager.PressedHealBtnModeCampain", "press UIManager.PressedShieldBtnModeCampain", "wait 0.5");
            bool used = stock > 0 || gold >= 100;
            Assert.Equal(used ? p.hp : 3, p.curHp);
            Assert.Equal(used, p.isShield);
            Assert.Equal(stockLeft, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(stockLeft, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(goldLeft, ObscuredPrefs.GetInt("Gold"));
            // UseNHeal counts heal uses, so it reads 1 only when the heal went through.
            Assert.Equal(used ? 1 : 0, PlayerPrefs.GetInt("UseNHeal"));
        }
    }
}
