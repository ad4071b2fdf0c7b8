/*
 * Checks the first launch and later restarts. On a fresh save, the defaults must be written while
 * the loading scene fills its bar. Values stored earlier must survive a restart, and a change of
 * the current culture between runs must neither log errors nor start a new day.
 */
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartWritesTheDefaultsAndLoadsTheGameWhileTheBarFills()
        {
            // The save is cleared and German is set as the system language before the host is
            // reset and scene 0 is loaded, so the start runs as a first launch.
            Player.NewSave();
            Application.systemLanguage = SystemLanguage.German;
            Host.Reset();
            Scenes.Register();
            Host.LoadScene(0);
            Image bar = Object.FindObjectOfType<LoadingManager>().loadingImg;
            while (GameController.instance == null) Host.Frame();
            Assert.Equal(1f, bar.fillAmount);
            Assert.Equal(new[] { 0 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
            Assert.Equal(1, PlayerPrefs.GetInt("Level"));
            // Language 2 follows from the German system language set above.
            Assert.Equal(2, PlayerPrefs.GetInt("Language"));
            Assert.Equal(-1, PlayerPrefs.GetInt("CurOutfit"));
            Assert.Equal(5, PlayerPrefs.GetInt("TimeOfGift"));
            Assert.Equal(0, ObscuredPrefs.GetInt("Gold"));
        }

        [Fact]
        public void ASecondStartKeepsWhatWasSaved()
        {
            Player.Start();
            // The values are written straight into the prefs, so the restart shows that loading
            // reads them and does not write defaults over them.
            PlayerPrefs.SetInt("Level", 7);
            ObscuredPrefs.SetInt("Gold", 250);
            Player.Restart();
            Assert.Equal(7, PlayerPrefs.GetInt("Level"));
            Assert.Equal(250, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(7, GameController.instance.level);
        }

        [Fact]
        public void ANewRegionSettingOnTheSameDayStartsNoNewDay()
        {
            // The culture is saved here and put back in finally, so the change does not leak into
            // other tests.
            CultureInfo region = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Player.StartPlayed();
                PlayerPrefs.SetInt("CountGiftNoel1", 2);
                // th-TH defaults to the Thai Buddhist calendar, so the same date carries a
                // different year number, and the restart must still treat it as the same day.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                Player.Restart();
                Assert.Equal(0, Host.Errors);
                // DayMission staying at 1 and the seeded CountGiftNoel1 staying at 2 show that no
                // new day was started.
                Assert.Equal(1, PlayerPrefs.GetInt("DayMission"));
                Assert.Equal(2, PlayerPrefs.GetInt("CountGiftNoel1"));
            }
            finally { CultureInfo.CurrentCulture = region; }
        }
    }
}
