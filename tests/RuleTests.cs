/*
 * Sets up one rule at a time inside a running campaign level. An arrow's height is measured and a
 * barrier placed there to block the next identical shot; a boss is brought on screen and hit in
 * its teleport zone. Shots are drag commands from Player.AimAt, and arrows in flight are found by
 * isFly and OwnArrow.Player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules a level rests on: the barrier that blocks arrows, and the boss with its damage and teleport.
    public class RuleTests
    {
        /// <summary>
        /// Fires at target and returns the player's arrow that is in flight. The arrow is found
        /// before the one-second wait because the search filters on isFly, and First throws if
        /// nothing matches.
        /// </summary>
        static Arrow Shoot(Vector3 target)
        {
            Player.Do(Player.AimAt(target));
            Arrow arrow = Object.FindObjectsOfType<Arrow>().First(a => a.isFly && a.ownArrow == OwnArrow.Player);
            Player.Do("wait 1");
            return arrow;
        }

        [Fact]
        public void TheBarrierStopsAnArrowThatWouldHaveHit()
        {
            Player.StartPlayed(2);
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            StickMan enemy = Player.Target();
            Vector3 target = enemy.bodyPart[1].transform.position + Vector3.down;
            Player.Do(Player.AimAt(target));
            Arrow first = Object.FindObjectsOfType<Arrow>().First(a => a.isFly && a.ownArrow == OwnArrow.Player);
            while (first.transform.position.x < 0) Host.Frame();
            // The frame loop stops once the first arrow reaches x 0. The arrow's height there is
            // where the barrier goes.
            float height = first.transform.position.y;
            Player.Do("wait 1");
            float hp = enemy.curHp;
            Assert.True(hp < enemy.hp);
            BarrierController barrier = Manager.instance.barrier;
            // The barrier is set up with OnStart, then enabled and moved to that height, so the
            // same shot now meets it.
            barrier.OnStart();
            barrier.gameObject.SetActive(true);
            barrier.transform.position = new Vector3(barrier.transform.position.x, height, 0);
            Arrow second = Shoot(target);
            Assert.Equal(hp, enemy.curHp);
            // A blocked arrow is parented to the barrier, and the enemy keeps the hp it had after
            // the first hit.
            Assert.Same(barrier.transform, second.transform.parent);
        }

        [Fact]
        public void TheBossComesOnTheCampaignScreenWithItsNameAndHealthBarAndItsTeleportZoneMovesIt()
        {
            Player.StartPlayed();
            // BowBoss is set before the restart so the level loads it.
            PlayerPrefs.SetString("BowBoss", "6,1,2");
            Player.Restart();
            Player.Do("press UIManager.PressedModeCampainBtnMainPanel", "wait 1");
            // Shoots enemies for up to 40 simulated seconds until the boss spawns, then waits
            // three seconds for it to come on screen.
            for (int i = 0; i < 40 && !Manager.instance.isSpawnBoss; i++)
            {
                StickMan t = Player.Target();
                if (t != null) Player.Do(Player.AimAt(t.bodyPart[1].transform.position + Vector3.down));
                Player.Do("wait 1");
            }
            Player.Do("wait 3");
            string screen = Player.Do("show");
            Assert.Contains("modeCampainPanel\n  item\n    healImgModeCampainPanel [heal]\n    shieldImgModeCampainPanel [shield]\n", screen);
            Assert.Contains("  animBoss\n    nameBoss \"Knight\"\n    healthBarModeCampainPanel fill 1.00\n  scoreTxtModeCampainPanel", screen);
            Assert.Contains("  levelTxtModeCampainPanel \"Level 1\"", screen);
            BossController boss = Object.FindObjectOfType<BossController>();
            // The boss's damage must equal the manager's damageBoss divided by 1.5, to three
            // decimal places.
            Assert.Equal(Manager.instance.damageBoss / 1.5f, boss.damage, 3);
            boss.checkTeleport.SetActive(true);
            Vector3 before = boss.transform.position;
            // The arrow is aimed at an offset of -2.5, 2.5 from the teleport zone. A hit plays the
            // teleport effect, hides the zone and moves the boss.
            Player.Do(Player.AimAt(boss.checkTeleport.transform.position + new Vector3(-2.5f, 2.5f, 0)), "wait 1.5");
            Assert.True(Manager.instance.effectTeleport.GetComponent<ParticleSystem>().isPlaying);
            Assert.False(boss.checkTeleport.activeSelf);
            Assert.NotEqual(before, boss.transform.position);
        }
    }
}
