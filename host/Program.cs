// The start: plays the Unity player's part. Loads the boot scene, moves to the title screen the way the game does
// (SceneLoader.Load, through the loading screen), runs frames for the seconds given (default 5), then quits.
// The log goes to standard output. Exit code 1 if an exception was logged (or escaped the frame loop).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace GameHost
{
    public static class Program
    {
        public const float DefaultSeconds = 5f;

        public static int Main(string[] args)
        {
            float seconds = DefaultSeconds;
            if (args.Length > 0 && !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                System.Console.Error.WriteLine("usage: dotnet run --project host [seconds]");
                return 2;
            }

            int exceptions = 0;
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception)
                {
                    exceptions++;
                }
            };

            try
            {
                Start(seconds);
                Application.Quit();
            }
            catch (Exception e)
            {
                System.Console.WriteLine("The start failed: " + e);
                return 1;
            }

            System.Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
            if (exceptions > 0)
            {
                System.Console.WriteLine(exceptions + " exception(s) logged.");
                return 1;
            }
            return 0;
        }

        // Boot scene, one frame, then to the title screen as the game does; frames for `seconds` of game time.
        public static void Start(float seconds)
        {
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.StartUpScene);
            Runner.Frame();
            SceneLoader.Load(Scenes.TitleScreenScene);
            Runner.Run(seconds);
        }
    }
}
