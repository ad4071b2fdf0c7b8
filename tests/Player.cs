// Test helper: a fresh player (own prefs folder) started through play's scenes.
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Tests share static state: the data folder variable, PlayerPrefs and scene instances. That is
    /// why parallel runs are switched off for the assembly.
    /// </summary>
    public static class Player
    {
        public static string NewSave()
        {
            // Each save gets its own folder, and STICKMAN_DATA points the game at it, so no two
            // tests share prefs.
            string dir = Path.Combine(Path.GetTempPath(), "stickman-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("STICKMAN_DATA", dir);
            // The system language is fixed so the default texts are the same on every machine.
            Application.systemLanguage = SystemLanguage.English;
            return dir;
        }

        // A first start on a fresh save, run to the home screen.
        public static void Start()
        {
            NewSave();
            // A fixed seed makes spawns and gifts repeat from run to run.
            UnityEngine.Random.InitState(7);
            Program.Start();
            Host.Run(1);
        }

        // The same save, started again.
        public static void Restart()
        {
            PlayerPrefs.Save();
            Program.Start();
            Host.Run(1);
        }

        // A drag that sends the player's arrow to the target: full draw (force 6, speed 36), with the drop of
        // the arrow's gravity over the flight worked out as the enemies' own aim works it out.
        public static string AimAt(Vector3 target) => AimAt(Manager.instance.player1, target);

        public static string AimAt(PlayerController p, Vector3 target)
        {
            Vector3 from = p.bow.BowShaft.transform.position;
            float vx = 36, dt = Time.fixedDeltaTime, g = p.bow.Arrow.GetComponent<Arrow>().gravity;
            // n is the number of fixed steps the arrow needs to cover dx at 36 per second; with dt
            // 0.02 and dx 7.2, n = 10.
            float dx = Mathf.Abs(target.x - from.x), n = dx / (vx * dt);
            // Over n steps gravity drops the arrow by g·dt²·(0+1+…+n−1) = g·dt²·n(n−1)/2. That
            // drop is added to dy before dividing by the flight time n·dt.
            float vy = (target.y - from.y + g * dt * dt * n * (n - 1) / 2) / (n * dt);
            // The drag points away from the shot, as a bow is drawn back: x is −1 for a rightward
            // shot and y is the shot's slope negated.
            Vector2 diff = new Vector2(-1, -vy / vx).normalized * 6.5f * 36;
            if (p.dirFire == DirectionFire.Left) diff.x = -diff.x;
            // The drag starts on the half of the screen where the player stands.
            float x0 = p.transform.position.x < 0 ? 320 : 960, y0 = 360;
            // Invariant culture keeps a dot as the decimal sign in the command.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", x0, y0, x0 + diff.x, y0 + diff.y);
        }

        // A first start with the tutorial already played, on the home screen.
        public static void StartPlayed(int level = 1)
        {
            Start();
            PlayerPrefs.SetInt("IsPlayTutorial", 1);
            PlayerPrefs.SetInt("Level", level);
            Restart();
        }

        // Shoots at the living enemy until the level is won (or the time runs out).
        public static void WinLevel(float seconds = 150)
        {
            // One shot a second, stopping early once the win panel shows.
            for (float t = 0; t < seconds && !UIManager.instance.endWinModeCampainPanel.activeSelf; t += 1)
            {
                StickMan target = Target();
                PlayerController p = Manager.instance.player1;
                // Aims one unit below bodyPart[1]; no shot while the player is missing or dead.
                if (target != null && p != null && !p.isDie) Do(AimAt(target.bodyPart[1].transform.position + Vector3.down));
                Do("wait 1");
            }
        }

        /// <summary>
        /// The first living enemy, or null when none is left.
        /// </summary>
        public static StickMan Target() => UnityEngine.Object.FindObjectsOfType<StickMan>().FirstOrDefault(s => !s.isPlayer && !s.isDie);

        public static string Do(params string[] lines)
        {
            string said = "";
            // Each command's reply (for example a "can't tap" refusal) is joined in order.
            foreach (string l in lines) said += Commands.Execute(l);
            return said;
        }
    }
}
