using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TwoPlayerTests
    {
        [Fact]
        public void PlayerOneKillsPlayerTwoAndWinsWhenTheTimeIsUp()
        {
            Player.StartPlayed();
            Player.Do("press UIManager.PressedMode2PlayerBtnMainPanel", "wait 1");
            PlayerController second = Manager.instance.player2;
            for (int i = 0; i < 40 && GameController.instance.score1 == 0; i++)
                Player.Do(Player.AimAt(Manager.instance.player1, Manager.instance.player2.bodyPart[1].transform.position + Vector3.down), "wait 1");
            Assert.True(GameController.instance.score1 > 0);
            Assert.Equal("" + GameController.instance.score1, UIManager.instance.scorePlayer1TxtMode2Player.text);
            Player.Do("wait 3");
            Assert.NotSame(second, Manager.instance.player2);
            Assert.True(Manager.instance.player2.isShield);
            Player.Do(Player.AimAt(Manager.instance.player2, Manager.instance.player1.bodyPart[1].transform.position + Vector3.down), "wait 1");
            Assert.True(Manager.instance.player1.curHp < Manager.instance.player1.hp);
            for (int i = 0; i < 70 && !UIManager.instance.endgamePvPPanel.activeSelf; i++) Player.Do("wait 1");
            Assert.Equal(StateGame.EndGame, GameController.instance.stateGame);
            string end = Player.Do("show");
            Assert.Contains("noticeEndgameModePvP \"Player 1 win\"", end);
            Assert.Equal(1, PlayerPrefs.GetInt("PlayMode2PlayerNTime"));
            Player.Do("press UIManager.PressedHomeBtnEndGamePvP");
            Assert.True(UIManager.instance.mainPanel.activeSelf);
        }
    }
}
