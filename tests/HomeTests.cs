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
            Assert.Contains("progressBlackListMainPanel fill 0.33", home);
            Assert.Equal(0, Host.Errors);
        }
    }
}
