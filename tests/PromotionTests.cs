/*
 * Exercises the cross-promotion flow. On start the app list is read and one app's icon is shown on
 * the home screen, which opens that app's store page. The promoted app changes after repeated
 * starts, and a video is kept only when its download succeeds. Icons are told apart by texture
 * width. The video test points the WWW_MAP server mapping at a copy of the served folder with the
 * video file left out.
 */
using System;
using System.IO;
using LormeTix.CrossPromotion;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PromotionTests
    {
        [Fact]
        public void TheAppListIsReadAndThePromotedIconReachesTheHomeScreen()
        {
            Player.Start();
            CrossPromotionManager spots = CrossPromotionManager.instance;
            Assert.True(spots.sprIconMainPanel.transform.parent.gameObject.activeInHierarchy);
            // The home icon must be the very texture object that the controller hands out.
            Assert.Same(Controller.instance.GetIcon(), spots.sprIconMainPanel.sprite.texture);
            Assert.Equal(3, spots.sprIconMainPanel.sprite.texture.width);
            var said = new StringWriter();
            Application.Out = said;
            Player.Do("press CrossPromotionManager.PressedPromotion", "press UIManager.PressedIconFalconMainPanel");
            Application.Out = Console.Out;
            // Both presses open the same app's page. Splitting on the id and subtracting one
            // counts its occurrences, which must be two.
            Assert.Equal(2, said.ToString().Split("id=invaders.os.galaxy.space.shooter.attack.classic").Length - 1);
        }

        [Fact]
        public void ThePromotedAppTurnsAfterThreeShows()
        {
            Player.Start();
            // After the second start ShowingPackage is still 0. The third start moves it to 1,
            // with the width-4 icon and that app's store URL.
            Player.Restart();
            Assert.Equal(0, PlayerPrefs.GetInt("ShowingPackage"));
            Player.Restart();
            Assert.Equal(1, PlayerPrefs.GetInt("ShowingPackage"));
            Assert.Equal(4, CrossPromotionManager.instance.sprIconMainPanel.sprite.texture.width);
            Assert.Equal("https://play.google.com/store/apps/details?id=com.stickman.archery.hero", Controller.instance.GetStoreURL());
        }

        [Fact]
        public void AVideoThatFailsToDownloadIsNotKeptAndComesOnTheNextStart()
        {
            Player.Start();
            // WWW_MAP holds server=folder. The server part is kept and only the folder is swapped.
            string map = Environment.GetEnvironmentVariable("WWW_MAP"), server = map.Substring(0, map.IndexOf('='));
            string broken = Path.Combine(Path.GetTempPath(), "stickman-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(broken);
            foreach (string file in Directory.GetFiles(map.Substring(map.IndexOf('=') + 1)))
                if (!file.EndsWith("galaxy-video.mp4")) File.Copy(file, Path.Combine(broken, Path.GetFileName(file)));
            try
            {
                // The finally block puts the original mapping back even if an assert fails, so
                // later starts see the full folder.
                Environment.SetEnvironmentVariable("WWW_MAP", server + "=" + broken);
                Player.Start();
                Player.Do("wait 1");
                Assert.False(GameController.instance.isVideoReady);
                Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "galaxy-video.mp4")));
            }
            finally { Environment.SetEnvironmentVariable("WWW_MAP", map); }
            // Restart keeps the save from the broken run, so this start finds the video missing
            // and downloads the 24-byte file.
            Player.Restart();
            Player.Do("wait 1");
            Assert.True(GameController.instance.isVideoReady);
            Assert.Equal(24, new FileInfo(Path.Combine(Application.persistentDataPath, "galaxy-video.mp4")).Length);
        }
    }
}
