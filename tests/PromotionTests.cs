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
            Assert.Same(Controller.instance.GetIcon(), spots.sprIconMainPanel.sprite.texture);
            Assert.Equal(3, spots.sprIconMainPanel.sprite.texture.width);
            var said = new StringWriter();
            Application.Out = said;
            Player.Do("press CrossPromotionManager.PressedPromotion", "press UIManager.PressedIconFalconMainPanel");
            Application.Out = Console.Out;
            Assert.Equal(2, said.ToString().Split("id=invaders.os.galaxy.space.shooter.attack.classic").Length - 1);
        }

        [Fact]
        public void ThePromotedAppTurnsAfterThreeShows()
        {
            Player.Start();
            Player.Restart();
            Assert.Equal(0, PlayerPrefs.GetInt("ShowingPackage"));
            Player.Restart();
            Assert.Equal(1, PlayerPrefs.GetInt("ShowingPackage"));
            Assert.Equal(4, CrossPromotionManager.instance.sprIconMainPanel.sprite.texture.width);
            Assert.Equal("https://play.google.com/store/apps/details?id=com.stickman.archery.hero", Controller.instance.GetStoreURL());
        }
    }
}
