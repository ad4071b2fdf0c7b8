// Test helper: a fresh player (own prefs folder) started through play's scenes.
using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Player
    {
        public static string NewSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "stickman-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("STICKMAN_DATA", dir);
            return dir;
        }

        // A first start on a fresh save, run to the home screen.
        public static void Start()
        {
            NewSave();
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

        public static string Do(params string[] lines)
        {
            string said = "";
            foreach (string l in lines) said += Commands.Execute(l);
            return said;
        }
    }
}
