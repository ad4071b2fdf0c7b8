/*
 * Drives the settings panel through the scripted Player helper and checks both what the screen
 * shows and what is stored in PlayerPrefs or ObscuredPrefs. Each test begins from a played save
 * with Player.StartPlayed and sends press and wait commands through Player.Do. Several tests call
 * Player.Restart to prove that a setting survives a reload of the game. The sharing test swaps
 * Application.Out for a StringWriter to capture the URLs the game opens, then puts Console.Out
 * back.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ALanguageChangeRewritesTheTextsAndIsKeptAfterARestart()
        {
            Player.StartPlayed();
            // One forward press, the true argument, moves from the played save's language to index
            // 2, which the label shows as GER.
            Player.Do("press UIManager.PressedSettingBtnMainPanel", "press UIManager.PressedLanguageBtnSettingPanel true");
            Assert.Equal(2, PlayerPrefs.GetInt("Language"));
            Assert.Equal("GER", UIManager.instance.languageTxtSettingPanel.text);
            Assert.Equal("Kampagne", LanguageManager.instance.modeCampain.text);
            Assert.Equal("Level 1", UIManager.instance.levelTxtMainPanel.text);
            // Two presses with false step backward to the language whose level label is checked
            // next.
            Player.Do("press UIManager.PressedLanguageBtnSettingPanel false", "press UIManager.PressedLanguageBtnSettingPanel false");
            Assert.Equal("Уровень 1", UIManager.instance.levelTxtMainPanel.text);
            // Restart reloads from the saved prefs, so the texts below can only come from the
            // stored language.
            Player.Restart();
            // show lists UI texts as name "text" pairs, and the check looks for the campaign
            // button label in that list.
            Assert.Contains("modeCampain \"Кампания\"", Player.Do("show"));
            // The mission panel is opened first so that its first mission line is read in the
            // restored language.
            Player.Do("press DailyBonusManager.PressedBtnMissionMainPanel");
            Assert.StartsWith("Сыграйте кампанию 3 раз", DailyBonusManager.instance.contentMission[0].text);
        }

        [Fact]
        public void SoundSwitchesTheMusicSourceAndMusicTheEffectsAndBothAreSaved()
        {
            Player.StartPlayed();
            // The AudioSource on the sound manager is the background source, and the Sound button,
            // not the Music button, disables it.
            AudioSource background = SoundAndAudioManager.instance.GetComponent<AudioSource>();
            Assert.True(background.enabled);
            Player.Do("press UIManager.PressedSettingBtnMainPanel", "press UIManager.PressedSoundBtnSettingPanel", "press UIManager.PressedMusicBtnSettingPanel");
            Assert.False(background.enabled);
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            // Both switches are saved as 0 for off, under the keys Sound and Audio.
            Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
            Assert.Contains("offSound \"Off\"", Player.Do("show"));
            // playCount is compared before and after SetAudioOther to show that, with effects
            // muted, the spin clip is not played on otherSource.
            int played = SoundAndAudioManager.instance.otherSource.playCount;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
            Assert.Equal(played, SoundAndAudioManager.instance.otherSource.playCount);
            Player.Restart();
            Assert.False(SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled);
            // The settings panel has to be opened again after the restart before show lists the
            // music label.
            Assert.Contains("offMusic \"OFF\"", Player.Do("press UIManager.PressedSettingBtnMainPanel", "show"));
        }

        [Fact]
        public void ControlPutsThePlayerOnTheRight()
        {
            Player.StartPlayed();
            Player.Do("press UIManager.PressedSettingBtnMainPanel", "press UIManager.PressedControlBtnSettingPanel");
            Assert.Equal("Right", UIManager.instance.controlTxtSettingPanel.text);
            Player.Do("press UIManager.PressedBackBtnSettingPanel", "press UIManager.PressedModeCampainBtnMainPanel", "wait 0.5");
            // After half a second of campaign, player one stands at positive x and fires left,
            // while the target is at negative x.
            Assert.True(Manager.instance.player1.transform.position.x > 0);
            Assert.Equal(DirectionFire.Left, Manager.instance.player1.dirFire);
            Assert.True(Player.Target().transform.position.x < 0);
        }

        [Fact]
        public void FacebookPaysAHundredOnlyTheFirstTimeAndSharesCount()
        {
            Player.StartPlayed();
            // Captures what the game prints, including its open url lines, so the URLs can be
            // searched and counted.
            var said = new StringWriter();
            Application.Out = said;
            // The first button is pressed twice, with two seconds after each press, and gold ends
            // at 100, so only the first press paid.
            Player.Do("press UIManager.PressedSettingBtnMainPanel", "press UIManager.PressedFBBtnSettingPanel", "wait 2", "press UIManager.PressedFBBtnSettingPanel", "wait 2",
                "press UIManager.PressedShareBtnLoseGameModeCampain", "press UIManager.PressedShareBtnWinGameModeCampain");
            // Restored straight after the commands and before any assert can throw, so later tests
            // print to the console again.
            Application.Out = Console.Out;
            Assert.Equal(100, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(3, PlayerPrefs.GetInt("ShareGameNTime"));
            Assert.Contains("open url: https://www.facebook.com/", said.ToString());
            // Splitting on the store URL prefix gives one more piece than there are matches, so
            // Length - 1 counts the store pages opened, which must be two.
            Assert.Equal(2, said.ToString().Split("open url: https://play.google.com/store/apps/details?id=").Length - 1);
        }
    }
}
