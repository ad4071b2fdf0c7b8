/*
 * Tests the two Noel gift sources: the timed gifts on the Noel panel and the gift that falls
 * during a campaign level. Both tests read gold back only after the pay effect has had time to
 * finish.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NoelTests
    {
        [Fact]
        public void ARipeGiftPaysOnceAndAnUnripeOneCannotBePressed()
        {
            Player.StartPlayed();
            // 296 leaves gift 1 a few seconds from ripe, while gift 2 keeps its default timer and
            // stays unripe.
            PlayerPrefs.SetFloat("TimeGift1", 296);
            Player.Restart();
            NoelManager noel = NoelManager.instance;
            Assert.False(noel.giftAnim1.raycastTarget);
            Assert.False(noel.giftAnim2.raycastTarget);
            Player.Do("wait 3");
            Assert.True(noel.giftAnim1.raycastTarget);
            Assert.Equal("00 00", noel.timeGiftTxt1.text);
            // The amount paid is read from the gift's own label rather than fixed in the test.
            int paid = int.Parse(noel.giftTxt1.text);
            Player.Do("press NoelManager.PressedGiftBtnNoel 1", "wait 2");
            Assert.Equal(paid, ObscuredPrefs.GetInt("Gold"));
            Assert.Equal(1, PlayerPrefs.GetInt("CountGiftNoel1"));
            Assert.False(noel.giftAnim1.raycastTarget);
            // Claiming restarts the timer at just under five minutes.
            Assert.StartsWith("04 5", noel.timeGiftTxt1.text);
        }

        [Fact]
        public void AGiftFallsInALevelAndAnArrowThatHitsItPays()
        {
            Player.StartPlayed();
            // After 4.5 seconds of play a gift has fallen and is counted once. The arrow below is
            // aimed 0.6 units above it.
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 4.5");
            GiftNoel gift = Object.FindObjectOfType<GiftNoel>();
            Assert.NotNull(gift);
            Assert.Equal(1, PlayerPrefs.GetInt("CountGiftNoelIngame"));
            int gold = GameController.instance.gold;
            Player.Do(Player.AimAt(gift.transform.position + Vector3.up * 0.6f), "wait 0.6");
            Assert.False(gift.gameObject.activeSelf);
            Assert.True(UIManager.instance.EffectGoldGiftPanel.activeSelf);
            Player.Do("wait 2");
            Assert.True(GameController.instance.gold > gold);
        }
    }
}
