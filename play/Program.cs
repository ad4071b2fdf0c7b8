// The start: plays Unity's part. It registers the scenes, loads scene 0 and reads typed commands, one a line.
using System;
using System.IO;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        // The cross-promotion server can't be had: its address is served from the data in stubs/promotion.
        const string PromotionHost = "https://cdn.example/promotion/";

        static string PromotionData()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "stubs", "promotion"))) return Path.Combine(d.FullName, "stubs", "promotion");
            return "stubs/promotion";
        }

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
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_MAP")))
                Environment.SetEnvironmentVariable("WWW_MAP", PromotionHost + "=" + PromotionData());
            Host.Reset();
            Scenes.Register();
            Host.LoadScene(0);
            Host.Run(1);
        }
    }
}
