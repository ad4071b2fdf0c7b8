// The start: plays Unity's part. It registers the scenes, loads scene 0 and reads typed commands, one a line.
using System;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start();
            Console.WriteLine("loaded: " + string.Join(", ", Commands.ActivePanels()));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                try { Console.Write(Commands.Execute(line)); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            PlayerPrefs.Save();
        }

        // A fresh player: scene 0 loads scene 1, whose objects then start.
        public static void Start()
        {
            Host.Reset();
            Scenes.Register();
            Host.LoadScene(0);
            Host.Run(1);
        }
    }
}
