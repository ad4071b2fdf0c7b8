/*
 * Plays two-player mode from start to end and checks multi-touch input. The first test aims each
 * player at the other with Player.AimAt. Bounded loops of one-second waits then carry the round
 * through a kill, a shielded respawn, the barrier and the end screen. The second test feeds raw
 * touches with Input.SetTouches, one frame at a time.
 */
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
            // Shoots at most 40 times, aiming one unit below player two's bodyPart[1], until
            // player one scores.
            for (int i = 0; i < 40 && GameController.instance.score1 == 0; i++)
                Player.Do(Player.AimAt(Manager.instance.player1, Manager.instance.player2.bodyPart[1].transform.position + Vector3.down), "wait 1");
            Assert.True(GameController.instance.score1 > 0);
            Assert.Equal("" + GameController.instance.score1, UIManager.instance.scorePlayer1TxtMode2Player.text);
            // After the three-second wait, player two is a new object and starts shielded.
            Player.Do("wait 3");
            Assert.NotSame(second, Manager.instance.player2);
            Assert.True(Manager.instance.player2.isShield);
            Player.Do(Player.AimAt(Manager.instance.player2, Manager.instance.player1.bodyPart[1].transform.position + Vector3.down), "wait 1");
            Assert.True(Manager.instance.player1.curHp < Manager.instance.player1.hp);
            // Waits up to 40 seconds until the round timer reaches 31, by which time the barrier
            // must be active.
            for (int i = 0; i < 40 && UIManager.instance.mode2PlayerPanel.GetComponent<Mode2PlayerController>().timePlayCurMode2Player < 31; i++) Player.Do("wait 1");
            Assert.True(Manager.instance.barrier.gameObject.activeSelf);
            // Waits up to 70 more seconds for the end panel before checking the state and the
            // winner text.
            for (int i = 0; i < 70 && !UIManager.instance.endgamePvPPanel.activeSelf; i++) Player.Do("wait 1");
            Assert.Equal(StateGame.EndGame, GameController.instance.stateGame);
            string end = Player.Do("show");
            Assert.Contains("noticeEndgameModePvP \"Player 1 win\"", end);
            Assert.Equal(1, PlayerPrefs.GetInt("PlayMode2PlayerNTime"));
            Player.Do("press UIManager.PressedHomeBtnEndGamePvP");
            Assert.True(UIManager.instance.mainPanel.activeSelf);
        }

        /// <summary>
        /// Sets this frame's touches and steps one frame, so each call is one frame of input.
        /// </summary>
        static void Touches(params Touch[] touches)
        {
            Input.SetTouches(touches);
            Host.Frame();
        }

        /// <summary>
        /// Every finger sits at y 360, so only x differs between touches.
        /// </summary>
        static Touch Finger(int id, TouchPhase phase, float x) => new Touch { fingerId = id, phase = phase, position = new Vector2(x, 360) };

        [Fact]
        public void EachPlayerKeepsHisOwnFingerWhenOtherFingersLiftTogether()
        {
            Player.StartPlayed();
            Player.Do("press UIManager.PressedMode2PlayerBtnMainPanel", "wait 1");
            // Finger 0 starts on the left, then fingers 1 and 2 start on the right.
            Touches(Finger(0, TouchPhase.Began, 200));
            Touches(Finger(0, TouchPhase.Moved, 190), Finger(1, TouchPhase.Began, 1000));
            Touches(Finger(0, TouchPhase.Moved, 180), Finger(1, TouchPhase.Moved, 1010), Finger(2, TouchPhase.Began, 1050));
            // Fingers 0 and 1 lift in the same frame while finger 2 stays down, and finger 2 must
            // keep working for its player until it ends two frames later.
            Touches(Finger(0, TouchPhase.Ended, 170), Finger(1, TouchPhase.Ended, 1020), Finger(2, TouchPhase.Moved, 1150));
            Touches(Finger(2, TouchPhase.Moved, 1200));
            Touches(Finger(2, TouchPhase.Ended, 1200));
            Assert.Equal(0, Host.Errors);
            // A flying arrow with player two's ID shows that the release of finger 2 was handled
            // as a shot.
            Assert.Contains(Object.FindObjectsOfType<Arrow>(), a => a.isFly && a.ID == Manager.instance.player2.ID);
        }
    }
}
