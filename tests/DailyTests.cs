/*
 * Covers the daily systems on the home screen: the login gift, the per-day and weekly missions
 * with their 1000-point reward, the watch-ads bonus ladder, the one-off recompense, the rate
 * prompt and the timed home gift. Tests that depend on the date set LastOpenDay or
 * LastOpenDayMission to yesterday and restart, so the start counts as a new day. Gold is read back
 * through ObscuredPrefs and mission state through PlayerPrefsX int arrays, in which 1 marks a done
 * but unclaimed mission and 2 a claimed one.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DailyTests
    {
        /// <summary>
        /// Yesterday's date, formatted in the invariant culture, is stored as the last open day. It
        /// follows the local clock of the machine running the tests.
        /// </summary>
        static string Yesterday => DateTime.Now.Date.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void TheDayTwoGiftComesAfterTheFirstGameAndItsGoldIsCredited()
        {
            Player.StartPlayed();
            // Day 1 with the first gift already taken means the next new day should offer the
            // day-2 gift.
            PlayerPrefs.SetInt("Day", 1);
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            PlayerPrefs.SetString("LastOpenDay", Yesterday);
            Player.Restart();
            // The gift panel is expected after one game: a 2-player round and then back to home.
            Player.Do("press UIManager.PressedMode2PlayerBtnMainPanel", "wait 1", "press UIManager.PressedBackBtnMode2Player", "wait 1");
            Assert.True(DailyBonusManager.instance.dailyBonusPanel.activeSelf);
            Assert.Equal(2, PlayerPrefs.GetInt("Day"));
            Player.Do("press DailyBonusManager.GetGiftDaily");
            // The +100 label shows at once, but the stored gold is checked only after the
            // three-second effect has ended.
            Assert.Equal("+100", UIManager.instance.goldAddEffectGoldGift.text);
            Player.Do("wait 3");
            Assert.Equal(100, ObscuredPrefs.GetInt("Gold"));
            Assert.False(UIManager.instance.EffectGoldGiftPanel.activeSelf);
        }

        [Fact]
        public void DoneMissionsShowAsDoneAndClaimingThemHalfASecondApartPaysBoth()
        {
            Player.StartPlayed();
            // One 2-player game and one share complete missions 4 and 3 of day 1.
            PlayerPrefs.SetInt("PlayMode2PlayerNTime", 1);
            PlayerPrefs.SetInt("ShareGameNTime", 1);
            Player.Restart();
            Player.Do("press DailyBonusManager.PressedBtnMissionMainPanel");
            Assert.Contains("Play 2-player mode 1 times<color=green>(1/1)</color>", DailyBonusManager.instance.contentMission[4].text);
            Assert.Equal(1, PlayerPrefsX.GetIntArray("Day1")[4]);
            // The two claims are half a second apart. HomeTests shows mission 4 alone paying 30
            // gold and 20 points, so here both together give 60 gold and 40/1000.
            Player.Do("press DailyBonusManager.PressedGetGoldMission 4", "wait 0.5", "press DailyBonusManager.PressedGetGoldMission 3", "wait 3");
            Assert.Equal(2, PlayerPrefsX.GetIntArray("Day1")[4]);
            Assert.Equal("40/1000", DailyBonusManager.instance.progressRewardTxt.text);
            Assert.Equal(60, ObscuredPrefs.GetInt("Gold"));
            Assert.False(UIManager.instance.EffectGoldGiftPanel.activeSelf);
        }

        [Fact]
        public void FromTheEighthDayTheWeekMissionsTakeOverAndAnEarlierDayPaysItsOwnMission()
        {
            Player.StartPlayed();
            // Mission day 7 plus yesterday's date moves the mission day to 8, which brings in the
            // six-entry week arrays.
            PlayerPrefs.SetInt("DayMission", 7);
            PlayerPrefs.SetString("LastOpenDayMission", Yesterday);
            Player.Restart();
            Assert.Equal(8, PlayerPrefs.GetInt("DayMission"));
            int[] week = PlayerPrefsX.GetIntArray("Day1Week");
            Assert.Equal(6, week.Length);
            Player.Do("press DailyBonusManager.PressedBtnMissionMainPanel");
            Assert.StartsWith("Unlock the", DailyBonusManager.instance.contentMission[1].text);
            Assert.StartsWith("Complete all missions of day", DailyBonusManager.instance.contentMission[5].text);

            PlayerPrefs.SetInt("DayMission", 9);
            // At mission day 9 the three arrays differ at mission 0, so the 60 gold paid for the
            // day-0 claim shows which array that claim reads.
            PlayerPrefsX.SetIntArray("Day1", new[] { 1, 0, 0, 0, 0, 0 });
            PlayerPrefsX.SetIntArray("Day1Week", new[] { 0, 0, 0, 0, 0, 0 });
            PlayerPrefsX.SetIntArray("Day2Week", new[] { 1, 0, 0, 0, 0, 0 });
            Player.Restart();
            Player.Do("press DailyBonusManager.PressedBtnMissionMainPanel", "press DailyBonusManager.LoadDataMission 0", "press DailyBonusManager.PressedGetGoldMission 0", "wait 3");
            Assert.Equal(60, ObscuredPrefs.GetInt("Gold"));
        }

        [Fact]
        public void TheThousandPointRewardGivesHealShieldGoldAndTheChampionBow()
        {
            Player.StartPlayed();
            // Before any points are earned, the reward button refuses the tap.
            Assert.Contains("can't tap", Player.Do("press DailyBonusManager.PressedBtnMissionMainPanel", "press DailyBonusManager.PressedRewardButton"));
            // Every mission claimed on all seven days gives 1480 points, past the 1000 threshold.
            for (int day = 1; day <= 7; day++) PlayerPrefsX.SetIntArray("Day" + day, new[] { 2, 2, 2, 2, 2, 2 });
            Player.Restart();
            Player.Do("press DailyBonusManager.PressedBtnMissionMainPanel");
            Assert.Equal("1480/1000", DailyBonusManager.instance.progressRewardTxt.text);
            Player.Do("press DailyBonusManager.PressedRewardButton", "press DailyBonusManager.PressedClaimGiftDailyMission", "wait 1");
            Assert.Equal(15, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(15, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(5000, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(34, PlayerPrefs.GetInt("CurBow"));
            Assert.Equal(3, PlayerPrefsX.GetIntArray("BowUnlocked").Count(b => b == 34));
            Assert.Equal(1, PlayerPrefs.GetInt("IsRewarded"));
        }

        [Fact]
        public void AWatchAdsStepGivesItsBowHealAndGold()
        {
            Player.StartPlayed();
            // One watch-ads step pays a bow, one heal and 35 gold, and the step count goes to 1.
            Player.Do("press UIManager.PressedWatchAdsBonusMainPanel", "press UIManager.PressedWatchAdsBonusBtn", "wait 1");
            int bow = UIManager.instance.idBowBonusWatAdsBonusPanel[0];
            Assert.True(UIManager.instance.getVideoRewardPanel.activeSelf);
            Assert.Contains(bow, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Assert.Equal(1, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(35, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(1, PlayerPrefs.GetInt("CountWatchAdsBonus"));
            // Equipping the reward bow makes it current and returns to the watch-ads panel.
            Player.Do("press UIManager.PressedEquipGetVideoRewardPanel");
            Assert.Equal(bow, PlayerPrefs.GetInt("CurBow"));
            Assert.True(UIManager.instance.watchAdsBonusPanel.activeSelf);
        }

        [Fact]
        public void OnANewDayTheWatchAdsLadderOpensAndPaysTierZero()
        {
            Player.StartPlayed();
            // Two steps were taken yesterday. On the new day the glow is back on tier 0 and off
            // tier 2, and pressing pays tier 0's heal and 35 gold again.
            PlayerPrefs.SetInt("CountWatchAdsBonus", 2);
            PlayerPrefs.SetString("LastOpenDayMission", Yesterday);
            Player.Restart();
            Assert.True(UIManager.instance.watchAdsBonusPanel.activeSelf);
            Assert.True(UIManager.instance.glowBtntWatchAdsBonusPanel[0].activeSelf);
            Assert.False(UIManager.instance.glowBtntWatchAdsBonusPanel[2].activeSelf);
            Player.Do("press UIManager.PressedWatchAdsBonusBtn", "wait 2");
            Assert.Equal(1, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(35, ObscuredPrefs.GetInt("Gold"));
        }

        [Fact]
        public void ThePlayerPastLevelOneIsRecompensedOnce()
        {
            // Starting past level one shows the recompense panel. OK pays 2 heal, 2 shield and 500
            // gold, and after a restart the panel does not show again.
            Player.StartPlayed(3);
            Assert.True(UIManager.instance.recompensePanel.activeSelf);
            Player.Do("press UIManager.PressedOkRecompensePanel", "wait 1");
            Assert.Equal(2, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(2, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(500, ObscuredPrefs.GetInt("Gold"));
            Player.Restart();
            Assert.False(UIManager.instance.recompensePanel.activeSelf);
        }

        [Fact]
        public void TheRatePanelOpensOnTheFifthGameAndRatingIsSaved()
        {
            Player.StartPlayed();
            // Five rounds of 2-player mode, each followed by a trip to the outfit panel, lead to
            // the rate panel.
            for (int i = 0; i < 5; i++)
                Player.Do("press UIManager.PressedMode2PlayerBtnMainPanel", "wait 0.2", "press UIManager.PressedBackBtnMode2Player", "wait 3", "press UIManager.PressedOutFitBtnMainPanel", "press UIManager.PressedBackBtnOutFitPanel");
            Assert.True(UIManager.instance.ratePanel.activeSelf);
            var said = new System.IO.StringWriter();
            // Host output is captured to read the store URL that the rate button opens.
            Application.Out = said;
            Player.Do("press UIManager.PressedRateNowRatePanel");
            Application.Out = Console.Out;
            Assert.Equal(1, PlayerPrefs.GetInt("IsRate"));
            Assert.Contains("open url: https://play.google.com/store/apps/details?id=", said.ToString());
        }

        [Fact]
        public void TheHomeGiftOpensWhenItsMinutesAreUp()
        {
            Player.StartPlayed();
            // 295 leaves the gift a few seconds short, so the timer reads 00 0x and the gift
            // ignores taps. Five more seconds bring 00 00, taps and the open animation.
            PlayerPrefs.SetFloat("TimeGift", 295);
            Player.Restart();
            Assert.StartsWith("00 0", UIManager.instance.timeGiftTxt.text);
            Assert.False(UIManager.instance.giftMainPanel.raycastTarget);
            Player.Do("wait 5");
            Assert.Equal("00 00", UIManager.instance.timeGiftTxt.text);
            Assert.True(UIManager.instance.giftMainPanel.raycastTarget);
            Assert.Equal("open", UIManager.instance.giftAnim.AnimationState.GetCurrent(0).Animation);
        }
    }
}
