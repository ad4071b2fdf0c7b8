/*
 * Checks the home screen as a save is read on start, and the guards on taps. The first test
 * compares the rendered show text of a fresh save with that of a save whose language, level, best
 * score and gold were set before a restart. The second confirms that a greyed-out or covered
 * button, pressed through the command, returns a can't-tap message and leaves prefs unchanged.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        [Fact]
        public void TheSceneBootsToTheHomeScreenWithTheSavedValuesInTheSavedLanguage()
        {
            Player.Start();
            string first = Player.Do("show");
            Assert.Contains("levelTxtMainPanel \"Level 1\"", first);
            Assert.Contains("goldTxtMainPanel \"0\"", first);

            // Language 1 switches the labels to Russian, as the asserted strings show.
            PlayerPrefs.SetInt("Language", 1);
            PlayerPrefs.SetInt("Level", 2);
            PlayerPrefs.SetInt("BestScore", 35);
            ObscuredPrefs.SetInt("Gold", 120);
            Player.Restart();
            string home = Player.Do("show");
            Assert.Contains("levelTxtMainPanel \"Уровень 2\"", home);
            Assert.Contains("goldTxtMainPanel \"120\"", home);
            Assert.Contains("35", home);
            Assert.Contains("modeCampain \"Кампания\"", home);
            // For this save the black-list progress fill renders as 0.33.
            Assert.Contains("progressBlackListMainPanel fill 0.33", home);
            Assert.Equal(0, Host.Errors);
        }

        [Fact]
        public void ATapOnAGreyedOutOrCoveredButtonChangesNothing()
        {
            Player.StartPlayed();
            PlayerPrefs.SetInt("PlayMode2PlayerNTime", 1);
            // Bow 3 is unlocked with no pieces, so its upgrade shows 0/3 and stays greyed out.
            PlayerPrefs.SetString("BowUnlocked", "0,3");
            Player.Restart();
            Player.Do("press UIManager.PressedBowStoreBtnMainPanel", "press UIManager.PressedBowBtnBowStorePanel BowItem3");
            Assert.Equal("0/3", UIManager.instance.pieceBowBowStore.text);
            Assert.Equal("can't tap upgradeBtnBowStore: greyed out\n", Player.Do("press UIManager.PressedUpgraBowBowStore"));
            Assert.Equal(0, PlayerPrefsX.GetIntArray("BowLevel")[3]);
            Assert.Equal(new[] { 0, 3 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Player.Do("press UIManager.PressedBackBtnBowStorePanel", "press DailyBonusManager.PressedBtnMissionMainPanel", "press DailyBonusManager.PressedGetGoldMission 4", "wait 3");
            Assert.Equal(30, ObscuredPrefs.GetInt("Gold"));
            // The first claim of mission 4 paid 30 gold and 20 points. This second claim is
            // refused because a cover now sits over the button, and neither total moves.
            Assert.StartsWith("can't tap unLockMission4: covered", Player.Do("press DailyBonusManager.PressedGetGoldMission 4", "wait 3"));
            Assert.Equal(30, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal("20/1000", DailyBonusManager.instance.progressRewardTxt.text);
        }
    }
}
